using UnityEngine;


/// <summary>
/// Test hooks for Chartboost ads, each wired to a button.
/// </summary>
public class pruebaChartboost : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void moreGames()
	{
		ChartboostFTB.ShowMoreGames();
	}

	public void intersitial()
	{
		ChartboostFTB.ShowIntersitial();
	}


}
