/// <summary>
/// One build in TrackedBundleVersion's history: its version label and its position in the list.
/// </summary>
public class TrackedBundleVersionInfo
{
    public readonly string version;
    public readonly int index;

    public TrackedBundleVersionInfo(string version, int index)
    {
        this.version = version;
        this.index = index;
    }
}
