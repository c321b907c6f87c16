/*
 * Draws the turn timer, which stays hidden for the first part of each turn. StartTurn resets the
 * bar and schedules WaitingTimeFinish after the hidden share of the turn. That method reveals the
 * bar and starts ProgressionBar, which refills from GameManager's remaining-time percentage every
 * frame until it reaches zero. FinishTurn cancels both the scheduled call and the coroutine. Draw
 * overtime uses a larger visible share.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TimeBar : MonoBehaviour {

	public Image bar;
	public RectTransform sparks;
	public GameObject piezasVisibilidad;
	public RectTransform sparksMax;
	public RectTransform sparksMin;

	private float xDiff;
	private float rateTime = 0.33f;
	private float percentageToDisplayBar = 0.33f;
	private float EmpateTime = 0.66f;
	void Awake() {
		piezasVisibilidad.SetActive (false);
		sparks.gameObject.SetActive (false);
	}

	public void StartTurn(float turnTime) {
		piezasVisibilidad.SetActive (false);
		sparks.gameObject.SetActive (false);
		bar.fillAmount = 1;

		float realTurnTime;
		if (!GameManager.instance.isDrawOvertime) {
			// For example, with turnTime 30 the bar waits 30 - 9.9 = 20.1 seconds in normal play.
			// In overtime it waits 30 - 19.8 = 10.2 seconds.
			realTurnTime = turnTime - (turnTime*percentageToDisplayBar) ;
		} else {
			realTurnTime = turnTime - (turnTime * EmpateTime);
		}
		Invoke ("WaitingTimeFinish", realTurnTime);
	}

	public void FinishTurn() {
		// Both the pending Invoke and the running coroutine are stopped by their string names, so
		// these must match the method names.
		CancelInvoke ("WaitingTimeFinish");
		StopAllCoroutines ();
		piezasVisibilidad.SetActive (false);
		sparks.gameObject.SetActive (false);
	}

	private void WaitingTimeFinish() {
		// If the game has already ended, the bar stays hidden and no coroutine starts.
		if (GameManager.instance.gameEnded) {
			return;
		}

		piezasVisibilidad.SetActive (true);
		sparks.gameObject.SetActive (true);
		StartCoroutine ("ProgressionBar");
	}

	private IEnumerator ProgressionBar() {
		GameManager gm = GameManager.instance;

		float reamingTimePercentage;
		do {
			reamingTimePercentage = gm.GetRemainingTimePercent();
			float fill;
			if (!GameManager.instance.isDrawOvertime) {
				// Dividing by the visible share rescales the fill so the bar starts near full when
				// it appears. For example, remaining 0.165 over 0.33 gives a fill of 0.5.
				fill = reamingTimePercentage / rateTime;
			} else {
				fill = reamingTimePercentage / EmpateTime;
			}
			bar.fillAmount = fill;
			// The same fill places the sparks along the line between sparksMin and sparksMax.
			sparks.position =  Vector3.Lerp(sparksMin.position, sparksMax.position, fill);
			yield return new WaitForEndOfFrame ();

		} while(reamingTimePercentage > 0 );

        // Reached only when the loop runs down to zero without FinishTurn stopping the coroutine.
        AnalyticsFTB.Movement_time_out(User.instance.league, User.instance.stars);
    }

}
