using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The Loading scene's start: logs in, then opens the tutorial on a first start, else Home.
/// </summary>
public class LoadingController : MonoBehaviour
{
    void Start()
    {
        Services.instance.Login(OnLoggedIn);
    }

    void OnLoggedIn()
    {
        string scene = User.instance.tutorialFinished ? "Home" : "Tutorial";
        Debug.Log("Logged in as " + User.instance.name + ": config and " + CardRepository.Instance.cards.Count
            + " catalogue cards loaded; opening " + scene);
        SceneManager.LoadScene(scene);
    }
}
