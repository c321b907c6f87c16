/*
 * On Start, renames every non-.meta file in a fixed character folder to a code. The code is the
 * team number, the current rarity, "0", the counter within that rarity, "_" and the last character
 * of the old name. Files are processed in Directory.GetFiles order, and each file whose name ends
 * in 4 closes one character, advancing the counter and, when full, the rarity.
 */
using System.IO;
using UnityEngine;

public class RenamePlayersFiles : MonoBehaviour
{
    int contador;
    /// <summary>
    /// Characters per rarity: rarities 1 to 4 use entries 0 to 3, and rarity 6 uses entry 4, since
    /// rarity 5 is skipped.
    /// </summary>
    int[] cantidadXrareza = { 6, 4, 3, 2, 1 };
    int contadorRareza = 1;
    int rarezaActual = 1;

    void Start()
    {
        string path = string.Empty;
        path = @"C:\Users\DevUser\Documents\tribes-battlefield\Assets\Resources\Personajes\";
        string[] files = Directory.GetFiles(path);
        foreach (string file in files)
        {
            string ext = Path.GetExtension(file);
            if (ext == ".meta")
                continue;
            string fileName = Path.GetFileNameWithoutExtension(file);
            // int.Parse on this character below means every file name must end in a digit.
            string lastChar = fileName[fileName.Length - 1].ToString();

            // For example, a name containing "Imperium" and ending in 3, at rarity 1 and counter
            // 2, becomes "2102_3" plus the extension.
            fileName = path + @"\" + GetTeam(fileName) + rarezaActual + "0" + contadorRareza + "_" + lastChar + ext;

            File.Move(file, fileName);

            if (int.Parse(lastChar) == 4)
            {
                contadorRareza++;
                // Rarity 4 with its 2 characters done moves to 5, which becomes 6; after rarity
                // 6's single character the cycle wraps back to rarity 1.
                if (contadorRareza > cantidadXrareza[rarezaActual < 5 ? rarezaActual - 1 : rarezaActual - 2])
                {
                    if (rarezaActual == 6)
                    {
                        rarezaActual = 1;
                        contadorRareza = 1;
                    }
                    else
                    {
                        contadorRareza = 1;
                        rarezaActual++;
                        if (rarezaActual == 5)
                        {
                            rarezaActual = 6;
                        }
                    }
                }
            }
        }
    }

    int GetTeam(string str)
    {
        if (str.Contains("Catay"))
        {
            return 1;
        }

        if (str.Contains("Imperium"))
        {
            return 2;
        }

        if (str.Contains("Norten"))
        {
            return 3;
        }

        if (str.Contains("Nubi"))
        {
            return 4;
        }

        // With no team matched, the new name starts with "-1".
        return -1;
    }
}
