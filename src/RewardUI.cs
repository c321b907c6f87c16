using UnityEngine;

/// <summary>
/// One reward of a reward list: the holder its icon goes into, its "X quantity" text object and the
/// reward it shows (read back when the rewards are collected).
/// </summary>
public class RewardUI : MonoBehaviour
{
    public GameObject iconHolder;
    public GameObject quantityText;
    public RewardPRINOTRA reward;
}
