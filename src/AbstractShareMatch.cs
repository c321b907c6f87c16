/*
 * Base for share-result screens: it posts a screenshot through the native share view, then sends
 * an analytics event and destroys its own object unless a subclass clears canDestroy.
 */
using UnityEngine;
using VoxelBusters.NativePlugins;

public abstract class AbstractShareMatch : MonoBehaviour
{

	protected bool canDestroy = true; 
	
	protected void ShareScreenshotOnFB()
	{
		FBShareComposer l_composer = new FBShareComposer();
		l_composer.Text = string.Empty;
		l_composer.AttachScreenShot();
		NPBinding.Sharing.ShowView(l_composer, FinishedSharing);
	}

	protected virtual void FinishedSharing(eShareResult _result)
	{
		// This runs for every share result, because _result is never read.
		SendEvents();

		if(canDestroy && gameObject != null)
			Destroy(gameObject);
	}

	protected virtual void SendEvents()
	{
		if(GameManager.instance == null)
			return;
		
		if(!(GameManager.instance.conAmigo))
		{   
			AnalyticsFTB.Event_Shared_Game(GetUserRankingOrDivision());
		}
		else
		{
			AnalyticsFTB.Event_Shared_game_won_friend(GetUserRankingOrDivision());
		}
		
	}
	
	/// <summary>
	/// Top-division users report their legend rank; everyone else reports their league number.
	/// </summary>
	protected int GetUserRankingOrDivision()
	{
		if(DivisionManager.instance.IsMaxDivision(User.instance.league))
			return User.instance.legendRank;
		else
			return User.instance.league;
	}
}
