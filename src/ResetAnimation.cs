/*
 * Animation-event helpers that clear the Animator's Anima bool and play the turn sound.
 */
using UnityEngine;

public class ResetAnimation : MonoBehaviour
{
    public void ResetAnimationBool()
    {
        GetComponent<Animator>().SetBool("Anima", false);
    }

    public void playsoundTurn()
    {
        GameManager.instance.sound.PlayFx("TuTurno");
    }
}
