using UnityEngine;

//Script to disable / destroy right away the object it is attached to.
public class DisableSelf : MonoBehaviour {
    /// <summary>
    /// Public, so it can be called from animation events or button events.
    /// </summary>
    public void DisableMe()
    {
        gameObject.SetActive(false);
    }
    public void DestroyMe()
    {
        Destroy(gameObject);
    }
}
