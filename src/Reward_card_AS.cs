/*
 * Animation event targets for a reward card: they toggle a particle object and start the canvas
 * explosion state on the assigned Animator.
 */
using UnityEngine;
using UnityEngine.UI;

public class Reward_card_AS : MonoBehaviour {

    public GameObject Sol_particles;
    public Animator Canvas_animator;

    public void OnEnableParticles(){
        Sol_particles.SetActive(true);
    }

    public void OnDisableParticles(){
        Sol_particles.SetActive(false);
    }

    public void OnEnableCanvasanimation(){
        Canvas_animator.Play("Reward-Card_Canvas_animation_explosión");
    }

}
