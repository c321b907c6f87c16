/// <summary>
/// One item of an offer. The shop and the home offer keep their lists of them; their rewards are
/// shown through RewardHelper.
/// </summary>
public class OfferItem
{
}
