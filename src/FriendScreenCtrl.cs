/*
 * Fills a friend screen's name texts and face images by copying them from the shared
 * HeaderInfoManager instance, then passes each side's division number to a per-side setup method.
 */
using UnityEngine;
using UnityEngine.UI;

public class FriendScreenCtrl : MonoBehaviour {

    public Text userName,      // ユーザーの名前
                friendName;    // フレンドの名前
    public Image userFace,                  // ユーザーの顔
                friendFace,                 // フレンドの顔
                userNormalDivisionImage,    // ユーザーのカジュアルマッチのIconImage
                rivalNormalDivisionImage;   // ライバルのカジュアルマッチのIconImage
    HeaderInfoManager HIM;                  // HeaderInfoManager(for script acess)

    /// <summary>
    /// HeaderInfoManager.instance must already be set before Init runs, since every assignment
    /// below reads from it.
    /// </summary>
    public void Init(int userDiv,int friendDiv)
    {
        HIM = HeaderInfoManager.instance;
        // Values are copied once here, so later header changes show only after Init runs again.
        userName.text       = HIM.userName.text;
        // The friend side takes the header's remote name and rival image.
        friendName.text     = HIM.remoteName.text;
        userFace.sprite     = HIM.userImage.sprite;
        friendFace.sprite   = HIM.rivalImage.sprite;

        UserSetupDivision(userDiv);
        RivalSetupDivision(friendDiv);
    }

    void UserSetupDivision(int division)
    {
        DivisionManager DM = DivisionManager.instance;
    }

    void RivalSetupDivision(int division)
    {
        DivisionManager DM = DivisionManager.instance;
    }
}
