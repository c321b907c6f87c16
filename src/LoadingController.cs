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
        SceneManager.LoadScene(User.instance.tutorialFinished ? "Home" : "Tutorial");
    }
}
