/*
 * Bot brain for the tutorial. In tutorial mode it accepts only a hand of exactly one card on a
 * TutorialBoardManager. During the FLIP and BOT_SECOND_PLAY steps it returns a fixed cell;
 * otherwise it picks the available cell its own scoring rates lowest.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialBotAI : BotAI
{
    private bool isOnTutorial;

    /// <summary>
    /// Takes BoardManager.instance as the board when it exists; when it is null, board stays as the
    /// base constructor left it.
    /// </summary>
    public TutorialBotAI(PlayerToken tok) : base(tok)
    {
        isOnTutorial = false;
        if (BoardManager.instance != null)
        {
            board = BoardManager.instance;
        }
    }

    public void SetAsTutorialMode()
    {
        isOnTutorial = true;
    }

    public override void ChoosePlay(List<CardUI> hand, out CardData cdReturn, out Cell cellReturn)
    {
        // Both checks throw instead of playing, so a second card in hand or a normal board stops
        // the tutorial bot at once.
        if (isOnTutorial)
        {
            if(hand.Count != 1)
            {
                throw new System.Exception("Solo espero una carta en la mano del bot de tutorial");
            }

            if (!(board is TutorialBoardManager))
            {
                throw new System.Exception("No se está usando el bot de tutorial con un TutorialBoardManager.");
            }
        }

        var cardChosen = hand[0];

        cdReturn = cardChosen.getCardData();

        if (board is TutorialBoardManager)
        {
            TutorialBoardManager tutorialBoardManager = (TutorialBoardManager)board;

            switch(board.gameManager.GetTutorialSequence())
            {
                case TutorialSequenceManager.TutorialSequences.FLIP:
                    cellReturn = tutorialBoardManager.GetFlipSequenceCell();
                    return;
                // Calls Finish on the bot-second-play sequence before returning cell (1,2).
                case TutorialSequenceManager.TutorialSequences.BOT_SECOND_PLAY:
                    BotSecondPlaySequence.instance.Finish();
                    cellReturn = tutorialBoardManager.GetBotSecondPlaySequenceCell();
                    return;
            }
        }

        this.ChooseWorstPlay(cardChosen, out cellReturn);

        // Only outside tutorial mode is the card taken out of the hand, and the fixed-cell returns
        // above skip this removal too.
        if (!isOnTutorial)
        {
            hand.Remove(cardChosen);
        }

    }

    /// <summary>
    /// Scans the board row by row and keeps the available cell with the lowest weighted offensive
    /// plus defensive value. A later cell replaces it only when strictly lower, so ties go to the
    /// first cell found. Example: values 0.5 at (0,0), 0.2 at (0,1) and 0.2 at (1,0) choose (0,1).
    /// With no available cell it falls back to the board's first empty cell.
    /// </summary>
    private void ChooseWorstPlay(CardUI card, out Cell cellReturn)
    {
        Cell selection = null;
        bool hasSelection = false;
        float valueSelection = 0;
        float valueActual = 0;


        for (int i = 0; i < board.rows; i++)
        {
            for (int j = 0; j < board.columns; j++)
            {
                if (board.GetCell(i, j).IsAvailable())
                {
                    //valor ofensivo para la carta
                    valueActual = CalculateOffensivePlayValue(board.GetCell(i, j), card) * attackValue;
                    valueActual += CalculateDefensivePlayValue(board.GetCell(i, j), card) * defenseValue;
                    if ((valueSelection > valueActual) || !hasSelection)
                    {
                        valueSelection = valueActual;
                        selection = board.GetCell(i, j);
                        if (!hasSelection) hasSelection = true;
                    }
                }
            }
        }
        if (selection == null)
        {
            cellReturn = board.GetFirstEmptyCell();
        }
        else
        {
            cellReturn = selection;
        }

    }

    /// <summary>
    /// Starts at 4 and loses a point for each empty neighbour whose facing side has an attack under
    /// 5. It gains one for each empty neighbour facing an attack over 5; exactly 5 counts for
    /// neither. A neighbour with a larger row index checks the top attack, a smaller row the
    /// bottom, a larger column the right and a smaller column the left. The sum is divided by 4 in
    /// integers: empty neighbours facing attacks 3 and 7 give (3 + 1) / 4 = 1, while a sum of 3
    /// gives 0.
    /// </summary>
    protected override float CalculateDefensivePlayValue(Cell c, CardUI card)
    {
        // Inicia en 4 para promediar los puntajes defensivos
        int defenseScore = 4;
        List<Cell> cells = board.getNeighbours(c);

        foreach (Cell neightbour in cells)
        {
            if (c.row < neightbour.row && neightbour.getPlayerToken() == null && card.getTopAttack() < 5)
            {
                defenseScore--;
            }
            if (c.row > neightbour.row && neightbour.getPlayerToken() == null && card.getBottomAttack() < 5)
            {
                defenseScore--;
            }
            if (c.column < neightbour.column && neightbour.getPlayerToken() == null && card.getRightAttack() < 5)
            {
                defenseScore--;
            }
            if (c.column > neightbour.column && neightbour.getPlayerToken() == null && card.getLeftAttack() < 5)
            {
                defenseScore--;
            }
        }

        int attackValueForNeighbourEmpty = 0;

        // Stats positivos que exponen a toda la carta.
        foreach (Cell neightbour in cells)
        {
            if (c.row < neightbour.row && neightbour.getPlayerToken() == null && card.getTopAttack() > 5)
            {
                attackValueForNeighbourEmpty++;
            }
            if (c.row > neightbour.row && neightbour.getPlayerToken() == null && card.getBottomAttack() > 5)
            {
                attackValueForNeighbourEmpty++;
            }
            if (c.column < neightbour.column && neightbour.getPlayerToken() == null && card.getRightAttack() > 5)
            {
                attackValueForNeighbourEmpty++;
            }
            if (c.column > neightbour.column && neightbour.getPlayerToken() == null && card.getLeftAttack() > 5)
            {
                attackValueForNeighbourEmpty++;
            }
        }

        // (Value from neightboring cells without cards) + (Attack stats of the current card in order to prevent flips)
        return (defenseScore + attackValueForNeighbourEmpty) / 4;
    }
}
