/*
 * Runs the tutorial's closing screens. Awake fills the gems label, shows only the first text and
 * starts a coroutine that polls Input.anyKeyDown once per frame. Each fresh press moves from text1
 * to text2, then to text3 with the gems, and the final presses hide the overlay and load the Home
 * scene.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class FinalScreenTutorial : MonoBehaviour
{
	public TMP_Text gemsText;

	public GameObject text1;

	public GameObject text2;

	public GameObject text3;

	public GameObject gems;

	private void Awake()
	{
		// Builds the reward count, a space, then the localized word; the literal is returned until
		// server texts are loaded.
		gemsText.text = Config.gemsRewardInTutorial + " " + I18NDictionary.Get("tutorial", "gems", "GEMAS");
		gemsText.gameObject.SetActive(true);
		text1.SetActive(true);
		text2.SetActive(false);
		text3.SetActive(false);
		gems.SetActive(false);
		StartCoroutine(WaitUntilInputs());
	}

	public IEnumerator WaitUntilInputs()
	{
		while (!Input.anyKeyDown)
		{
			yield return null;
		}
		text1.SetActive(false);
		text2.SetActive(true);
		// Waits out the press that advanced the screen, so that same press can't also end the next
		// wait.
		while (Input.anyKeyDown)
		{
			yield return null;
		}
		while (!Input.anyKeyDown)
		{
			yield return null;
		}
		text2.SetActive(false);
		text3.SetActive(true);
		gems.SetActive(true);
		while (Input.anyKeyDown)
		{
			yield return null;
		}
		while (!Input.anyKeyDown)
		{
			yield return null;
		}
		// The last screen needs two presses in a row, each a new one.
		while (Input.anyKeyDown)
		{
			yield return null;
		}
		while (!Input.anyKeyDown)
		{
			yield return null;
		}
		GameManager.instance.canvasOverlay.gameObject.SetActive(false);
		SceneManager.LoadScene("Home");
	}
}
