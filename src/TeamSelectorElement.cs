/*
 * One selectable team entry. InitElement colours its two backgrounds with TeamsUtil's main and
 * secondary team colours and stores the adapter. OnClick reports teamID to that adapter, so
 * InitElement must run before any click.
 */
using UnityEngine;
using UnityEngine.UI;

public class TeamSelectorElement : MonoBehaviour
{
    public Image imgTopBackground;
    public Image imgBotBackground;
    public Text txName;
    public Text txSurname;

    public int teamID;

    TeamSelectorAdapter parent;

    public void InitElement(TeamSelectorAdapter _parent)
    {
        imgTopBackground.color = TeamsUtil.GetColorPrincipalTeam(false);
        imgBotBackground.color = TeamsUtil.GetColorSecundarioTeam(false);
        parent = _parent;
    }

    public void OnClick()
    {
        parent.OnSelectElemento(teamID);
    }
}
