using UnityEngine;

/// <summary>
/// Sends a text missing from the server's tables (DEV environment only).
/// </summary>
public static class UtilsServices
{
    public static void SetNewText(string section, string key, string fallback)
    {
        WWWForm form = new WWWForm();
        form.AddField("section", section);
        form.AddField("key", key);
        form.AddField("text", fallback);
        Services.instance.GetService("Utils", "setNewText", form, null);
    }
}
