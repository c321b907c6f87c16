using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads the scenes through the engine's SceneManager; kept across scenes from Loading on.
/// </summary>
public class SceneLoadingManager : MonoBehaviour
{
    public static SceneLoadingManager instance;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public static bool IsSceneActive(string sceneName)
    {
        return SceneManager.GetActiveScene().name == sceneName;
    }

    public void LoadHomeAsync()
    {
        SceneManager.LoadSceneAsync("Home");
    }

    public void LoadGameSceneAsync()
    {
        SceneManager.LoadSceneAsync("Game");
    }

    /// <summary>
    /// Called by the match scene once it starts; nothing is left to do here.
    /// </summary>
    public void StartGame()
    {
    }

    /// <summary>
    /// Called by Home once it starts; nothing is left to do here.
    /// </summary>
    public void HomeLoaded()
    {
    }
}
