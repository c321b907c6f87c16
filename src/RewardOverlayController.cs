/*
 * Fills a container with reward items built from JSON, reveals them one at a time, and credits
 * their coins, gems and runes to the player when closed. Init has to run first: it builds the
 * items, caches them in rewards and sets each one's alpha to 0. The Start coroutine later reads
 * that array, and Close rereads the items from the container before destroying the overlay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

public class RewardOverlayController : MonoBehaviour
{
   public Transform rewardsHolder;
   public Flier titleText;
   public Flier acceptButton;
   /// <summary>
   /// Filled only by Init, which must have run before AnimateOverlay reaches its loop after the 0.2
   /// s wait.
   /// </summary>
   private RewardUI[] rewards;

   
   public void Start()
   {
      StartCoroutine(AnimateOverlay());
   }

   public IEnumerator AnimateOverlay() 
   {
      titleText.StartMoving();
     
      yield return new WaitForSeconds(0.2f);

      rewardsHolder.gameObject.SetActive(true);

      // Enables each item's Animator 0.5 s apart; with three items the last one starts about 1.2 s
      // after the title.
      for (int i = 0; i < rewards.Length; i++)
      {
		 rewards[i].GetComponent<Animator>().enabled = true;
         yield return new WaitForSeconds(0.5f);
      }     
   }

   public void Init(JSONNode dataRaw)
   {

      if (dataRaw == null)
         return;
      JSONArray array = dataRaw.AsArray;
      // A node that is not an array, or an empty array, is treated as a single reward and passed
      // whole to the helper.
      if (array==null || array.Count <= 0)
      {
         RewardHelper.addRewardToContainer(rewardsHolder.gameObject, dataRaw);
         this.rewards = rewardsHolder.GetComponentsInChildren<RewardUI>();
         for (int i = 0; i < this.rewards.Length; i++)
         {
            this.rewards[i].GetComponent<CanvasGroup>().alpha = 0f;
         }
         return;
      }


      for (int i = 0; i < dataRaw.Count; i++)
      {
         RewardHelper.addRewardToContainer(rewardsHolder.gameObject, dataRaw[i]);
      }
      this.rewards = rewardsHolder.GetComponentsInChildren<RewardUI>();
      for (int i = 0; i < this.rewards.Length; i++)
      {
         this.rewards[i].GetComponent<CanvasGroup>().alpha = 0f;
      }
    
   }

   public void Close()
   {
      RewardUI[] rewardUIArr = rewardsHolder.GetComponentsInChildren<RewardUI>();
      foreach (RewardUI rewardUI in rewardUIArr)
      {
         RewardPRINOTRA reward = rewardUI.reward;
         // Only coins, gems and runes are credited here; items of any other type are skipped.
         if (reward.type == RewardTypes.Coins)
         {
            Home.AddRewards(coins: reward.quantity);
         }
         else if (reward.type == RewardTypes.Gems)
         {
            Home.AddRewards(gems: reward.quantity);
         }
         else if(reward.type == RewardTypes.Runes)
         {
            Home.AddRewards(runes: reward.quantity);
         }
      }
      Destroy(gameObject);
   }
}
