using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Kept across scenes. Downloads remote images (gacha backgrounds) with WWW, keeps each sprite by
/// its address, and hands it to the callback once loaded; a failed download is logged and the
/// callback is not called. Card faces would come from an asset bundle: no bundle is downloaded, so
/// every face is defaultFace, a blank placeholder.
/// </summary>
public class RemoteImageRepository : MonoBehaviour
{
    public static RemoteImageRepository instance;

    public Sprite defaultFace;

    private Dictionary<string, Sprite> images = new Dictionary<string, Sprite>();

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public static void GetRemoteImageAsync(string url, Action<Sprite> callback)
    {
        Sprite sprite;
        if (instance.images.TryGetValue(url, out sprite))
        {
            if (callback != null)
            {
                callback(sprite);
            }
            return;
        }
        instance.StartCoroutine(instance.Download(url, callback));
    }

    private IEnumerator Download(string url, Action<Sprite> callback)
    {
        WWW www = new WWW(url);
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.LogWarning("Image not loaded from " + url + ": " + www.error);
            yield break;
        }
        Texture2D texture = www.texture;
        Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        images[url] = sprite;
        if (callback != null)
        {
            callback(sprite);
        }
    }

    /// <summary>
    /// Called by Config once BUNDLE_FACES_VERSION is known. No bundle is downloaded.
    /// </summary>
    public void DownloadBundle()
    {
        Debug.Log("Faces bundle " + Config.BUNDLE_FACES_VERSION + " not downloaded: faces are placeholders");
    }

    public static Sprite LoadFaceFromBundle(CardData cd)
    {
        return instance.defaultFace;
    }
}
