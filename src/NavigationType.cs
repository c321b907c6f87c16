/// <summary>
/// Navigation kinds where none is 0 and the default, then link 1 and section 2.
/// </summary>
public enum NavigationType
{
    none = 0,
    link,
    section
}
