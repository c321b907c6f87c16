using UnityEngine;

/// <summary>
/// Team picker: hands itself to each team entry and opens the confirmation of the team tapped.
/// </summary>
public class TeamSelectorAdapter : MonoBehaviour
{
    public TeamSelectorElement[] elementos;
    public TeamSelectorConfirmacion confirmacion;

    void Start()
    {
        foreach (TeamSelectorElement elemento in elementos)
        {
            elemento.InitElement(this);
        }
    }

    public void OnSelectElemento(int teamID)
    {
        confirmacion.gameObject.SetActive(true);
        confirmacion.Setup(teamID);
    }
}
