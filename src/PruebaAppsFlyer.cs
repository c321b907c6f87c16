using UnityEngine;

public class PruebaAppsFlyer : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Sends a test "Purchase" event with value "0" every time this object starts.
		AppsFlyer.trackEvent("Purchase", "0");
    }
}
