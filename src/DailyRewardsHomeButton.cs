using UnityEngine;

public class DailyRewardsHomeButton : MonoBehaviour {

    public GameObject misionesController;

	/// <summary>
	/// Con esto se abre todo el parafernalia de las misiones
	/// </summary>
	public void OpenRewardsOverlay() {
		misionesController.SetActive(true);
	}
}
