/*
 * Plays one named effect through the game manager's sound player.
 */
using UnityEngine;

public class BonusSound : MonoBehaviour 
{

	public void PlaySound()
	{
        GameManager.instance.sound.PlayFx("caidaBonus");
	}
}
