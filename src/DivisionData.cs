/*
 * Maps a league number to its star count through a single static switch that keeps no state.
 */
using UnityEngine;

/// <summary>
/// Clase que contiene datos útiles para las partidas dependiendo de las ligas/divisiones
/// </summary>
public class DivisionData
{
    /// <summary>
    /// Lower league numbers get more stars: 15 to 20 give 2, 9 to 14 give 3, 5 to 8 give 4 and 1 to
    /// 4 give 5, so league 12, for example, returns 3.
    /// </summary>
    public static int GetNumStarsInLeague(int league){

        switch(league)
        {
            case 20:
                return  2;
            case 19:
                return  2;
            case 18:
                return  2;
            case 17:
                return  2;
            case 16:
                return  2;
            case 15:
                return  2;

            case 14:
                return  3;
            case 13:
                return  3;
            case 12:
                return  3;
            case 11:
                return  3;
            case 10:
                return  3;
            case 9:
                return  3;

            case 8:
                return  4;
            case 7:
                return  4;
            case 6:
                return  4;
            case 5:
                return  4;

            case 4:
                return  5;
            case 3:
                return  5;
            case 2:
                return  5;
            case 1:
                return  5;
            // Any number outside 1 to 20, including 0 or a negative value, also returns 5.
            default:
                return  5;
        }
    }
}
