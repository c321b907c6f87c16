/*
 * Scene-wide helper that builds reward UI through a static instance set in Awake.
 * OpenRewardOverlay creates the overlay prefab under the configured canvas and passes it the JSON.
 * addRewardToContainer takes either JSON or a RewardPRINOTRA, creates a reward prefab under the
 * parent and adds the icon prefab indexed by reward type. It then sets the "X n" label and scales
 * the result. GetRewardIcon maps a type to a sprite by the same enum-value index.
 */
using UnityEngine;
using TMPro;
using SimpleJSON;
using DG.Tweening;
using UnityEngine.UI;

public class RewardHelper : MonoBehaviour
{
    public GameObject selfPrefab;
    public GameObject overlayPrefab;
	public static RewardHelper instance;

	public Transform parentCanvasForOverlay;
    public GameObject[] rewardIcons;
	public Sprite[] rewardSprites;


	// Use this for initialization
	void Awake () 
	{
		instance = this;
	}

	public static void OpenRewardOverlay(JSONNode dataRaw)
	{
		RewardOverlayController controller = Instantiate (instance.overlayPrefab, instance.parentCanvasForOverlay).GetComponent<RewardOverlayController> ();
		controller.Init (dataRaw);
	}

	public static void addRewardToContainer(GameObject parent, JSONNode data, float scaleFactor = 1)
	{
        RewardPRINOTRA reward = new RewardPRINOTRA();
		// The integer is cast straight to RewardTypes and later used as an array index, so it must
		// fit within rewardIcons.
		reward.type = (RewardTypes)(data ["type"].AsInt);
		reward.quantity = data ["quantity"].AsInt;
        reward.hideQuantity = data["hideQuantity"].AsInt;
        addRewardToContainer (parent, reward, scaleFactor);
	}

	public static void addRewardToContainer(GameObject parent, RewardPRINOTRA reward, float scaleFactor = 1)
	{
		if (parent == null) {
			Debug.Log ("PARENT IS NULL");
		}
		if (instance == null) {
			Debug.Log ("INSTANCE IS NULL");
		}
        
		GameObject newReward = Instantiate (instance.selfPrefab, parent.transform);

        // Only player rewards use the grid layout on the icon holder, and their icon is activated
        // and scaled to 0.744 by 0.906.
        if (reward.type == RewardTypes.Player)
			newReward.GetComponent<RewardUI>().iconHolder.GetComponent<GridLayoutGroup>().enabled = true;
		else
			newReward.GetComponent<RewardUI>().iconHolder.GetComponent<GridLayoutGroup>().enabled = false;


        GameObject icon = Instantiate(instance.rewardIcons[(int)reward.type], newReward.GetComponent<RewardUI>().iconHolder.transform);


        if (reward.type == RewardTypes.Player)
        {
            icon.SetActive(true);
            icon.transform.localScale = new Vector3(0.744f, 0.906f, 1);
        }
        

        // For example, quantity 5 shows "X 5". The text is set even when it is hidden below.
        newReward.GetComponent<RewardUI>().quantityText.GetComponent<TextMeshProUGUI>().text = "X "+reward.quantity;

        if (reward.hideQuantity == 1)
        {
            newReward.GetComponent<RewardUI>().quantityText.SetActive(false);
        }
        
        newReward.GetComponent<RewardUI>().reward = reward;

        // Multiplies the prefab's own scale, so 0.5 halves it.
        newReward.transform.localScale *= scaleFactor;
	}

	public static Sprite GetRewardIcon(RewardTypes type)
	{
		return instance.rewardSprites [(int)type];
	}
}
