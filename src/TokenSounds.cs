/*
 * Sound hooks for a player token, each of which first returns when the parent PlayerToken holds no
 * data. The landing hook plays "CaidaFuerte" for rarity 4 and above and "Caida" otherwise; both
 * bounce hooks play "reboteToken".
 */
using UnityEngine;

public class TokenSounds : MonoBehaviour
{
    public void PlayCaidaSound() {
        // GetComponentInParent searches this object first and then its ancestors.
        if (this.GetComponentInParent<PlayerToken>().getData() == null) return;
        if (this.GetComponentInParent<PlayerToken>().getData().Rarity > 3) {
            GameManager.instance.sound.PlayFx("CaidaFuerte");
        } else {
            GameManager.instance.sound.PlayFx("Caida");

        }
    }

    public void PlayRebote() {
        if (this.GetComponentInParent<PlayerToken>().getData() == null) return;
        GameManager.instance.sound.PlayFx("reboteToken");
    }

    public void PlaycaidaFlip() {
        if (this.GetComponentInParent<PlayerToken>().getData() == null) return;
        GameManager.instance.sound.PlayFx("reboteToken");
    }

}
