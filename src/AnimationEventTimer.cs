using UnityEngine;

/// <summary>
/// Stands in for an animation clip that ends in an event: each time the object is enabled, the
/// event's message is sent to it once the clip's length has passed.
/// </summary>
public class AnimationEventTimer : MonoBehaviour
{
    public string message;
    public float length = 1.5f;

    void OnEnable()
    {
        Invoke("Fire", length);
    }

    void Fire()
    {
        gameObject.SendMessage(message, null, SendMessageOptions.RequireReceiver);
    }
}
