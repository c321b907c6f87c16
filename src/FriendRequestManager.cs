using UnityEngine;

/// <summary>
/// A match between two friends: the challenger opens the private room "me-friend", the server
/// pushes the challenge (and its cancel) to the friend, who joins the room on accepting. Each side
/// loads the Game scene as a private match once both are in the room. The flags stay set until
/// FinishRequest, so the room is kept meanwhile.
/// </summary>
public class FriendRequestManager
{
    private static FriendRequestManager instance;

    private bool sendingRequest;
    private bool acceptingRequest;
    private Amigo requestedFriend;

    public static FriendRequestManager GetInstance()
    {
        if (instance == null)
        {
            instance = new FriendRequestManager();
        }
        return instance;
    }

    public bool IsSendingARequest()
    {
        return sendingRequest;
    }

    public bool IsAcceptingARequest()
    {
        return acceptingRequest;
    }

    public bool SendMatchRequest(string friendId, Amigo friend)
    {
        PhotonManager photonManager = PhotonManager.instance;
        // Set before the room is made, as the room callbacks check it.
        sendingRequest = true;
        requestedFriend = friend;
        photonManager.AddObserver(PhotonManager.Events.PlayerConnected, StartMatch);
        if (!photonManager.CreatePrivateMatch(friendId))
        {
            photonManager.CancelPrivateMatch();
            FinishRequest();
            return false;
        }
        Services.instance.SendMatchPush(friendId, 1);
        return true;
    }

    public void AcceptMatchRequest(string friendId)
    {
        PhotonManager photonManager = PhotonManager.instance;
        acceptingRequest = true;
        photonManager.AddObserver(PhotonManager.Events.JoinedRoom, StartMatch);
        if (!photonManager.JoinPrivateMatch(friendId))
        {
            CancelRequest();
        }
    }

    /// <summary>
    /// A request pushed by a friend opens the challenge overlay; one from a stranger is dropped.
    /// </summary>
    public void ReceiveMatchRequest(string fbId)
    {
        FacebookFriendData friend = FacebookFacade.GetFriendData(fbId);
        if (friend == null)
        {
            return;
        }
        UIOverlayManager.CrearOverlayReto(friend, fbId);
    }

    /// <summary>
    /// Drops the request of either side: the private room is left, a challenged friend is told and
    /// an open challenge overlay is closed.
    /// </summary>
    public void CancelRequest()
    {
        if (sendingRequest)
        {
            Services.instance.SendMatchPush(requestedFriend.GetID(), 2);
        }
        if (sendingRequest || acceptingRequest)
        {
            PhotonManager.instance.CancelPrivateMatch();
        }
        FinishRequest();
        if (UIOverlayHasSidoRetado.instance != null)
        {
            Object.Destroy(UIOverlayHasSidoRetado.instance.gameObject);
            UIOverlayHasSidoRetado.instance = null;
        }
    }

    /// <summary>
    /// The private room could not be made: the friend's row rolls back its challenge.
    /// </summary>
    public void CancelRequestingMatch()
    {
        if (requestedFriend != null)
        {
            requestedFriend.CancelarReto();
        }
        else
        {
            CancelRequest();
        }
    }

    /// <summary>
    /// The request is over: a room callback still awaited no longer starts the match.
    /// </summary>
    public void FinishRequest()
    {
        if (sendingRequest || acceptingRequest)
        {
            NetworkManager.instance.CancelObserver(PhotonManager.Events.PlayerConnected);
            NetworkManager.instance.CancelObserver(PhotonManager.Events.JoinedRoom);
        }
        sendingRequest = false;
        acceptingRequest = false;
        requestedFriend = null;
    }

    private void StartMatch()
    {
        PhotonNetwork.isMessageQueueRunning = false;
        SceneLoadingManager.instance.LoadGameSceneAsync();
    }
}
