/*
 * Colors the team confirmation panel. Frame and name background get the principal team color, name
 * text gets a contrast color for teamId, background gets the secondary color, and the logo is set
 * up with teamId.
 */
using UnityEngine;
using UnityEngine.UI;


[RequireComponent(typeof(TeamLogoAdapter))]
public class TeamSelectorConfirmacion : MonoBehaviour {

    public Text teamName;
    public Image teamNameBackground;
    public Image extFrame;
    public Image background;
    public TeamLogoAdapter teamLogoAdapter;
    
    public void Setup(int teamId )
    {
        extFrame.color = TeamsUtil.GetColorPrincipalTeam();
        teamNameBackground.color = TeamsUtil.GetColorPrincipalTeam();
        teamName.color = TeamsUtil.getColorContrastePrincipalTeam(teamId);
        background.color = TeamsUtil.GetColorSecundarioTeam();
        teamLogoAdapter.Setup(teamId);
    }
}
