using UnityEngine;

/// <summary>
/// A button of the match's emoji menu; EmojiMenuController.SendEmoji reads which emoji it sends.
/// </summary>
public class EmojiButton : MonoBehaviour
{
    public EmojiMenuController.Emojis emoji;
}
