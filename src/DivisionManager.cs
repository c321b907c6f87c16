/*
 * Persistent singleton that maps a numeric division to a colour through an inspector-set list of
 * ranges. It also tells whether a division falls in the last range, and whether it is one of the
 * divisions flagged for a first-promotion popup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DivisionManager : MonoBehaviour {

    public static DivisionManager instance;

    [Serializable]
    public struct ColorDivisionRange
    {
        public int min;
        public int max;
        public Color color;
    }

    public List<ColorDivisionRange> rangeDivision;

    [Tooltip("Divisiones en las que al subir por primera vez mostraremos un popup tutorial")]
    public int[] divisionesConPopup;

    void Awake()
    {
        // DontDestroyOnLoad keeps this object alive across scene loads. The most recent Awake
        // overwrites the static instance, so callers must not use it before Awake has run.
        DontDestroyOnLoad(this);
        instance = this;

    }

    public Color GetColor(int userDivision)
    {
        foreach (DivisionManager.ColorDivisionRange divisionElement in rangeDivision)
        {
            // A range matches when max <= userDivision <= min, so min is the larger bound: with
            // min 5 and max 3, division 4 matches. The first matching entry in list order wins.
            if (divisionElement.max <= userDivision && divisionElement.min >= userDivision)
            {
                
                return divisionElement.color;
                
            }
        }

        // When no range matches, the result is the default all-zero (transparent black) colour.
        return new Color();
    }

    /// <summary>
    /// ONLY USED FOR DEVELOPING PURPOSES
    /// </summary>
    /// <param name="userDivision"></param>
    /// <returns></returns>
    public bool IsMaxDivision(int userDivision)
    {
        if (userDivision == 0)
        {
            return true;
        }
        
        return false;
    }
    
    public bool IsMaxRange(int userDivision)
    {
        // Only the last list entry is checked, and an empty list throws here.
        DivisionManager.ColorDivisionRange divisionFormat = rangeDivision[rangeDivision.Count - 1];
        if (divisionFormat.max <= userDivision && divisionFormat.min >= userDivision)
        {
            return true;
        }
        return false;
    }

    public bool IsDivisionConPopup(int userDivision)
    {
        return divisionesConPopup.Contains(userDivision);
    }
}
