/*
 * Turns network events into UI changes: it shows the rival-search panel, hides its cancel button,
 * and ends the search when play begins. When the opponent leaves or the connection drops, it shows
 * a localized error overlay, which CloseOverlayDelay hides three seconds later.
 */
using UnityEngine;

public class NetworkUIManager : MonoBehaviour
{
    public FindRivalController lookingForOpponent;
    public GameObject cancelLookingForOpponentButton;

    public void LookingForOpponent() {
        this.lookingForOpponent.gameObject.SetActive(true);
    }

    public void DisableCancelLookingForOpponentButton() {
        cancelLookingForOpponentButton.SetActive(false);
    }

    public void OpponentLeft() {
        UIOverlayManager.SetMainCanvasOverlay(this.transform);
        UIOverlayManager.CreateErrorOverlay(I18NDictionary.Get("error", "error_opponent_disconnected", "Rival desconectado."), null);
        // Invoke finds the method by its name string, so renaming CloseOverlayDelay silently stops
        // the overlay from closing.
        this.Invoke("CloseOverlayDelay", 3);
    }

    public void Disconnected() {
        UIOverlayManager.SetMainCanvasOverlay(this.transform);
        UIOverlayManager.CreateErrorOverlay(I18NDictionary.Get("error", "error_connection_lost", "Conexión perdida."), null);
        this.Invoke("CloseOverlayDelay", 3);

        // Only the connection-lost path sends an analytics event.
        AnalyticsFTB.Event_Lost_For_Disconnect();
    }

    private void CloseOverlayDelay() {
        UIOverlayFTB instance = UIOverlayFTB.instance;
        if (instance != null) {
            instance.gameObject.SetActive(false);
        }
    }

    public void Playing() {
        this.lookingForOpponent.Finish();
    }
}
