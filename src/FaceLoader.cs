using UnityEngine;

/// <summary>
/// The face of a card, as a sprite for the UI or for the token's texture. Faces are not
/// downloaded, so both give RemoteImageRepository's placeholder face.
/// </summary>
public class FaceLoader
{
    public static FaceLoader instance = new FaceLoader();

    public Sprite GetPlayerface(CardData cd)
    {
        return RemoteImageRepository.LoadFaceFromBundle(cd);
    }

    public Sprite GetPlayerfaceTexture(CardData cd)
    {
        return RemoteImageRepository.LoadFaceFromBundle(cd);
    }
}
