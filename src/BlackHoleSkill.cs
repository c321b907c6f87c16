/*
 * Skill that, before flipping, protects its token, forbids its flipping and replaces it with a
 * hole; turn start re-protects it.
 */
using UnityEngine;

public class BlackHoleSkill : Skill 
{
	public BlackHoleSkill(PlayerToken t) : base(t)
	{

	}

	public override void ApplyPostFlip()
	{
		
	}

	public override void ApplyPreFlip()
	{
        token.isProtected = true;
		token.canFlip = false;

		BoardManager.instance.ReplaceTokenWithHole(token, 2);
	}

	public override void ApplyTurnStart()
	{
		token.isProtected = true;
        token.SetProtected(true);
    }
}
