/*
 * Creates a card view under parentTransform for the card with the given id, fills it from the
 * repository, and destroys itself on removal.
 */
using UnityEngine;
using UnityEngine.UI;

public class Rewar_Ctrl_Card : MonoBehaviour {

	public CardUI cardUIPrefab;
	public RectTransform parentTransform;

	public void Init(int id) {
		CardUI cardUI = Instantiate<CardUI>(cardUIPrefab);
		cardUI.transform.SetParent (parentTransform, false);
		CardData data = CardRepository.Instance.GetCardData (id);
		cardUI.Init (data, true, true);
	}

	public void RemoveRewardMessage() {
		Destroy (this.gameObject);
	}

}
