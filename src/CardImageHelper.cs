/*
 * Inspector-set sprite arrays: card backgrounds plus matching active and disabled icons.
 */
using UnityEngine;

public class CardImageHelper : MonoBehaviour {

    public Sprite[] backgrounds;

    public Sprite[] activeIcons;
    public Sprite[] disabledIcons;
}
