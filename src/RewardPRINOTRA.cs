/*
 * Data for one reward: its type, quantity, an obtained flag and hideQuantity, where 1 makes
 * RewardHelper hide the quantity label. It can be built from JSON keys "type", "quantity" and
 * "hideQuantity", with no arguments, or from values. The getters and SetQuantity just wrap the
 * public fields.
 */
using UnityEngine;
using SimpleJSON;

public class RewardPRINOTRA
{
	public RewardTypes type;
	public int quantity;
	/// <summary>
	/// No constructor sets this, so it starts false.
	/// </summary>
	public bool obtained;
    public int hideQuantity;

	public RewardPRINOTRA(JSONNode data)
	{
		type = (RewardTypes)(data["type"].AsInt);
		quantity = data["quantity"].AsInt;
        hideQuantity = data["hideQuantity"].AsInt;
	}
	public RewardPRINOTRA ()
	{
		
	}

    public RewardPRINOTRA (RewardTypes newType, int newQuantity = 0, int newHide = 0)
	{
		type = newType;
		quantity = newQuantity;
        hideQuantity = newHide;
	}

	public void SetQuantity(int newQuantity)
	{
		quantity = newQuantity;
	}

	public int GetQuantity()
	{
		return quantity;
	}

	public RewardTypes GetTypeReward()
	{
		return type;
	}

	/// <summary>
	/// Returns the enum member's name, or the number as text if the value has no named member.
	/// </summary>
	public string GetName()
	{
		return type.ToString();
	}

    public int GetHide()
    {
        return hideQuantity;
    }
}
