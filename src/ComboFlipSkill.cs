/*
 * Skill that, after the flip, resolves a play again from the cell of each token flipped this turn
 * and updates the score after each one.
 */
using UnityEngine;
using System.Collections.Generic;

public class ComboFlipSkill : Skill 
{

	public ComboFlipSkill(PlayerToken t) : base(t)
	{

	}

	public override void ApplyPostFlip()
	{
		// The board flag stays true while the whole chain of resolutions runs and is cleared once
		// the loop ends.
		BoardManager.instance.postFlipWait = true;

		List<PlayerToken> boardTokens = BoardManager.instance.GetAllTokens();

		for(int i = 0; i < boardTokens.Count; i++)
		{
			if(boardTokens[i].wasFlippedThisTurn)
			{
				BoardManager.instance.ResolvePlay(boardTokens[i].thisCell);

                GameManager.instance.UpdateScoreAfterSkills();
            }
		}

		BoardManager.instance.postFlipWait = false;
	}

	public override void ApplyPreFlip()
	{
		
	}

	public override void ApplyTurnStart()
	{
		
	}
}
