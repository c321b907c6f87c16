/// <summary>
/// Hand orientations numbered 1 to 4, leaving zero outside every named member.
/// </summary>
public enum HandOrientation
{
    Left = 1, Right, Top, Bot
}
