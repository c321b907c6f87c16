/*
 * Chooses the computer opponent's moves by scoring every available board cell for each unplayed
 * card in its hand and keeping the best. A cell's score mixes an offensive count of the neighbours
 * the card would beat (MatchTwoCells, with the cell's tribe bonus from GetBonusForPlay) and a
 * defensive value from CalculateMyBoardValue. CalculateMyBoardValue places a shared simulation
 * token on the board, runs the BoardManager simulation, measures the bot's exposed attack values,
 * then ends the simulation and removes the token. ChoosePlay removes the chosen card from the hand
 * and records its Id so it is never considered again.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class BotAI
{
    protected BoardManager board;
    /// <summary>
    /// Multiplies the offensive match count, so each capturable neighbour adds 5000 to a cell's
    /// score.
    /// </summary>
    protected const float attackValue = 5000f;
    /// <summary>
    /// Weights the defensive value in ChooseWorstPlay and choosePlayForUser; ChoosePlay adds the
    /// defensive value unweighted.
    /// </summary>
    protected const float defenseValue = 1.1f;

    /// <summary>
    /// Ids of cards the bot has already played; it persists for the life of this object, across
    /// turns.
    /// </summary>
    protected List<int> playedCardsByBot;
    /// <summary>
    /// One token reused for every simulated placement; its data and bonus are overwritten on each
    /// evaluation.
    /// </summary>
    private PlayerToken simulationToken;
    public BotAI(PlayerToken t)
    {
        simulationToken = t;
        // The simulation token is owned by the remote player for every evaluation.
        simulationToken.owner = GameManager.instance.remotePlayer;

        board = BoardManager.instance;
        playedCardsByBot = new List<int>();
    }

    /// <summary>
    /// Returns through the out parameters the card data and cell for the bot's move; both stay null
    /// if the board is clearing or tormentaArena is active when a card is reached.
    /// </summary>
    public virtual void ChoosePlay(List<CardUI> hand, out CardData cdReturn, out Cell cellReturn)
    {
        Cell celda = null;
        CardUI card = null;
        float bestValue = 0;
        cdReturn = null;
        cellReturn = null;
        float accumValue = 0;

        //Each Card in hand is a consideration, iterate over the cards
        foreach (var cardUI in hand)
        {
            // Cards whose Id was already played are skipped entirely.
            if(playedCardsByBot.Contains(cardUI.getCardData().Id))
            {
                continue;
            }

            // Aborts with null results rather than evaluating while the board is being cleared or
            // the arena overlay is shown.
            if (BoardManager.instance.clearingBoard || GameManager.instance.tormentaArena.activeInHierarchy)
            {
                return;
            }
            //Each Cell on the board is a consideration with that card, iterate over cells

            for (int i = 0; i < board.rows; i++)
            {
                for (int z = 0; z < board.columns; z++)
                {
                    // Only empty, unblocked cells are scored.
                    if (board.GetCell(i, z).IsAvailable())
                    {
                        // Score is offensive matches times 5000 plus the raw defensive value; for
                        // example two captures and a defensive value of 4 give 10004.
                        accumValue = 0;
                        //Calculo cuanto puntaje va a sumar por Atacar
                        accumValue = CalculateOffensivePlayValue(board.GetCell(i, z), cardUI) * attackValue;

                        //Calculo cuanto puntaje va a sumar por Defender
                        accumValue += CalculateDefensivePlayValue(board.GetCell(i, z), cardUI);
                        // reviso si el puntaje es el mejor hasta ahora
                        if (bestValue <= accumValue)
                        {
                            // Because the comparison is <= and bestValue starts at 0, ties go to
                            // the later card and cell, and any cell scoring 0 or more can be
                            // picked.
                            bestValue = accumValue;
                            celda = board.GetCell(i, z);
                            card = cardUI;
                        }
                    }
                }
            }
        }
        //si no encotró ninguna celda buena traigo la primero carta de la mano y 
        //tomo la primer celda disponible
        if (celda == null || ShouldMissPlay())
        {
            // Fallback when nothing was picked or ShouldMissPlay is true: the first card in the
            // hand and the board's first empty cell, ignoring the scores.
            if (hand.Count > 0)
            {
                card = hand[0];
                celda = board.GetFirstEmptyCell();
            }
            else
            {
                cdReturn = null;
                cellReturn = null;
            }
        }
        // When card is still null, getCardData throws; the catch reports the error and cellReturn
        // is still set from celda below.
        try
        {
            cdReturn = card.getCardData();
            hand.Remove(card);
            playedCardsByBot.Add(cdReturn.Id);
        }
	    catch
	    {
			FabricReporting.ReportarError("ChoosePlay", "cdReturn null");
	    }

        cellReturn = celda;
    }

    /// <summary>
    /// Outside tournament matches, a user league above 19 makes ChoosePlay take the fallback play
    /// instead of the best-scored one.
    /// </summary>
    private bool ShouldMissPlay()
    {
        if (PhotonManager.isTournamentMatch)
            return false;

        if(User.instance.league>19)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Picks the lowest-scoring available cell for one card, using the same scoring as ChoosePlay
    /// but with the defensive value weighted by 1.1.
    /// </summary>
    private void ChooseWorstPlay(CardUI card, out Cell cellReturn)
    {
        Cell celda = null;

        // Becomes true after the first available cell, so that cell seeds the minimum whatever its
        // score.
        bool firstTime = false;
        float bestValue = 0;
        float accumValue = 0;
        //la jugada es mala si te atacan sin necesidad
        //si te atacan con una sola carta está bien
        for (int i = 0; i < board.rows; i++)
        {
            for (int z = 0; z < board.columns; z++)
            {
                if (board.GetCell(i, z).IsAvailable())
                {
                    //Calculo cuanto puntaje va a sumar por Atacar
                    accumValue = CalculateOffensivePlayValue(board.GetCell(i, z), card) * attackValue;
                    //Calculo cuanto puntaje va a sumar por Defender
                    accumValue += CalculateDefensivePlayValue(board.GetCell(i, z), card) * defenseValue;
                    //reviso si el puntaje es el mejor hasta ahora
                    if (bestValue > accumValue || !firstTime)
                    {
                        bestValue = accumValue;
                        celda = board.GetCell(i, z);
                        if (!firstTime)
                        {
                            firstTime = true;
                        }
                    }
                }
            }
        }
        // Falls back to the first empty cell when no cell was available.
        if (celda == null)
        {
            cellReturn = board.GetFirstEmptyCell();
            return;
        }

        cellReturn = celda;
    }

    /// <summary>
    /// Suggests a cell for the user's card: offensive and defensive scores are compared separately,
    /// and the cell with the single highest score wins.
    /// </summary>
    public Cell choosePlayForUser(CardUI cd)
    {
        Cell celda = null;
        float bestValue = 0;
        float accumValue = 0;

        for (int i = 0; i < board.rows; i++)
        {
            for (int z = 0; z < board.columns; z++)
            {
                if (board.GetCell(i, z).IsAvailable())
                {
                    accumValue = CalculateOffensivePlayValue(board.GetCell(i, z), cd) * attackValue;
                    // Strict comparison keeps the earlier cell on ties; a score of 0 never
                    // replaces the null start.
                    if (bestValue < accumValue)
                    {
                        bestValue = accumValue;
                        celda = board.GetCell(i, z);
                    }
                    accumValue = CalculateDefensivePlayValue(board.GetCell(i, z), cd) * defenseValue;
                    if (bestValue < accumValue)
                    {
                        bestValue = accumValue;
                        celda = board.GetCell(i, z);
                    }
                }
            }
        }

        // If every candidate scored 0 or less, the first empty cell is returned.
        if (celda == null)
        {
            celda = board.GetFirstEmptyCell();
        }

        return celda;

    }

    /// <summary>
    /// Counts the neighbours of c that the card would capture if placed there; for example beating
    /// two of three occupied neighbours returns 2.
    /// </summary>
    protected float CalculateOffensivePlayValue(Cell c, CardUI card)
    {   //cuantas jugadas de Atacar puedo hacer:
        int matches = 0;
        List<Cell> playerNeighbourghs = board.getNeighbours(c);
        foreach (Cell neig in playerNeighbourghs)
        {
            if (MatchTwoCells(card, c, neig))
            {
                matches++;
            }
        }

        return matches;
    }

    protected int CalculateRivalBoardValue()
    {
        int accum = 0;
        return accum;
    }

    /// <summary>
    /// Temporarily places the simulation token on cell, runs the board simulation, and returns the
    /// average attack value on sides of bot-owned tokens that face an empty cell.
    /// </summary>
    protected float CalculateMyBoardValue(Cell cell, CardUI card)
    {
        // The token carries this card's data plus the cell's tribe bonus, as the real card would.
        simulationToken.SetData(card.getCardData());
        simulationToken.SetBonus(GetBonusForPlay(card, cell));
        int cellIndex = 0;
        // Finds the index of the target cell by row and column so the same cell can be cleared
        // afterwards.
        for (int i = 0; i < board.cellList.Length; i++)
        {
            if (board.cellList[i].row == cell.row && board.cellList[i].column == cell.column)
            {
                cellIndex = i;
                board.cellList[i].setPlayerToken(simulationToken);
                break;
            }
        }

         // Simulation runs between StartSimulation and EndSimulation; the token must be removed
         // only after EndSimulation.
         BoardManager.instance.StartSimulation();
         BoardManager.instance.SimulatePlay(cell);
        float accum = 0;
        float neighbours = 0;
        foreach (Cell cellTemp in board.cellList)
        {
            if (cellTemp.getPlayerToken() == null)
                continue;
            // Only tokens whose owner reports IsBot are counted.
            if (cellTemp.getPlayerToken().owner.IsBot() == false)
                continue;

            // A side counts only if a neighbour exists on that side and is empty, so board edges
            // and occupied neighbours add nothing.
            if (board.isTopNeighbourExistent(cellTemp) && board.getTopNeighbour(cellTemp).getPlayerToken() == null)
            {
                accum += cellTemp.getPlayerToken().getTopAttack();
                neighbours += 1;
            }
            if (board.isBottomNeighbourExistent(cellTemp) && board.getBottomNeighbour(cellTemp).getPlayerToken() == null)
            {
                accum += cellTemp.getPlayerToken().getBottomAttack();
                neighbours += 1;
            }
                
            if (board.isLeftNeighbourExistent(cellTemp) && board.getLeftNeighbour(cellTemp).getPlayerToken() == null)
            {
                accum += cellTemp.getPlayerToken().getLeftAttack();
                neighbours += 1;
            }
               
            if (board.isRightNeighbourExistent(cellTemp) && board.getRightNeighbour(cellTemp).getPlayerToken() == null)
            {
                accum += cellTemp.getPlayerToken().getRightAttack();
                neighbours += 1;
            }
                
        }
         BoardManager.instance.EndSimulation();
        board.cellList[cellIndex].setPlayerToken(null);
        // Returns 0 when the total is at most 0.1, which also covers the case of no exposed sides.
        if (accum <= 0.1f)
        {
            return 0;
        }

        // Example: exposed sides of 3, 7 and 5 give 15 over 3 sides, returning 5.
        return accum/neighbours;
    }

    /// <summary>
    /// Same exposed-side sum as CalculateMyBoardValue but for non-bot tokens, without running the
    /// simulation or applying a bonus, and returning the raw total rather than an average.
    /// </summary>
    protected int CalculateRivalsBoardValue(Cell cell, CardUI card)
    {
        simulationToken.SetData(card.getCardData());
        int cellIndex = 0;
        // The loop body is the single if that follows.
        for (int i = 0; i < board.cellList.Length; i++)

            if (board.cellList[i].row == cell.row && board.cellList[i].column == cell.column)
            {
                cellIndex = i;
                board.cellList[i].setPlayerToken(simulationToken);
                break;
            }
        int accum = 0;
        foreach (Cell cellTemp in board.cellList)
        {
            if (cellTemp.getPlayerToken() == null)
                continue;
            if (cellTemp.getPlayerToken().owner.IsBot() == true)
                continue;

            if (board.isTopNeighbourExistent(cellTemp) && board.getTopNeighbour(cellTemp).getPlayerToken() == null)
                accum += cellTemp.getPlayerToken().getTopAttack();
            if (board.isBottomNeighbourExistent(cellTemp) && board.getBottomNeighbour(cellTemp).getPlayerToken() == null)
                accum += cellTemp.getPlayerToken().getBottomAttack();
            if (board.isLeftNeighbourExistent(cellTemp) && board.getLeftNeighbour(cellTemp).getPlayerToken() == null)
                accum += cellTemp.getPlayerToken().getLeftAttack();
            if (board.isRightNeighbourExistent(cellTemp) && board.getRightNeighbour(cellTemp).getPlayerToken() == null)
                accum += cellTemp.getPlayerToken().getRightAttack();
        }

        board.cellList[cellIndex].setPlayerToken(null);
        return accum;
    }

    /// <summary>
    /// Virtual so a subclass can change the defensive part of the score; here it is the bot's
    /// average exposed attack.
    /// </summary>
    protected virtual float CalculateDefensivePlayValue(Cell c, CardUI card)
    {
        return CalculateMyBoardValue(c, card);
    }

    /// <summary>
    /// Returns the second-lowest of the card's four attack values, capped at 9.
    /// </summary>
    public int GetSecondWorseValue(CardUI c)
    {
        // Both start at 9, so values above 9 never replace them; if all four sides exceed 9 the
        // result is 9.
        int second = 9;
        int worst = 9;
        int worstbyte = 0;
        // Strict comparisons keep the first side found on ties, checked in the order bottom, top,
        // left, right.
        if (worst > c.getBottomAttack())
        {
            worst = c.getBottomAttack();
            worstbyte = 0;
        }

        if (worst > c.getTopAttack())
        {
            worst = c.getTopAttack();
            worstbyte = 1;
        }
        if (worst > c.getLeftAttack())
        {
            worst = c.getLeftAttack();
            worstbyte = 2;
        }
        if (worst > c.getRightAttack())
        {
            worst = c.getRightAttack();
            worstbyte = 3;
        }

        // The side that held the minimum is excluded; example bottom 2, top 5, left 2, right 7
        // gives worst bottom 2 and second 2 from the left side.
        if (second > c.getBottomAttack() && worstbyte != 0)
        {
            second = c.getBottomAttack();
        }
        if (second > c.getTopAttack() && worstbyte != 1)
        {
            second = c.getTopAttack();
        }
        if (second > c.getLeftAttack() && worstbyte != 2)
        {
            second = c.getLeftAttack();
        }
        if (second > c.getRightAttack() && worstbyte != 3)
        {
            second = c.getRightAttack();
        }
        return second;
    }

    /// <summary>
    /// Returns the cell's bonus if any of the card's teams equals the cell's bonified tribe,
    /// otherwise 0.
    /// </summary>
    public int GetBonusForPlay(CardUI attacker, Cell attackerCell)
    {
        int bonus = 0;
        for (int i = 0; i < attacker.getCardData().Teams.Count; i++)
        {
            if (attacker.getCardData().Teams[i] == attackerCell.GetTribuBonificada())
            {
                bonus = attackerCell.GetBonus();
                break;
            }
        }
        return bonus;
    }

    /// <summary>
    /// Decides whether the attacker card placed at attackerCell would beat the token in defender.
    /// </summary>
    public bool MatchTwoCells(CardUI attacker, Cell attackerCell, Cell defender)
    {
        // Empty cells, protected tokens and tokens owned by the attacker's owner can never be
        // captured.
        if (defender.getPlayerToken() == null)
            return false;

        if (defender.getPlayerToken().isProtected)
            return false;

        if (defender.getPlayerToken().owner.Equals(attacker.GetOwner()))
            return false;

        // Compares the attacker's side facing the defender plus the bonus with the defender's
        // opposite side, strictly; for example top 6 with bonus 1 beats bottom 6, while a plain 6
        // against 6 does not.
        int bonus = GetBonusForPlay(attacker, attackerCell);

        //si el ataque viene de arriba del humano chequeo de abajo
        if (attackerCell.row < defender.row)
        {
            return attacker.getTopAttack() + bonus > defender.getPlayerToken().getBottomAttack();
        }
        //si el ataque viene de abajo del bot chequeo de arriba del humano
        else if (attackerCell.row > defender.row)
        {
            return attacker.getBottomAttack() + bonus > defender.getPlayerToken().getTopAttack();
        }
        //si el ataque viene de la izquierda chequeo la izquierda del rival
        else if (attackerCell.column < defender.column)
        {
            return attacker.getRightAttack() + bonus > defender.getPlayerToken().getLeftAttack();
        }
        //si el ataque viene de la derecha chequeo la derecha del rival
        else if (attackerCell.column > defender.column)
        {
            return attacker.getLeftAttack() + bonus > defender.getPlayerToken().getRightAttack();
        }
        // Reached when the two cells share both row and column.
        return false;

    }
}
