using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Id 4. When at least two neighbours have sides equal to the facing sides of the placed card, both
/// are flipped to the placed card's owner and each flip scores one point.
/// </summary>
public class EqualsSkill : Skill 
{
	public EqualsSkill(PlayerToken t) : base(t)
	{

	}

    //Función aplicada a una carta en concreto que al tener todas sus conexiones iguales voltea a sus 4 lados.
    public override void ApplyPostFlip()
	{
		List<Cell> neighbours = BoardManager.instance.getNeighbours(token.thisCell);

        //Recorremos la carta que hemos colocado con sus 4 lados.
		for(int i = 0; i < neighbours.Count; i++)
		{
            //Recorremos la carta que hemos colocado con sus 4 lados.
            for (int j = 0; j < neighbours.Count; j++)
            {
                //Si las dos cartas no son la misma y ambos lados de la carta son iguales a los lados de la carta colocada.
                if(i!=j && MatchTwoCells(token.thisCell, neighbours[i]) && MatchTwoCells(token.thisCell, neighbours[j]))
                {
                    //Si alguna de las dos cartas, las conexiones que están alrededor de la carta intercambian el voto se cambiaría de color a las neighbours y se otorgaría un punto.
                    if (neighbours[i].getPlayerToken().owner != token.owner && !neighbours[i].getPlayerToken().wasFlippedThisTurn)
						{
							neighbours[i].getPlayerToken().Flip(token.owner == GameManager.instance.userPlayer, token.getData().Team);
							neighbours[i].getPlayerToken().owner = token.owner;
							neighbours[i].getPlayerToken().owner.scorePoint(1);
						}

						if (neighbours[j].getPlayerToken().owner != token.owner && !neighbours[j].getPlayerToken().wasFlippedThisTurn)
						{
							neighbours[j].getPlayerToken().Flip(token.owner == GameManager.instance.userPlayer, token.getData().Team);
							neighbours[j].getPlayerToken().owner = token.owner;
							neighbours[j].getPlayerToken().owner.scorePoint(1);
						}
					}
            }
		}

        GameManager.instance.UpdateScoreAfterSkills();
    }

    //Función que comprueba both lados.
	public bool MatchTwoCells(Cell attacker, Cell defender)
	{
		if(defender.getPlayerToken() == null)
		{
			return false;
		}

		if(defender.getPlayerToken().isProtected)
		{
			return false;
		}

		if(attacker.row < defender.row)
		{
			return attacker.getPlayerToken().getTopAttack() == defender.getPlayerToken().getBottomAttack();
		}
		
		if(attacker.row > defender.row)
		{
			return attacker.getPlayerToken().getBottomAttack() == defender.getPlayerToken().getTopAttack();
		}

		if(attacker.column < defender.column)
		{
			return attacker.getPlayerToken().getRightAttack() == defender.getPlayerToken().getLeftAttack();
		}

		if(attacker.column > defender.column)
		{
			return attacker.getPlayerToken().getLeftAttack() == defender.getPlayerToken().getRightAttack();
		}

		// Only reached when both cells share row and column.
		return true;
	}

    //Otras funciones heredadas las cuales no le asignamos colores/números como en la skill anterior, ya que dependen del colocamiento/post/turno.
	public override void ApplyPreFlip()
	{
		
	}

	public override void ApplyTurnStart()
	{

	}
}
