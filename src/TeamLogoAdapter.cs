using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the logo of a team (team ids count from 1).
/// </summary>
public class TeamLogoAdapter : MonoBehaviour
{
    public Image logo;

    public void Setup(int teamId)
    {
        logo.sprite = CardUIHelper.instance.teamIcons[teamId - 1];
    }
}
