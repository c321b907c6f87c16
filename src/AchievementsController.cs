/*
 * Builds the achievements popup from a list of achievement JSON entries. ParseAchievements turns
 * each entry into AchievementData and instantiates the prefab under the claimed, claimable or
 * pending section according to status. It records each created row so ClearList can destroy them
 * later. Show and Hide toggle the popup and report its state to BackControlManager, and Escape
 * closes it. The static instance and lastResponseData let the reward service rebuild the list
 * after a claim.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

public class AchievementsController : MonoBehaviour
{
    public GameObject mainHolder;
    public GameObject completedSection;
    public GameObject pendingSection;
    public GameObject claimSection;
    public GameObject claimHeader;
    public GameObject achievementPrefab;

    /// <summary>
    /// Set in Awake, so the last awakened controller is the one the reward callback refreshes.
    /// </summary>
    public static AchievementsController instance;
    public static JSONNode lastResponseData;

    public List<AchievementUI> achievementsUIList;

    void Awake()
    {
        instance = this;
    }

    private void Update()
    {
        if(Input.GetKeyDown (KeyCode.Escape) && BackControlManager.CanProcessEscapeButton())
        {
            Hide();
        }
    }

    public void Show()
    {
        BackControlManager.SetPopupActive (true);
        mainHolder.SetActive (true);
    }

    public void Hide()
    {
        mainHolder.SetActive (false);
        // Re-enables the claim section that ParseAchievements may have hidden, so the next build
        // starts with it visible.
        ActivateClaimSection (true);
        ClearList();
        BackControlManager.SetPopupActive (false);
    }

    public void ClearList()
    {
        foreach(AchievementUI achievement in achievementsUIList)
        {
            Destroy(achievement.gameObject);
        }
        achievementsUIList.Clear();
    }

    public void Init()
    {
        //Ya has recibido la lista del servidor y te la guardaste en la variable estatica
        //Invocas funci?n que la parsea uno a uno
        if(lastResponseData == null)
        {
            return;
        }

        ParseAchievements(lastResponseData);
    }

    public void ParseAchievements(JSONNode data)
    {
        if(data == null)
        {
            return;
        }

        int claimable = 0;

        for(int i = 0; i < data.Count; ++i)
        {
            AchievementData achv = new AchievementData(data[i]);
            Transform parent = null;

            switch(achv.status)
            {
                case AchievementStatus.Claimed:
                    parent = completedSection.transform;
                    break;
                case AchievementStatus.Completed:
                    parent = claimSection.transform;
                    // Only Completed entries count as claimable. Claimed ones go to the completed
                    // section.
                    ++claimable;
                    break;
                case AchievementStatus.Pending:
                    parent = pendingSection.transform;
                    break;
            }

            if( parent == null)
            {
                Debug.Log("Incorrect achievement status. Status should be specified as { Pending = 0, Claimed = 1, Completed = 2 }");
                // Stops at the first unknown status. Rows already made for earlier entries stay in
                // the list.
                return;
            }

            GameObject achievementGo = Instantiate(achievementPrefab, parent);
            AchievementUI achievement = achievementGo.GetComponent<AchievementUI>();
            achievement.Init(new AchievementData(data[i]));
            achievementsUIList.Add(achievement);
        }

        // With no claimable entries, for example two Pending and one Claimed, the home tile and
        // the claim header and section are hidden.
        if(claimable == 0)
        {
            //Esconder tile
            Home.instance.achievementsPopUp.gameObject.SetActive(false);
            ActivateClaimSection(false);
        }
    }

    public void ActivateClaimSection(bool active)
    {
        claimHeader.SetActive(active);
        claimSection.SetActive(active);
    }
}
