/*
 * Fills and maintains the friends list screen. Start subscribes MostrarAmigos to the Facebook
 * friends load and requests the list. MostrarAmigos builds one Amigo row per friend, then sorts,
 * counts and repositions the rows, and starts a loop that refreshes status through Photon every
 * five seconds. Each refresh goes through ActualizaState, which reapplies status, division, sort
 * order and the online count. DesactivarReto locks scrolling and the other rows' challenge buttons
 * while one challenge is open. Escape either rejects a pending incoming challenge or returns to
 * the Home scene.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class FriendManager : MonoBehaviour
{
    public static FriendManager instance;
    public Amigo prefabAmigos;
    public GameObject contentPanel;
    public Text numeroAmigos;
    public List<Amigo> objetosAmigos;//lista de Script Amigos
    public GameObject panelAmigos;
    public ScrollRect scrollView;
    public Image friendsImage;
    private PhotonManager photonManager;
    private AsyncOperation async;
    /// <summary>
    /// Guards against starting a second refresh loop. It is reset when the loop ends.
    /// </summary>
    private bool refreshFriendsStarted = false;
    public GameObject padreBarra;
    public GameObject barraCoinsPrefab;

    void Awake()
    {
        instance = this;
        objetosAmigos = new List<Amigo>();
      

    }
    void OnEnable()
    {
        AnalyticsFTB.Log_Friends();
    }
    void Start()
    {
       
        photonManager = PhotonManager.instance;

        FacebookFacade facebook = FacebookFacade.instance;
        facebook.AddObserver(FacebookFacade.Events.LoadFriends, MostrarAmigos);
        FacebookFacade.GetFriends();
    }

    void StartRefreshFriendStatus() {
        // No loop starts while the user is logged out or a loop is already running.
        if (refreshFriendsStarted || !FacebookFacade.IsLoggedIn()) return;
        refreshFriendsStarted = true;

        StartCoroutine(RefreshFriendStatus());
    }

    IEnumerator RefreshFriendStatus() {
        // The wait comes first, so the first refresh happens five seconds after the loop starts.
        // The loop stops once the user logs out.
        while (FacebookFacade.IsLoggedIn()) {
            yield return new WaitForSeconds(5);
            // ActualizaState runs when Photon reports the friend data requested on the next line.
            photonManager.AddObserver(PhotonManager.Events.LoadFriends, ActualizaState);
            photonManager.FindFriendsData(FacebookFacade.GetFriendsID());
        }
        refreshFriendsStarted = false;
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (UIOverlayHasSidoRetado.instance != null) {
             UIOverlayHasSidoRetado.instance.RechazarReto();
            }else
            {
                // Pauses the Photon message queue before the Home scene loads.
                PhotonNetwork.isMessageQueueRunning = false;
                SceneLoadingManager.instance.LoadHomeAsync();
            }
        }
    }

    public void MostrarAmigos()//Agrega amigos nuevos y actualiza estado
    {
        Debug.Log("MostrarAmigos!!--!: " + FacebookFacade.GetFriendsList().Count);
        foreach (FacebookFriendData friend in FacebookFacade.GetFriendsList())
        {
            // Rows are appended to objetosAmigos without clearing, so each LoadFriends event adds
            // a row per friend.
            Amigo amigo = Instantiate(prefabAmigos, contentPanel.transform);        
            amigo.transform.SetParent(contentPanel.transform);
            amigo.Setup(friend);
            ActualizaObjetosDelEstado(amigo,friend.status);
            objetosAmigos.Add(amigo);
        }
        OrdenPorConectadoYRango();
        UpdateLabelCuentaAmigos();
        // Runs after sorting and counting so that objetosAmigos.Count matches the rows just added.
        recolocarPanel();
        StartRefreshFriendStatus();
    }
    public void ActualizaState()//Actualiza el estado de los arrays Amigo
    {

        foreach (Amigo amigo in objetosAmigos)
        {
            // Each row's data is looked up again by id, so status and division come from the
            // latest Facebook facade data.
            FacebookFriendData friend = FacebookFacade.GetFriendData(amigo.GetID());
            ActualizaObjetosDelEstado(amigo, friend.status);
            amigo.SetupDivision(friend.division);
        }
        OrdenPorConectadoYRango();
        UpdateLabelCuentaAmigos();
       
    }
    /// <summary>
    /// Sorts again and shows the count of online friends.
    /// </summary>
    public void UpdateLabelCuentaAmigos() {
        int cuantosOnline = 0;
        // Sorting here as well means callers get ordered rows even without calling
        // OrdenPorConectadoYRango first.
        OrdenPorConectadoYRango();
        foreach (Amigo amigo in objetosAmigos)
        {
            if (amigo.IsOnline()) {
                cuantosOnline++;
            }
        }
        numeroAmigos.text = cuantosOnline.ToString();
    }

    public void ActualizaObjetosDelEstado(Amigo amigo, int estado)//1=online, 2=en partido, 0=offline
    {
        // Going offline cancels any challenge this row had sent, before the status is stored.
        if (estado == 0) {
            if (amigo.retado) 
            amigo.CancelarReto();
        }

        amigo.SetStatus(estado);
    
        if (estado == 0)
        {
            
            amigo.Amigo_Offline.gameObject.SetActive(true);
            amigo.retar.gameObject.SetActive(false);
            // Offline rows are drawn in gray, hide their status label, and can't be challenged.
            amigo.Status.color = new Color(109f / 255f, 126f / 255f,143f / 255f, 255f / 255f);
            amigo.Status.gameObject.SetActive(false);
            amigo.nombre.color =new Color(109f / 255f,  126f / 255f, 143f / 255f, 255f / 255f);
            
            
        }else if (estado == 1)
        {
            amigo.Amigo_Offline.gameObject.SetActive(false);
            // While a challenge is open (scrolling is off, see DesactivarReto) no row can challenge.
            amigo.retar.gameObject.SetActive(scrollView.vertical);
            amigo.Status.color = new Color(235f / 255f, 235f / 255f, 235f / 255f, 255f / 255f);
            amigo.Status.text = I18NDictionary.Get("friends","friend_online","Online");
            amigo.nombre.color = new Color(93f / 255f, 201f / 255f, 1f, 255f / 255f);
            
            
            
        }
        else if (estado == 2)
        {
            amigo.Amigo_Offline.gameObject.SetActive(false);
            amigo.retar.gameObject.SetActive(false);
            amigo.Status.color = new Color(235f / 255f, 235f / 255f, 235f / 255f, 255f / 255f);
            amigo.Status.text = I18NDictionary.Get("friends", "en_partida", "Jugando");
            amigo.nombre.color = new Color(93f / 255f, 201f / 255f, 1f, 255f / 255f);

        }
    }

    //*****************Cargar Home********************
    public void VuelveAHome()
    {
        // async is only assigned in CargaEscenas, so that coroutine must have started first.
        // Setting this flag lets the preloaded Home scene activate.
        async.allowSceneActivation = true;

    }
    IEnumerator CargaEscenas()
    {
        async = SceneManager.LoadSceneAsync("Home");
        // Home loads in the background but waits for VuelveAHome before it activates.
        async.allowSceneActivation = false;
        yield return async;
    }

    public void recolocarPanel() {
        int rowShift = 0;
        if (objetosAmigos.Count <= 16)
        {
            rowShift = 16;
        }
        else {
            rowShift = 1000000;
        }
        // With 16 or fewer rows, the panel moves down 16 units per row. For example, 10 friends
        // move it down 160.
        float positionY = panelAmigos.transform.position.y - objetosAmigos.Count * rowShift;
        panelAmigos.transform.position = new Vector3(panelAmigos.transform.position.x, positionY, panelAmigos.transform.position.z);
        
    }

    public void InviteFriends() {
        FacebookFacade.InviteFriends();
        // If no friends are loaded yet, the list is requested again after the invite.
        if (objetosAmigos.Count == 0) { 
            FacebookFacade.GetFriends();
        }
    }

    /// <summary>
    /// While a challenge to ID is open (apagaEnciende true), scrolling and every other row's
    /// challenge button are turned off; false turns them back on. ActualizaState then reapplies the
    /// per-status visibility, which keeps the buttons off while scrolling is.
    /// </summary>
    public void DesactivarReto(string ID,bool apagaEnciende)
    {
        // Scrolling is disabled exactly while a challenge is open. ActualizaObjetosDelEstado reads
        // this flag for online rows.
        scrollView.vertical = !apagaEnciende;
        foreach (Amigo amigo in objetosAmigos)
        {
            if (amigo.GetID() == ID)
            {
                // The challenged friend's own row is left unchanged.
                continue;
            }
            if (amigo.retar == null)
            {
                Debug.Log("***************RETAR NULL*********************");
            }
            else
            {
                amigo.retar.gameObject.SetActive(!apagaEnciende);
            }
        }
        ActualizaState();

    }
    int AmigosCompare(Amigo x, Amigo y)
    {
        if (x.IsOnline() != y.IsOnline())
        {
            // Booleans compare false before true, so comparing y to x puts online friends first.
            return y.IsOnline().CompareTo(x.IsOnline());
        }
        else
        {
            // Within the same online state, friends are ordered by ascending division.
            return x.GetDivision().CompareTo(y.GetDivision());
        }
    }
        void OrdenPorConectadoYRango()
        {
            objetosAmigos.Sort((Amigo x, Amigo y) =>
        {
            return AmigosCompare(x, y);
        });
            for (int i = 0; i < objetosAmigos.Count; ++i)
            {
                // Sibling order makes the UI rows follow the sorted list.
                objetosAmigos[i].transform.SetSiblingIndex(i);
            }
        }
}
