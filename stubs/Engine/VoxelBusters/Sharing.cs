// Stand-in for VoxelBusters NativePlugins' FBShareComposer and eShareResult: a composer that is never shown; a share answers CLOSED.
namespace VoxelBusters.NativePlugins
{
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
}
