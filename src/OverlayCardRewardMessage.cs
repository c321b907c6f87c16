/*
 * Places a card view for the given id under parentPosition, with its first Init flag off, and
 * destroys the whole message on Close.
 */
using UnityEngine;

public class OverlayCardRewardMessage : MonoBehaviour {

	public CardUI cardUIPrefab;
	public RectTransform parentPosition;

	public void Close () {
		Destroy (this.gameObject);
	}

	public void SetCard(int id) {
		CardUI cardUI = Instantiate<CardUI> (cardUIPrefab);
		cardUI.gameObject.transform.SetParent (parentPosition, false);
		cardUI.Init (CardRepository.Instance.GetCardData (id), false, true);
	}
}
