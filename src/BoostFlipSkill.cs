/*
 * Skill that runs after the flip and raises all four values of every token flipped this turn by
 * one, clamped to 0–11, then pushes them into each token's texture generator.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoostFlipSkill : Skill 
{
	public BoostFlipSkill(PlayerToken t) : base(t)
	{

	}

	public override void ApplyPostFlip()
	{
		int boostNumber = 1;
		int min = 0;
		int max = 11;

		List<PlayerToken> boardTokens = BoardManager.instance.GetAllTokens();


		for(int i = 0; i < boardTokens.Count; i++)
		{
			if(boardTokens[i].wasFlippedThisTurn)
			{
				// Each side is clamped separately, so a Top of 10 becomes 11 while a Top of 11
				// stays 11.
				boardTokens[i]._TextureGenerator.SetValues(Mathf.Clamp(boardTokens[i].getData().Top + boostNumber, min, max),
				Mathf.Clamp(boardTokens[i].getData().Bottom + boostNumber, min, max),
				Mathf.Clamp(boardTokens[i].getData().Left + boostNumber, min, max),
				Mathf.Clamp(boardTokens[i].getData().Right + boostNumber, min, max), true);
			}
		}
	}

	public override void ApplyPreFlip()
	{
		
	}

	public override void ApplyTurnStart()
	{
		
	}
}
