/*
 * Runs the play area of a grid card game. Start indexes the cells in cellList into cellMatrix by
 * each cell's row and column. PlayCard spawns a token for a card dropped on a free cell, and
 * ResolvePlay hands every weaker, unprotected rival neighbour to the placer. The turn is then
 * passed to gameManager, and the border and turn-banner routines react to it. StartSimulation must
 * come before SimulatePlay and EndSimulation after it. Shared fields such as selectedCell,
 * isFirstPlay, flipped and holesList tie these paths together.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using UnityEngine.SceneManagement;

public class BoardManager : MonoBehaviour
{
    /// <summary>
    /// Static handle set in Awake; if several boards exist, the last one to wake wins.
    /// </summary>
    public static BoardManager instance;
    /// <summary>
    /// Filled in the inspector; Start places each cell into cellMatrix, so each cell's row must be
    /// below rows and its column below columns.
    /// </summary>
    public Cell[] cellList;
    /// <summary>
    /// Copy of cellList taken by StartSimulation and put back by EndSimulation.
    /// </summary>
    public Cell[] cellListBackup;
    /// <summary>
    /// SetCourtElements indexes cellMatrix[3, 2] directly, so it needs at least 4 rows and 3
    /// columns.
    /// </summary>
    public int rows = 4;
    public int columns = 3;
    /// <summary>
    /// The token placed while this is true becomes protected; ClearBoardRoutine sets it back to
    /// true for overtime.
    /// </summary>
    public bool isFirstPlay = true;
    /// <summary>
    /// Indexed by card rarity minus one, so a rarity 1 card uses element 0.
    /// </summary>
    public PlayerToken[] tokenPrefabs;

    public GameObject blackHolePrefabCuchillas;
    public GameObject blackHolePrefabPinchos;
    public GameObject blackHolePrefabFuego;
    public GameObject hideTokenPrefab;

    public GameManager gameManager;
    public Image turnBoardBorder;
    public GameObject playOffLogotype;
    public List<Image> courtLines = new List<Image>();

    public bool isMouseDown;

    protected Cell selectedCell;
    /// <summary>
    /// Indexed as [row, column]; every neighbour and fullness query reads this, not cellList.
    /// </summary>
    public Cell[,] cellMatrix;
    public Cell[,] cellMatrixBackup;
    /// <summary>
    /// The first token placed in the match, stored when it is made protected.
    /// </summary>
    PlayerToken protectedToken;
    private Color colorHome, colorRemote;
    /// <summary>
    /// Flipped by each ChangeBoardTurnBorder and chooses between colorHome and colorRemote.
    /// </summary>
    private bool homeTurn;
    PlayerToken selectedToken;

    public Image internalBorder;
    public Color tournamentLineColor;

    [Header("Special Match Config")]
    public GameObject specialMatchCenter;
    public GameObject fastMatchCenter;
    public GameObject blockMatchCenter;
    public GameObject bonusMatchCenter;

    /// <summary>
    /// Holds exactly two entries, the card and then the cell, and PlayPendingCards casts them by
    /// that position.
    /// </summary>
    List<UnityEngine.Object> pendingCard;

    //TurnosCustom
    public SpecialRulesCellManager celdasReglasEspeciales;

    public List<PlayerToken> Tokens;
    public List<PlayerToken> EnemyTokens;
    public GameObject homeTurnMessange;
    public GameObject rivalTurnMessage;

    public Sprite homeHeaderOn;
    public Sprite homeHeaderOff;
    public Sprite rivalHeaderOn;
    public Sprite rivalHeaderOff;

    public Image homeHeader;
    public Image rivalHeader;


    //Overtime
    public int turnCount = 0;
    /// <summary>
    /// True from ClearBoardForOvertime until the clear routine finishes.
    /// </summary>
    public bool clearingBoard;
    bool TurnoRivalUnaVez = true;

    //Tourneys
    [Header("Tournaments Config")]
    public Color[] tournamentColors = new Color[3];

    //Fin De Usar Habilidades Luego de la Voltereta
    bool turnoResuelto;

    /// <summary>
    /// Set by ResolvePlay when more than one token was captured, and consumed once by CanVibrate.
    /// </summary>
    bool flipVibrate;
    /// <summary>
    /// Result of the last ResolvePlay; ChangeBoardTurnBorderCoroutine waits longer when it is true
    /// and then resets it.
    /// </summary>
    public bool flipped;
    public int numFlips;
    public bool postFlipWait;


    //Bug Ventana de Agujeros
    public List<GameObject> holesList = new List<GameObject>();
    /// <summary>
    /// Sets instance in Awake, which runs before any Start, so other scripts can reach the board
    /// from their own Start.
    /// </summary>
    private void Awake()
    {
        instance = this;
        postFlipWait = false;
    }

    /// <summary>
    /// Post-flip skills run first and can still read wasFlippedThisTurn, because SetTokenNotFlipped
    /// clears it only afterwards.
    /// </summary>
    public void UseSkillsPostFlip()
    {
        for (int i = 0; i < cellList.Length; i++)
        {
            if (cellList[i].getPlayerToken() != null)
            {
                cellList[i].getPlayerToken().UseSkillPostFlip();
            }
        }
        SetTokenNotFlipped();
    }
    /// <summary>
    /// PlayCard calls this after the new token is in its cell and before ResolvePlay, so the placed
    /// token's skill runs too.
    /// </summary>
    public void UseSkillsPreFlip()
    {
        for (int i = 0; i < cellList.Length; i++)
        {
            if (cellList[i].getPlayerToken() != null)
            {
                cellList[i].getPlayerToken().UseSkillPreFlip();
               
            }
        }
    }
    public void UseSkillsTurnStart()
    {
        for (int i = 0; i < cellList.Length; i++)
        {
            if (cellList[i].getPlayerToken() != null)
            {
                cellList[i].getPlayerToken().UseSkillTurnStart();
            }
        }
    }
    /// <summary>
    /// Follows cellList order and skips empty cells, so the count equals the number of occupied
    /// cells.
    /// </summary>
    public List<PlayerToken> GetAllTokens()
    {
        List<PlayerToken> tokensList = new List<PlayerToken>();
        for (int i = 0; i < cellList.Length; i++)
        {
            if (cellList[i].getPlayerToken() != null)
            {
                tokensList.Add(cellList[i].getPlayerToken());
            }
        }
        return tokensList;
    }
    public void SetTokenNotFlipped()
    {
        for (int i = 0; i < cellList.Length; i++)
        {
            if (cellList[i].getPlayerToken() != null)
            {
                cellList[i].getPlayerToken().wasFlippedThisTurn = false;
            }
        }
    }

    /// <summary>
    /// Tokens enter simulation first, then the cell layout is copied. Both copies hold the same
    /// Cell references, so token owners changed by SimulatePlay are not restored by these arrays.
    /// </summary>
    public void StartSimulation()
    {
        for (int i = 0; i < cellList.Length; i++)
        {
            if (cellList[i].getPlayerToken() != null)
            {
                cellList[i].getPlayerToken().StartSimulation();
            }
        }
        cellListBackup = new Cell[cellList.Length];
        cellList.CopyTo(cellListBackup, 0);
        cellMatrixBackup = new Cell[rows, columns];
        cellMatrixBackup = (Cell[,])cellMatrix.Clone();
    }

    public void ClearBoardForOvertime()
    {
        clearingBoard = true;
        StartCoroutine(ClearBoardRoutine());
    }

    /// <summary>
    /// After a 7 second wait, every token shrinks over 1 second and is then destroyed. Every cell
    /// must hold a token here, because each one is dereferenced without a check.
    /// </summary>
    IEnumerator ClearBoardRoutine()
    {
        yield return new WaitForSeconds(7);
        for (int i = 0; i < cellList.Length; i++)
        {
            cellList[i].getPlayerToken().gameObject.transform.DOScale(new Vector3(0, 0, 0), 1);
        }
        yield return new WaitForSeconds(1);
        for (int i = 0; i < cellList.Length; i++)
        {
            cellList[i].getPlayerToken().gameObject.transform.DOScale(new Vector3(0, 0, 0), 1);
            Destroy(cellList[i].getPlayerToken().gameObject);
            cellList[i].setPlayerToken(null);
        }
        // Resets the board to its opening state: the next play is protected again, and no
        // selection or queued card carries over.
        isFirstPlay = true;
        selectedToken = null;
        pendingCard = new List<UnityEngine.Object>();
        GameManager.instance.EndTurn();
        clearingBoard = false;
        celdasReglasEspeciales.DeleteAllBonus();

        //Bug Ventana Agujero
        ClearAllHoles();
    }

    public void EndSimulation()
    {
        for (int i = 0; i < cellList.Length; i++)
        {
            if (cellList[i].getPlayerToken() != null)
            {
                cellList[i].getPlayerToken().EndSimulation();
            }
        }
        cellList = new Cell[cellListBackup.Length];
        cellListBackup.CopyTo(cellList, 0);
        cellMatrix = new Cell[rows, columns];
        cellMatrix = (Cell[,])cellMatrixBackup.Clone();
    }

    /// <summary>
    /// Applies the same capture test as ResolvePlay but only changes owners, with no score,
    /// highlight, lighting, stats or animation.
    /// </summary>
    public void SimulatePlay(Cell c)
    {
        c.getPlayerToken().thisCell = c;
        List<Cell> neighbours = getNeighbours(c);

        foreach (Cell d in neighbours)
        {
            if (MatchTwoCells(c, d))
            {
                PlayerToken token = d.getPlayerToken();
                if (token != null)
                {
                    d.getPlayerToken().owner = c.getPlayerToken().owner;
                    token = null;
                }
            }
        }
    }

    // Use this for initialization
    void Start()
    {
        // A cell missing from cellList leaves a null slot in the matrix, which IsBoardFull and the
        // neighbour lookups would dereference.
        cellMatrix = new Cell[rows, columns];
        isFirstPlay = true;
        foreach (Cell c in cellList)
        {
            cellMatrix[c.row, c.column] = c;
        }
        celdasReglasEspeciales = new SpecialRulesCellManager(this);
    }

    /// <summary>
    /// Returns at the first available cell found in row-major order, so an empty board returns
    /// false at [0, 0].
    /// </summary>
    public bool IsBoardFull()
    {
        for (int i = 0; i < rows; i++)
            for (int j = 0; j < columns; j++)
                if (cellMatrix[i, j].IsAvailable())
                    return false;
        return true;
    }

    public bool IsBoardEmpty()
    {
        for (int i = 0; i < rows; i++)
            for (int j = 0; j < columns; j++)
                if (!cellMatrix[i, j].IsAvailable())
                    return false;
        return true;
    }

    /// <summary>
    /// Replaces any earlier pair, so only the latest card played before the game started is kept;
    /// the cell may be null.
    /// </summary>
    void AddPendingCard(CardUI c, Cell cell)
    {
        if (pendingCard == null)
        {
            pendingCard = new List<UnityEngine.Object>();
        }

        pendingCard = new List<UnityEngine.Object>();
        pendingCard.Add(c);
        pendingCard.Add(cell);
    }

    /// <summary>
    /// Replays through PlayCard; if the stored cell is null, PlayCard falls back to whatever cell
    /// is selected at that moment.
    /// </summary>
    public void PlayPendingCards()
    {
        if (pendingCard == null) return;
        PlayCard((CardUI)pendingCard[0], (Cell)pendingCard[1]);
        pendingCard = null;
    }

    /// <summary>
    /// Returns false when no cell is selected, the cell is taken, or it is not the card owner's
    /// turn. Before gameStarted, such a card is queued instead. On success the order is: spawn
    /// token, notify gameManager, occupy cell, destroy card, pre-flip skills, captures, protection,
    /// end turn, then the full-board check.
    /// </summary>
    public bool PlayCard(CardUI c, Cell cell = null)
    {
        DesactivaMarcosCeldas();

        if (cell != null)
        {
            // A passed cell overwrites selectedCell even when the play is then rejected.
            selectedCell = cell;
        }

        if (selectedCell == null || !selectedCell.IsAvailable() || !gameManager.IsPlayerTurn(c.GetOwner()))
        {
            if (!gameManager.gameStarted)
            {
                AddPendingCard(c, cell);
                return false;
            }
            return false;
        }

        StartCoroutine(gameManager.PlayCardPlayedSound());

        // The prefab comes from the card's rarity; the token starts at zero scale and grows to the
        // prefab's scale over 0.5 seconds.
        PlayerToken token = Instantiate(getCorrectPrefab(c.GetOwner(), c.getCardData()));
        Vector3 normalScale = token.transform.localScale;
        token.transform.localScale = new Vector3(0, 0, 0);
        token.gameObject.SetActive(true);
        token.Init(c.getCardData(), FaceLoader.instance.GetPlayerfaceTexture(c.getCardData()), c.GetOwner(), selectedCell.GetBonus(), selectedCell);
        token.transform.position = selectedCell.GetWorldPosition();
        token.transform.DOScale(normalScale, 0.5f);

        // Plays made during the remote player's turn are not passed to gameManager.PlayCard; all
        // others are.
        if (!gameManager.IsPlayerTurn(gameManager.remotePlayer))
        {
            gameManager.PlayCard(c, selectedCell);
        }
        selectedCell.setPlayerToken(token);
        selectedCell.SetUnselected();
        c.GetOwner().DestroyCard(c);
        UseSkillsPreFlip();
        // Stored so the next border change waits for the flip animation.
        flipped = ResolvePlay(selectedCell);

        // Protection lasts one opposing play. Token A is placed first and protected, so
        // MatchTwoCells ignores it on the second play; after that play resolves,
        // SetAllTokensUnprotected clears A's protection.
        if (isFirstPlay)
        {
            token.SetProtected(true);
            isFirstPlay = false;
            protectedToken = token;
        }
        else
        {
            SetAllTokensUnprotected();
        }

        // The turn ends before the full-board check, so the final screen follows the last turn
        // change.
        gameManager.EndTurn();
       

        if (IsBoardFull())
        {
            gameManager.ShowFinalScreen();
        }

        // Outside the Tutorial scene, the lights call and hiding the rival banner also happen when
        // the game has ended.
        if (gameManager.gameEnded)
        {
            homeTurnMessange.SetActive(false);
            if (SceneManager.GetActiveScene().name != "Tutorial")

            {
                LightManager.instance.FueraLuces();
                
                rivalTurnMessage.SetActive(false);
            }

        }
        return true;
    }

    private void SetAllTokensUnprotected()
    {
        List<PlayerToken> all = GetAllTokens();
        for (int i = 0; i < all.Count; i++)
        {
            if (all[i].isProtected)
            {
                all[i].SetProtected(false);
            }
        }
    }

    /// <summary>
    /// Hides the token, moves it onto selectedCell, and after 0.25 seconds shows it and grows it
    /// back to its scale while the card shrinks.
    /// </summary>
    private IEnumerator destruyeCarta(CardUI c, PlayerToken token)
    {
        c.gameObject.transform.DOScale(0, 0.5f);
        Vector3 scaleToken = token.transform.localScale;
        token.transform.localScale = new Vector3(0, 0, 0);
        token.transform.position = selectedCell.GetWorldPosition();
        yield return new WaitForSeconds(0.25f);
        token.gameObject.SetActive(true);
        token.transform.DOScale(scaleToken, 0.5f);
    }

    /// <summary>
    /// The user's tokens face (-90, 0, 0); any other player's are turned 180 degrees about Y.
    /// </summary>
    public Vector3 getCorrectRotation(Player p)
    {
        if (p.Equals(gameManager.userPlayer))
        {
            return new Vector3(-90, 0, 0);
        }
        else
        {
            return new Vector3(-90, 180, 0);
        }
    }

    public void ChangeBoardTurnBorder()
    {
        StartCoroutine(ChangeBoardTurnBorderCoroutine());
    }

    IEnumerator ChangeBoardTurnBorderCoroutine()
    {
        // Only a play that captured delays the colour swap, by 1.7 seconds; flipped is cleared so
        // the delay happens once.
        if (flipped) { flipped = false; yield return new WaitForSeconds(1.7f); }
        homeTurn = !homeTurn;
        SetBorderBoardColor();

    }

    /// <summary>
    /// The border colours come from TeamsUtil; the team IDs only choose idTeam for
    /// SetCourtElements. The special-rule centres appear only in non-tournament matches.
    /// </summary>
    public void SetInitialBorder(bool _homeTurn)
    {
        int idHome = gameManager.userPlayer.GetTeamID();
        int idVisit = gameManager.remotePlayer.GetTeamID();

        colorHome = TeamsUtil.GetColorPrincipalTeam(true);
        colorRemote = TeamsUtil.GetColorPrincipalVisitante();
        int idTeam = _homeTurn ? idHome : idVisit;
        homeTurn = _homeTurn;

        if (!IsTournamentMatch() && gameManager.specialRule != SpecialRule.NONE)
        {
            switch (gameManager.specialRule)
            {
                case SpecialRule.FAST_MATCH:
                    specialMatchCenter.SetActive(true);
                    fastMatchCenter.SetActive(true);
                    break;

                case SpecialRule.BLOCK_MATCH:
                    specialMatchCenter.SetActive(true);
                    blockMatchCenter.SetActive(true);
                    break;

                case SpecialRule.BONUS_MATCH:
                    specialMatchCenter.SetActive(true);
                    bonusMatchCenter.SetActive(true);
                    break;
            }
        }

        SetBorderBoardColor();
        SetCourtElements(idTeam);
    }

    private bool IsTournamentMatch()
    {
        return PhotonManager.IsTournamentMatch();
    }

    void SetCourtElements(int idTeam)
    {
        if (IsTournamentMatch())
        {
            // The tournament palette alternates by row: rows 0 and 2 use colours 0, 1, 0 and rows
            // 1 and 3 use 2, 0, 2, so tournamentColors needs at least three entries.
            courtLines.ForEach(line => line.color = tournamentLineColor);
            cellMatrix[3, 0].cellBackground.color = tournamentColors[2];
            cellMatrix[3, 1].cellBackground.color = tournamentColors[0];
            cellMatrix[3, 2].cellBackground.color = tournamentColors[2];

            cellMatrix[2, 0].cellBackground.color = tournamentColors[0];
            cellMatrix[2, 1].cellBackground.color = tournamentColors[1];
            cellMatrix[2, 2].cellBackground.color = tournamentColors[0];

            cellMatrix[1, 0].cellBackground.color = tournamentColors[2];
            cellMatrix[1, 1].cellBackground.color = tournamentColors[0];
            cellMatrix[1, 2].cellBackground.color = tournamentColors[2];

            cellMatrix[0, 0].cellBackground.color = tournamentColors[0];
            cellMatrix[0, 1].cellBackground.color = tournamentColors[1];
            cellMatrix[0, 2].cellBackground.color = tournamentColors[0];

            internalBorder.color = tournamentColors[0];
        }
        StartCoroutine(ActivaCeldasEspeciales());
    }

    /// <summary>
    /// foreach walks a multidimensional array in row-major order, so cells light up from [0, 0] to
    /// [rows-1, columns-1], 0.25 seconds apart (about 3 seconds for 12 cells).
    /// </summary>
    IEnumerator ActivaCeldasEspeciales()
    {
        foreach (Cell cell in cellMatrix)
        {
            cell.ShowMarcosEspeciales();
            yield return new WaitForSeconds(0.25f);
        }
    }

    /// <summary>
    /// A null colour string hides the image instead of recolouring it.
    /// </summary>
    private void SetColor(Image imageTarget, string hexadecimalColor)
    {
        if (hexadecimalColor == null)
        {
            imageTarget.gameObject.SetActive(false);
        }
        else
        {
            imageTarget.color = TeamsUtil.GetColor(hexadecimalColor);
        }
    }

    public void SetupPlayoffLogotype()
    {
        playOffLogotype.SetActive(true);
    }

    /// <summary>
    /// Each border update also runs TurnMessage, so every colour change counts as a turn.
    /// </summary>
    void SetBorderBoardColor()
    {
        turnBoardBorder.color = homeTurn ? colorHome : colorRemote;
        TurnMessage();
    }

    public void TurnMessage()
    {
        // Any exception from the lights call is swallowed so the turn count still advances.
        try { LightManager.instance.FueraLuces(); } catch {}
       
        turnCount += 1;
       
        // turnCount grows on every border update, including the initial one; on the 13th call no
        // banner or bot emoji is started.
        if (turnCount == 13) { return; }
        StartCoroutine(MessageCoroutine());
        if (homeTurn)
        {
            GameManager.instance.remotePlayer.LanzarEmojiBot();
        }
    }

    IEnumerator MessageCoroutine()
    {
      
        // Waits until GameManager.turn is nonzero; a negative value means the rival's turn and a
        // positive one the home turn.
        yield return new WaitUntil(() => GameManager.turn != 0);
        if (GameManager.turn < 0 )
        {
            if (SceneManager.GetActiveScene().name == "Tutorial")
            {
                yield break;
            }
            else
            { 
                rivalTurnMessage.GetComponent<Animator>().SetBool("Anima", true);
                homeHeader.sprite = homeHeaderOff;
                rivalHeader.sprite = rivalHeaderOn;
            }
        }
        else if (GameManager.turn > 0)
        {
            homeTurnMessange.GetComponent<Animator>().SetBool("Anima", true);
            homeHeader.sprite = homeHeaderOn;
            rivalHeader.sprite = rivalHeaderOff;
        }
    }

    private PlayerToken getCorrectPrefab(Player p, CardData cd)
    {
        // Rarity must lie between 1 and tokenPrefabs.Length, or the index is out of range.
        return tokenPrefabs[cd.Rarity - 1];
    }

    /// <summary>
    /// Returns true for any player other than the user.
    /// </summary>
    private bool isRotateNeeded(Player p)
    {
        if (p.Equals(gameManager.userPlayer))
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    private bool isFlipToEnemy(Player p)
    {
        if (p.Equals(gameManager.userPlayer))
        {
            
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// For each neighbour that MatchTwoCells accepts, it scores a point, highlights both sides,
    /// records the flip, and hands the token over. Example: a placed token with right value 7
    /// beside a rival's left value 5 captures it, giving numFlips 1 and one point.
    /// </summary>
    public bool ResolvePlay(Cell c)
    {
        c.getPlayerToken().thisCell = c;
        List<Cell> neighbours = getNeighbours(c);
        numFlips = 0;

        foreach (Cell d in neighbours)
        {
            if (MatchTwoCells(c, d))
            {
                PlayerToken token = d.getPlayerToken();
                if (token != null)
                {
                    numFlips++;
                    HighlightPlay(c.getPlayerToken(), c, d);
                    HighlightPlay(token, d, c);
                    c.getPlayerToken().owner.scorePoint(1);
                    
                   
                    // The bool passed is false when the captured token belonged to the user and
                    // true otherwise, with the direction from the attacker's side.
                    if(d.getPlayerToken().owner.GetType()==typeof(UserPlayer))
                        c.getPlayerToken().GuardarFlips(d, false, FLipHorizontal(c.getPlayerToken(), c, d), FLipVertical(c.getPlayerToken(), c, d));
                    else
                        c.getPlayerToken().GuardarFlips(d, true, FLipHorizontal(c.getPlayerToken(), c, d), FLipVertical(c.getPlayerToken(), c, d));

                    // Ownership changes only after GuardarFlips and the highlights, so both still
                    // see the previous owner.
                    d.getPlayerToken().owner = c.getPlayerToken().owner;
                    token = null;
                    LightManager.instance.IluminarToken(d.getPlayerToken().gameObject); 
                }
            }
        }

        // The stats flags mark exactly two or exactly three captures in a single play.
        gameManager.UpdateMatchStats(numFlips == 2, numFlips == 3);
        gameManager.PlayPlayAnimations(numFlips, c.getPlayerToken().getData().Rarity);

        if (numFlips > 1)
        {
            flipVibrate = true;
        }
        else
        {
            flipVibrate = false;
        }

        if (numFlips > 0)
        {
            c.getPlayerToken().FlipeaTodos();
            LightManager.instance.IluminarToken(c.getPlayerToken().gameObject);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Compares only columns; pt is not read. An attacker in column 2 against a defender in column
    /// 1 gives 1; the same column gives 0.
    /// </summary>
    public int FLipHorizontal(PlayerToken pt, Cell attackerCell, Cell defenderCell)
    {
        if (attackerCell.column > defenderCell.column)
        {return 1;}
        else if (attackerCell.column < defenderCell.column)
        {  return -1;}
        else
        { return 0;}
    }

    public int FLipVertical(PlayerToken pt, Cell attackerCell, Cell defenderCell)
    {
        if (attackerCell.row > defenderCell.row)
        {return 1;}
        else if (attackerCell.row < defenderCell.row)
        {return -1;}
        else
        {return 0; }
    }
    /// <summary>
    /// Called once for each side of a capture, with the cells swapped, so each token lights the
    /// edge facing the other. The bool is true when the token's owner is the remote player.
    /// </summary>
    public virtual void HighlightPlay(PlayerToken pt, Cell attackerCell, Cell defenderCell)
    {
        if (attackerCell.row > defenderCell.row)
        {
            pt.Highlight("bottom", pt.owner.Equals(gameManager.remotePlayer));
        }
        if (attackerCell.row < defenderCell.row)
        {
            pt.Highlight("top", pt.owner.Equals(gameManager.remotePlayer));
        }
        if (attackerCell.column > defenderCell.column)
        {
            pt.Highlight("left", pt.owner.Equals(gameManager.remotePlayer));
        }
        if (attackerCell.column < defenderCell.column)
        {
            pt.Highlight("right", pt.owner.Equals(gameManager.remotePlayer));
        }
    }

    /// <summary>
    /// Returns up to four cells in the order lower row, upper row, left, right; cell (0, 0) gets
    /// (1, 0) and (0, 1).
    /// </summary>
    public List<Cell> getNeighbours(Cell c)
    {
        List<Cell> lc = new List<Cell>();
        //Celda inferior
        if (c.row > 0)
        {
            lc.Add(cellMatrix[c.row - 1, c.column]);
        }
        //Celda superior
        if (c.row < rows - 1)
        {
            lc.Add(cellMatrix[c.row + 1, c.column]);
        }
        //Celda izquierda
        if (c.column > 0)
        {
            lc.Add(cellMatrix[c.row, c.column - 1]);
        }
        //Celda derecha
        if (c.column < columns - 1)
        {
            lc.Add(cellMatrix[c.row, c.column + 1]);
        }
        return lc;
    }

    public Cell getBottomNeighbour(Cell c)
    {
        if (c.row > 0)
        {
            return cellMatrix[c.row - 1, c.column];
        }
        else
        {
            return null;
        }
    }

    public bool isBottomNeighbourExistent(Cell c)
    {
        return c.row > 0;
    }

    public Cell getTopNeighbour(Cell c)
    {
        if (c.row < rows - 1)
        {
            return cellMatrix[c.row + 1, c.column];
        }
        else
        {
            return null;
        }
    }

    public bool isTopNeighbourExistent(Cell c)
    {
        return c.row < rows - 1;
    }

    public Cell getLeftNeighbour(Cell c)
    {
        if (c.column > 0)
        {
            return cellMatrix[c.row, c.column - 1];
        }
        else
        {
            return null;
        }
    }

    public bool isLeftNeighbourExistent(Cell c)
    {
        return c.column > 0;
    }

    public Cell getRightNeighbour(Cell c)
    {
        if (c.column < columns - 1)
        {
            return cellMatrix[c.row, c.column + 1];
        }
        else
        {
            return null;
        }
    }

    public bool isRightNeighbourExistent(Cell c)
    {
        return c.column < columns - 1;
    }

    /// <summary>
    /// Empty, protected, same-owner defenders and attackers that cannot flip all fail. Otherwise
    /// the facing sides are compared with a strict greater-than, so a tie never captures. Example:
    /// an attacker in row 1 against row 2 compares its top value with the defender's bottom value.
    /// </summary>
    public bool MatchTwoCells(Cell attacker, Cell defender)
    {
        if (defender.getPlayerToken() == null)
            return false;
        if (defender.getPlayerToken().isProtected)
            return false;
        if (!attacker.getPlayerToken().canFlip)
            return false;
        if (defender.getPlayerToken().owner.Equals(attacker.getPlayerToken().owner))
            return false;
        if (attacker.row < defender.row)
        {
            return attacker.getPlayerToken().getTopAttack() > defender.getPlayerToken().getBottomAttack();
        }
        else if (attacker.row > defender.row)
        {
            return attacker.getPlayerToken().getBottomAttack() > defender.getPlayerToken().getTopAttack();
        }

        if (attacker.column < defender.column)
        {
            return attacker.getPlayerToken().getRightAttack() > defender.getPlayerToken().getLeftAttack();
        }
        else if (attacker.column > defender.column)
        {
            return attacker.getPlayerToken().getLeftAttack() > defender.getPlayerToken().getRightAttack();
        }

        // Reached only when both cells share a row and a column, meaning they are the same cell.
        return false;
    }

    public Cell GetFirstEmptyCell()
    {
        for (int i = 0; i < rows; i++)
            for (int j = 0; j < columns; j++)
                if (cellMatrix[i, j].IsAvailable())
                    return cellMatrix[i, j];
        return null;
    }

    /// <summary>
    /// Tries up to 10 random cells, then falls back to the first free cell in row-major order,
    /// which is null on a full board.
    /// </summary>
    public Cell GetRandomCell()
    {
        int loops = 10;
        do
        {
            int r = UnityEngine.Random.Range(0, cellMatrix.GetLength(0));
            int c = UnityEngine.Random.Range(0, cellMatrix.GetLength(1));

            if (cellMatrix[r, c].IsAvailable())
            {
                return cellMatrix[r, c];
            }
        } while (--loops > 0);

        //fallback, if it keeps hitting an occupied cell, until loops are done:
        return GetFirstEmptyCell();
    }

    /// <summary>
    /// Out-of-range indices are reported and retried swapped; with 4 rows and 3 columns, (1, 3)
    /// becomes (3, 1), and if the swapped pair also fails the exception escapes.
    /// </summary>
    public Cell GetCell(int i, int j)
    {
        try
        {
            return cellMatrix[i, j];
        }
        catch
        {
            FabricReporting.ReportarError("BONUS CELLS", "Error en las coordenadas de la celda");
            return cellMatrix[j, i];
        }
    }

    /// <summary>
    /// Selecting the current cell does nothing. selectedCell changes on every call, but the
    /// highlight and hover event are sent only during the user's turn.
    /// </summary>
    public virtual void SetSelectedCell(Cell newSelected, CardData cd = null)
    {
        if (selectedCell == newSelected)
        {
            return;
        }
        if (selectedCell != null)
        {
            selectedCell.SetUnselected();
            
        }
        selectedCell = newSelected;
        if (GameManager.instance.IsPlayerTurn(GameManager.instance.userPlayer))
        {
            if (selectedCell != null)
            {
                selectedCell.SetSelected(cd);
                NetworkManager.instance.SendTileHoverEv(newSelected.row, newSelected.column);
            }
        }
    }

    public virtual void ClearSelectedCell()
    {
        if (selectedCell != null)
        {
            selectedCell.SetUnselected();
        }
        selectedCell = null;
    }

    public Cell GetSelectedCell()
    {
        return selectedCell;
    }

    /// <summary>
    /// Returns true at most once per multi-capture play, because reading it clears the flag.
    /// </summary>
    public bool CanVibrate()
    {
        if (flipVibrate)
        {
            flipVibrate = false;
            return true;
        }
        return false;
    }

    public void DesactivaMarcosCeldas()
    {
        foreach (Cell item in cellList)
        {
            item.DesactivarMarcos();
        }
    }

    public void PintarMarcos(Cell celda, CardUI c)
    {
        // Range over ints excludes 5 and yields 1 to 4, so one time in four the cursor first
        // wanders to a random cell.
        if (UnityEngine.Random.Range(1, 5) < 2)
            StartCoroutine(MarcosBotFallo(celda, c));
        else
            StartCoroutine (MarcosBot(celda, c));
    }

    /// <summary>
    /// The cursor starts in column 0 or 1 in row 0, steps down the rows and then across the
    /// columns, highlighting each cell for 0.05 to 0.2 seconds. Target (2, 2) from column 1 lights
    /// (0, 1), (1, 1), then (2, 2), and the card is then played there.
    /// </summary>
    IEnumerator MarcosBot(Cell celda, CardUI c)
    {
        yield return new WaitForSeconds(0.5f);
        int columna = UnityEngine.Random.Range(0, 2);
        int columnaCelda = celda.column;
        int fila = 0;
        int filaCelda = celda.row;
        while (fila != celda.row)
        {
            cellMatrix[fila, columna].SetSelected(null);
            fila += 1;
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.05f, 0.2f));
            DesactivaMarcosCeldas();
        }
        while (columna != celda.column)
        {
            if (celda.column > columna)
                columna += 1;
            else
                columna -= 1;
            cellMatrix[fila, columna].SetSelected(null);
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.05f, 0.2f));
            DesactivaMarcosCeldas();
        }

        PlayCard(c, celda);
        // After a bot play, the remote player draws a replacement card.
        if (c.owner is RemotePlayer)
        {
            ((RemotePlayer)c.owner).DrawCardForRemoteBot();
        }
    }

    IEnumerator MarcosBotFallo(Cell celda, CardUI c)
    {
        // Picks a random cell in rows 0 to 2 and columns 0 to 1, walks the cursor to it, pauses
        // 1.3 seconds, and then runs MarcosBot toward the real target.
        Cell cell = instance.cellMatrix[UnityEngine.Random.Range(0, 3), UnityEngine.Random.Range(0, 2)];
        yield return new WaitForSeconds(0.5f);
        int columna = UnityEngine.Random.Range(0, 2);
        int columnaCelda = cell.column;
        int fila = 0;
        int filaCelda = cell.row;
        while (fila != cell.row)
        {
            cellMatrix[fila, columna].SetSelected(null);
            fila += 1;
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.05f, 0.2f));
            DesactivaMarcosCeldas();
        }
        while (columna != cell.column)
        {
            if (cell.column > columna)
                columna += 1;
            else
                columna -= 1;
            cellMatrix[fila, columna].SetSelected(null);
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.05f, 0.2f));
            DesactivaMarcosCeldas();
        }
        yield return new WaitForSeconds(1.3f);
        StartCoroutine(MarcosBot( celda,  c));
    }

    public void ReplaceTokenWithHole(PlayerToken t, float delay = 0f)
    {
        StartCoroutine(ReplaceTokenWithHoleRoutine(t, delay));
    }

    /// <summary>
    /// Spawns the hole at the token's position after the delay and moves the token far off screen
    /// instead of destroying it, leaving the cell's token reference unchanged.
    /// </summary>
    IEnumerator ReplaceTokenWithHoleRoutine(PlayerToken t, float delay = 0f)
    {
        yield return new WaitForSeconds(delay);
        holesList.Add(Instantiate(blackHolePrefabFuego, t.transform.position, Quaternion.identity));
        t.transform.position = new Vector3(10000, 10000, 10000);
        yield return null;
    }

    public void ClearAllHoles()
    {
        // Removes each hole from the front before destroying it, so the list is empty afterwards.
        while (holesList.Count > 0)
        {
            GameObject g = holesList[0];
            holesList.RemoveAt(0);
            Destroy(g);
        }
    }

    public void HideToken(PlayerToken t)
    {
        // The overlay is parented to the token's first child so it moves with it; the token must
        // have at least one child.
        Instantiate(hideTokenPrefab, t.transform.GetChild(0));
    }
}
