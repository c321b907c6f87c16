using UnityEngine;

/// <summary>
/// Id 5. Hides the token's numbers when played and shows them again on the second turn start after
/// that.
/// </summary>
public class HideNumbersSkill : Skill 
{
	private int turnsLeft;

	public HideNumbersSkill(PlayerToken t) : base(t)
	{
        //Two turns.
		turnsLeft = 2;
	}

    //En ApplyPostFlip no hacemos nada ya que será luego la comprobación del número.
	public override void ApplyPostFlip()
	{
		
	}

    //En ApplyPreFlip se la ponemos a token para esconder el número.
    //IMPORTANTE: En la siguiente función de abajo que consiste en la unificación de todos los post-preflip se las devolvemos.
	public override void ApplyPreFlip()
	{
		token.HideNumbers();
	}

    //Según el número del turnsleft de arriba se le quitará a los turnos y los turnos restantes cuando sea 0 pasada carta colocdada +2T se le mostrará k número.
	public override void ApplyTurnStart()
	{
		turnsLeft--;

		if(turnsLeft <= 0)
		{
			token.ShowNumbers();
		}
	}
}
