// Stand-in for VoxelBusters NativePlugins' Sharing, FBShareComposer and eShareResult: a composer shown is closed at once; a share answers CLOSED.
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
    public delegate void SharingCompletion(eShareResult _result);

    public enum eShareResult
    {
        CLOSED,
        COMPLETED
    }

    public class FBShareComposer
    {
        public string Text { get; set; }

        public void AttachScreenShot()
        {
        }
    }

    public class Sharing
    {
        public void ShowView(FBShareComposer _composer, SharingCompletion _onCompletion)
        {
            Debug.Log("Sharing: Facebook composer shown, closed");
            if (_onCompletion != null)
            {
                _onCompletion(eShareResult.CLOSED);
            }
        }
    }
}
