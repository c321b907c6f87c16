/*
 * Puts itself in the static instance on Awake so other scripts can reach it, and passes a
 * matchmaking timeout on to GoToGame.
 */
using UnityEngine;
using TMPro;

public class LoadingScreenSingleton: MonoBehaviour {
	public static LoadingScreenSingleton instance;
	void OnEnable(){
		
	}
	void OnDisable(){
		
	}
	void OnMatchMakingTimeOut()
	{
		GoToGame ();
	}
	void Awake()
	{
		instance = this;
	}
	public void CancelButton(){

		GameManager gameManager = GameObject.FindObjectOfType<GameManager>();
		if (gameManager) {
		} else {
		}
	}
	public void GoToGame(){

	}
}
