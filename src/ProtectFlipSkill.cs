/*
 * Skill whose only effect is to mark its token protected before flipping.
 */
using UnityEngine;

public class ProtectFlipSkill : Skill 
{
	public ProtectFlipSkill(PlayerToken t) : base(t)
	{

	}

	public override void ApplyPostFlip()
	{
		
	}

	public override void ApplyPreFlip()
	{
		token.SetProtected(true);
	}

	public override void ApplyTurnStart()
	{
		
	}
}
