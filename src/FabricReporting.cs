using UnityEngine;

/// <summary>
/// Non-fatal errors for the crash reports; they go to the log.
/// </summary>
public static class FabricReporting
{
    public static void ReportarError(string tag, string message)
    {
        Debug.LogWarning("Error report [" + tag + "]: " + message);
    }
}
