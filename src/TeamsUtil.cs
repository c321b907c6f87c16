using UnityEngine;

/// <summary>
/// Colours of the tribes (Team 1 Catay to 4 Nubis). In menus the main and second colours follow
/// the player's tribe (User.GetFranchiseID); in a match (enPartida) the home side has one fixed
/// colour and the visitor another.
/// </summary>
public static class TeamsUtil
{
    static readonly Color[] principal =
    {
        new Color(0.80f, 0.20f, 0.20f),
        new Color(0.85f, 0.65f, 0.15f),
        new Color(0.20f, 0.45f, 0.85f),
        new Color(0.25f, 0.65f, 0.35f)
    };

    static readonly Color[] secundario =
    {
        new Color(0.45f, 0.10f, 0.10f),
        new Color(0.50f, 0.35f, 0.05f),
        new Color(0.10f, 0.20f, 0.45f),
        new Color(0.10f, 0.35f, 0.15f)
    };

    static readonly Color colorLocal = new Color(0.20f, 0.55f, 0.95f);
    static readonly Color colorLocalSecundario = new Color(0.10f, 0.25f, 0.45f);
    static readonly Color colorVisitante = new Color(0.90f, 0.25f, 0.20f);

    static int Index(int teamId)
    {
        return teamId >= 1 && teamId <= principal.Length ? teamId - 1 : 0;
    }

    public static Color GetColorPrincipalTeam(bool enPartida = false)
    {
        return enPartida ? colorLocal : principal[Index(User.instance.GetFranchiseID())];
    }

    public static Color GetColorSecundarioTeam(bool enPartida = false)
    {
        return enPartida ? colorLocalSecundario : secundario[Index(User.instance.GetFranchiseID())];
    }

    public static Color GetColorPrincipalVisitante()
    {
        return colorVisitante;
    }

    /// <summary>
    /// Text colour readable on the team's main colour: black on the light gold of team 2, else white.
    /// </summary>
    public static Color getColorContrastePrincipalTeam(int teamId)
    {
        return Index(teamId) == 1 ? Color.black : Color.white;
    }

    /// <summary>
    /// "#RRGGBB", "RRGGBB" or with alpha; an unreadable value gives white.
    /// </summary>
    public static Color GetColor(string hex)
    {
        Color color;
        if (!ColorUtility.TryParseHtmlString(hex.StartsWith("#") ? hex : "#" + hex, out color))
        {
            color = Color.white;
        }
        return color;
    }
}
