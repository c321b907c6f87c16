/*
 * Sets up special-rule cells for a match: blocked cells or cells with a tribe bonus. Cells come
 * either from random selection using Config.specialMatchConfig or from a remote string, and
 * GetBlockCellInfo and GetBonusCellInfo write the strings that the parsers read. Each Setup call
 * replaces the list of affected cells, which the Info methods then serialize.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class SpecialRulesCellManager
{
    public BoardManager board;
    
    /// <summary>
    /// Cells affected by the current rule; recreated by each Setup method.
    /// </summary>
    public List<Cell> celdasReglasEspeciales;
    // Use this for initialization
    public SpecialRulesCellManager(BoardManager _board)
    {
        board = _board;
    }

    //Generate Blocked Cells
    public void SetupBlockMatch(string additionalData = null)
    {
        celdasReglasEspeciales = new List<Cell>();
        // Without data the cells are chosen here; with data they come from the "column,row;"
        // string.
        if (additionalData == null)
        {
            SelectRandomCells(Config.specialMatchConfig.blockMatchaffectedCellsMax);
            ApplyBlockedCells();
        }
        else
        {
            ApplyBlockedCellsFromRemote(additionalData);
        }

    }

    /// <summary>
    /// Draws random cells until count distinct ones are collected; duplicates are ignored.
    /// </summary>
    private void SelectRandomCells(int count)
    {
        // Runs at least once, so a count of 0 or less still selects one cell.
        do
        {
            Cell celda = board.GetRandomCell();
            if (!celdasReglasEspeciales.Contains(celda))
            {
                celdasReglasEspeciales.Add(celda);
            }
        } while (celdasReglasEspeciales.Count < count);
    }

    private void ApplyBlockedCells()
    {
        foreach (Cell celda in celdasReglasEspeciales)
        {
            celda.SetBlocked(true);
        }
    }

    private void ApplyBlockedCellsFromRemote(string additionalData)
    {
        string[] cells = additionalData.Split(';');
        foreach (string cell in cells)
        {
            // Skips empty entries, such as the one after the trailing ';' that GetBlockCellInfo
            // writes.
            if (cell.Equals(string.Empty) || cell == null)
                continue;

            string[] cell_data = cell.Split(',');
            if (cell_data.Length != 2)
                continue;
            int column = int.Parse(cell_data[0]);
            int row = int.Parse(cell_data[1]);
            // Arguments go as (row, column), as in the bonus parser; the fields come column first,
            // matching GetBlockCellInfo.
            Cell buscaCelda = board.GetCell(row, column);
            celdasReglasEspeciales.Add(buscaCelda);
            buscaCelda.SetBlocked(true);
        }
    }

    ///Generate Bonus Cells
    public void SetupBonusMatch(string additionalData)
    {
        // Source priority: additionalData first, then the backend rules string, and random cells
        // only if both are missing or empty.
        celdasReglasEspeciales = new List<Cell>();
        string rulesByBackEnd = GameManager.instance.rulesByBackend;
        // Strips surrounding double quotes, so "\"0,2,3,1;\"" becomes "0,2,3,1;".
        rulesByBackEnd = rulesByBackEnd?.Trim('\"');

        if (additionalData != null)
        {
            ApplyBonusCellsFromRemote(additionalData);
        }
        else if (rulesByBackEnd == string.Empty || rulesByBackEnd == null)
        {
            SelectRandomTribesCells();
        }
        else
        {
            ApplyBonusCellsFromRemote(rulesByBackEnd);
        }
    }

    private void ApplyBonusCellsFromRemote(string additionalData)
    {
        string[] cells = additionalData.Split(';');
        foreach (string cell in cells)
        {
            if (cell.Equals(string.Empty) || cell == null)
                continue;

            string[] cell_data = cell.Split(',');
            // Bonus entries carry four fields, "row,column,bonus,tribe"; a bonus or tribe of "0" means
            // pick at random.
            if (cell_data.Length != 4)
                continue;
            int row = int.Parse(cell_data[0]);
            int column = int.Parse(cell_data[1]);
            Cell buscaCelda = board.GetCell(row, column);
            celdasReglasEspeciales.Add(buscaCelda);

            // A random bonus is drawn inclusively between the configured minimum and maximum
            // because of the +1 on the integer range.
            if (cell_data[2] == "0")
                buscaCelda.SetBonus(Random.Range(Config.specialMatchConfig.bonusMatchMinBonus, Config.specialMatchConfig.bonusMatchMaxBonus + 1));
            else
                buscaCelda.SetBonus(int.Parse(cell_data[2]));

            if (cell_data[3] == "0")
                buscaCelda.SetTribuBonificada(RandomTribe());
            else
                buscaCelda.SetTribuBonificada(int.Parse(cell_data[3]));
        }


    }

    /// <summary>
    /// Picks bonusMatchaffectedCellsMax random cells and gives each a random bonus and a random
    /// tribe.
    /// </summary>
    private void SelectRandomTribesCells()
    {
        int affectedCells = Config.specialMatchConfig.bonusMatchaffectedCellsMax;

        SelectRandomCells(affectedCells);
       
        int nubisPercentage = Config.specialMatchConfig.nubisBonusMatch;
        int cataysPercentage = Config.specialMatchConfig.catayBonusMatch;
        int nortenPercentage = Config.specialMatchConfig.nortensBonusMatch;
        int imperiumPercentage = Config.specialMatchConfig.imperiumBonusMatch;

        foreach (Cell celda in celdasReglasEspeciales)
        {   
            // Integer range with +1, so the configured maximum itself can be drawn.
            celda.SetBonus(Random.Range(Config.specialMatchConfig.bonusMatchMinBonus, Config.specialMatchConfig.bonusMatchMaxBonus+1));
            celda.SetTribuBonificada(RandomTribe());
        }
    }

    /// <summary>
    /// Returns a random tribe among those whose config setting equals exactly 1, or 1 when all four
    /// settings are 0.
    /// </summary>
    private int RandomTribe()
    {
        int tribeindex = 1; //Cataysos by default
        
        int cataysPercentage = Config.specialMatchConfig.catayBonusMatch;
        int nubisPercentage = Config.specialMatchConfig.nubisBonusMatch;
        int imperiumPercentage = Config.specialMatchConfig.imperiumBonusMatch;
        int nortenPercentage = Config.specialMatchConfig.nortensBonusMatch;

        // With every setting 0, the default of 1 is returned without drawing.
        if (cataysPercentage == 0 && nubisPercentage == 0 && imperiumPercentage == 0 && nortenPercentage == 0)
            return tribeindex;

        bool tribeChosen = false;

        do
        {
            // Draws 1 to 4 and compares it with the Team values.
            tribeindex = Random.Range(1, 5);

            // A value other than exactly 1, such as 50, does not enable that tribe.
            if (tribeindex == (int)Team.Catay && cataysPercentage == 1)
                tribeChosen = true;

            else if (tribeindex == (int)Team.Imperium && imperiumPercentage == 1)
                tribeChosen = true;
            else if (tribeindex == (int)Team.Nubis && nubisPercentage == 1)
                tribeChosen = true;
            else if (tribeindex == (int)Team.Nortens && nortenPercentage == 1)
                tribeChosen = true;
        } while (tribeChosen == false);

        return tribeindex;
    }

    /// <summary>
    /// Gives the first cell a negative bonus, the second a positive one, and the rest any nonzero
    /// value within plus or minus bonusMatchMaxBonus.
    /// </summary>
    private void SetRandomBonusesToCells()
    {
        bool hasPlus = false;
        bool hasMinus = false;
        foreach (Cell celda in celdasReglasEspeciales)
        {
            do
            {
                // The do-while redraws until the bonus is nonzero.
                if (!hasMinus)
                {
                    celda.SetBonus(Random.Range(-Config.specialMatchConfig.bonusMatchMaxBonus, 0));
                    hasMinus = true;
                }
                else if (!hasPlus)
                {
                    celda.SetBonus(Random.Range(1, Config.specialMatchConfig.bonusMatchMaxBonus + 1));
                    hasPlus = true;
                }
                else
                {
                    celda.SetBonus(Random.Range(-Config.specialMatchConfig.bonusMatchMaxBonus, Config.specialMatchConfig.bonusMatchMaxBonus + 1));
                }
            } while (celda.GetBonus() == 0);
        }

    }

    /// <summary>
    /// Serializes blocked cells as "column,row;" entries, the order ApplyBlockedCellsFromRemote
    /// reads.
    /// </summary>
    public string GetBlockCellInfo()
    {
        string data =  string.Empty;
        foreach (Cell cell in celdasReglasEspeciales)
        {
            // A cell at row 2, column 1 becomes "1,2;".
            data += cell.column + "," + cell.row + ";";
        }
        return data;
    }

    /// <summary>
    /// Serializes bonus cells as "row,column,bonus,tribe;" entries for ApplyBonusCellsFromRemote.
    /// </summary>
    public string GetBonusCellInfo()
    {
        string data = string.Empty;
        foreach (Cell cell in celdasReglasEspeciales)
        {
            // Row 0, column 2, bonus 3, tribe 1 gives "0,2,3,1;"; a bonus or tribe of 0 would be
            // read back as a random choice.
            data += cell.row + "," + cell.column + "," + cell.GetBonus() + "," + cell.GetTribuBonificada() + ";";
        }
        return data;
    }

    /// <summary>
    /// Sets every board cell's bonus to 0 through the BoardManager singleton, leaving tribes and
    /// bonus frames as they are.
    /// </summary>
    public void DeleteAllBonus()
    {
        foreach (Cell cell in BoardManager.instance.cellList)
        {
            cell.SetBonus(0);
        }
    }
}
