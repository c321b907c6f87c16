/*
 * Popup listing a gacha's first five prices. Init reads prices[0] to prices[4], so the data needs
 * at least five entries, and Close destroys the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class GachaPricesPopUp : MonoBehaviour {

	public TMP_Text price_1;
	public TMP_Text price_2;
	public TMP_Text price_3;
	public TMP_Text price_4;
	public TMP_Text price_5;

	public void Init(GachaData data){
		price_1.text = data.prices [0].ToString ();
		price_2.text = data.prices [1].ToString ();
		price_3.text = data.prices [2].ToString ();
		price_4.text = data.prices [3].ToString ();
		price_5.text = data.prices [4].ToString ();
	}

	public void Close(){
		Destroy (gameObject);
	}
}
