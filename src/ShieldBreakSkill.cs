/*
 * Skill that, before flipping, removes protection from every protected token on the board,
 * clearing both the flag and the visual state.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShieldBreakSkill : Skill 
{
	public ShieldBreakSkill(PlayerToken t) : base(t)
	{

	}

	public override void ApplyPostFlip()
	{
		
	}

	public override void ApplyPreFlip()
	{
		List<PlayerToken> boardTokens = BoardManager.instance.GetAllTokens();

		for(int i = 0; i < boardTokens.Count; i++)
		{
			if(boardTokens[i].isProtected)
			{
				boardTokens[i].isProtected = false;
				boardTokens[i].SetProtected(false);
			}
		}
	}

	public override void ApplyTurnStart()
	{
		
	}
}
