/*
 * Drives the animated end-of-season reward sequence and applies its results to the player. The
 * expected order is Init, SetDiv and SetRecompensas, then ChargeReward, the Abrir_Recompensa_N
 * calls and one Fin_animacion_explosion per opened item. Once every item is out, Continuar either
 * plays the star reward or moves on to the level-up section. ComenzarTemporada then credits coins
 * and the card, updates division and stars, reports analytics and destroys the screen. The prefab
 * list, the open count and the spawned Animators are shared across these calls, so each step
 * depends on the ones before it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SeasonRewardCtrl : MonoBehaviour
{
    public static SeasonRewardCtrl instance;

    public GameObject _inicio,  _recompensa;
    public LevelUpReward _levelUp;

    public GameObject _shadow; 
    public GameObject _boton_Continuar;
    public GameObject _bg_de_recompensas;
    public ParticleSystem particlesSystem;

    public Image topDivisionImage;
    public Image normalDivisionImage;
    public Text divisionText;

    public Animator _recompensa_1, _recompensa_2, _recompensa_3;

    public GameObject recompensaCoinPrefab;
    public GameObject recompensaStarPrefab;
    public GameObject recompensaPlayerPrefab;

    public int cantidadEstrellas
    {
        get { return _Cantidad_de_Estrellas; }
    }

    public int cantidadCoins
    {
        get { return _Cantidad_de_Coins; }
    }

    public int IdCard
    {
        get { return _Id_de_la_Carta; }
    }

    /// <summary>
    /// Holds the prefabs to reveal, in the fixed order star, coin, card, for whichever amounts are
    /// positive; slot N shows entry N-1. Example: 0 stars, 200 coins and card 15 give [coin, card],
    /// so only slots 1 and 2 are used.
    /// </summary>
    List<GameObject> recompensas;

    int _Cantidad_de_Estrellas;
    int _Cantidad_de_Coins;
    int _Id_de_la_Carta;

    /// <summary>
    /// These are the Animators of the spawned rewards. _reward1 holds the star item whenever stars
    /// were granted, because the star prefab is always first in the list.
    /// </summary>
    Animator _reward1;
    Animator _reward2;
    Animator _reward3;


    DivisionManager divisionManager;


    void Awake()
    {
        instance = this;
    }

    public void Init()
    {
        // Init must run before SetRecompensas, which adds to the list created here. It also resets
        // the count of opened items.
        elementsOpen = 0;
        recompensas = new List<GameObject>();
        divisionManager = DivisionManager.instance;
        particlesSystem.startColor = divisionManager.GetColor(User.instance.maxLeague);
        ColocarLogoDivision();
    }

    int elementsOpen;
    /// <summary>
    /// Target division and stars come from SetDiv and are applied in ComenzarTemporada only when
    /// stars were granted.
    /// </summary>
    int divFinal;
    int estrellasFinal;

    public void SetDiv(int Div, int Star)
    {
        divFinal = Div;
        estrellasFinal = Star;
    }

    public void ChargeReward()
    {
        _inicio.SetActive(false);
        _shadow.SetActive(false);
        _recompensa.SetActive(true);
        _bg_de_recompensas.SetActive(true);
        // Each slot's Animator gets its zero-based index as the Id parameter.
        _recompensa_1.SetInteger("Id", 0);
        _recompensa_2.SetInteger("Id", 1);
        _recompensa_3.SetInteger("Id", 2);
    }

    public void Continuar() 
    {
        // With stars, only the first spawned item stays and plays while the other two are hidden.
        // Without stars, the level-up section starts straight away.
        if (_Cantidad_de_Estrellas  > 0)
        {
            _boton_Continuar.SetActive(false);
            _reward1.enabled = true;
            _reward1.Play("estaranimation");
            if (_reward2)
                _reward2.gameObject.SetActive(false);
            if (_reward3)
                _reward3.gameObject.SetActive(false);
        }
        else 
        {      
            iniciar_suma_niveles();
            _levelUp.HideStarsAndStartFinishSection();
        }
    }


    public void iniciar_suma_niveles()
    {
        _recompensa.SetActive(false);
        _levelUp.gameObject.SetActive(true);
    }

    public void SetRecompensas(int N_Stars, int N_Coins = 0, int id_card = 0)
    {
        _Cantidad_de_Estrellas = N_Stars;
        _Cantidad_de_Coins = N_Coins;
        _Id_de_la_Carta = id_card;

        if (N_Stars > 0)
            recompensas.Add(recompensaStarPrefab);
        if (N_Coins > 0)
            recompensas.Add(recompensaCoinPrefab);
        if (id_card > 0)
            recompensas.Add(recompensaPlayerPrefab);

        Dibujar_botones();
    }

    public void Abrir_Recompensa_1()
    {
        _recompensa_1.Play("Explosión_pelota");
    }

    public void Abrir_Recompensa_2()
    {
        if (_recompensa_2)
            _recompensa_2.Play("Explosión_pelota");
    }

    public void Abrir_Recompensa_3()
    {
        if (_recompensa_3)
            _recompensa_3.Play("Explosión_pelota");
    }

    public void Fin_animacion_explosion(int i)
    {
        // Every call counts, even a repeat for the same slot, and the continue button appears once
        // the count reaches the number of prefabs.
        elementsOpen++;

        if (i == 1)
        {
            GameObject obj = Instantiate(recompensas[0], _recompensa_1.transform.position, _recompensa_1.transform.rotation);
            obj.transform.SetParent(_recompensa.transform);
            // SetParent keeps the world transform, which changes the local scale under a scaled
            // parent, so the scale is reset to 1 afterwards.
            obj.transform.localScale = new Vector3(1, 1, 1);

            _reward1 = obj.GetComponent<Animator>();
        }
        if (i == 2)
        {
            GameObject obj = Instantiate(recompensas[1], _recompensa_2.transform.position, _recompensa_2.transform.rotation);
            obj.transform.SetParent(_recompensa.transform);
            obj.transform.localScale = new Vector3(1, 1, 1);

            _reward2 = obj.GetComponent<Animator>();
        }
        if (i == 3)
        {
            // The third item is created at the prefab's own position and moved onto its slot after
            // parenting, so it ends in the same place as the other two.
            GameObject obj = Instantiate(recompensas[2]);
            obj.transform.SetParent(_recompensa.transform);
            obj.transform.position = _recompensa_3.transform.position;
            obj.transform.localScale = new Vector3(1, 1, 1);

            _reward3 = obj.GetComponent<Animator>();

        }

        if (elementsOpen >= recompensas.Count)
        {
            Detectar_desbloqueos();
        }
    }


    public void ComenzarTemporada()
    {
        UserHeaderInfo userInfo = UserHeaderInfo.instance;
        if (_Cantidad_de_Coins > 0)
            User.instance.coins += _Cantidad_de_Coins;
        if(_Id_de_la_Carta>0)
            AddPlayerToCollection(_Id_de_la_Carta);
        DivisionManager dm = DivisionManager.instance;
        // Division and stars change only when stars were granted. In the max-division case, the
        // header star icons are cleared and the header is set again in place. Otherwise Photon's
        // message queue is paused and the home scene is loaded.
        if (_Cantidad_de_Estrellas>0)        
        {           
            if(dm.IsMaxDivision(User.instance.maxLeague))
            {
                User.instance.league = divFinal;
                User.instance.maxLeague = divFinal;
                User.instance.stars = estrellasFinal;
                DestroyChildren(userInfo.divStars);
                userInfo.SetHeaderInfo();
            }
            else
            {
                User.instance.league = divFinal;
                User.instance.stars = estrellasFinal;
                PhotonNetwork.isMessageQueueRunning = false;
                SceneLoadingManager.instance.LoadHomeAsync();
            }

        }

        //ANALITICAS FINAL TEMPORADA
        int totalRecompensas = 0;
        // Stars are not counted: 3 stars, 200 coins and no card give totalRecompensas 1.
        int recompensaCoins = 0;
        int recompensaCarta = 0;

        if (_Id_de_la_Carta > 0)
            recompensaCarta += 1;
        if (_Cantidad_de_Coins > 0)
            recompensaCoins += 1;

        totalRecompensas = recompensaCarta + recompensaCoins;
        // The two events differ only in the division value, maxLeague or legendRank, and in the
        // legend flag.
        if (!dm.IsMaxDivision(User.instance.maxLeague))
            AnalyticsFTB.Event_Get_Price_End_Season(
                novedades:          totalRecompensas,
                division:           User.instance.maxLeague, 
                legend:             false, 
                igbCobrado:         _Cantidad_de_Coins,
                igbFinal:           User.instance.coins, 
                numCartas:          User.instance.collection.Count, 
                cardCobrada:        recompensaCarta,
                gemasFinales:       User.instance.gems, 
                gemasCobradas:      0, 
                runasCobradas:      0
            );
        else
            AnalyticsFTB.Event_Get_Price_End_Season(
                novedades:          totalRecompensas,
                division:           User.instance.legendRank, 
                legend:             true,
                igbCobrado:         _Cantidad_de_Coins,
                igbFinal:           User.instance.coins, 
                numCartas:          User.instance.collection.Count,
                cardCobrada:        recompensaCarta,
                gemasFinales:       User.instance.gems, 
                gemasCobradas:      0,
                runasCobradas:      0
            );

        Destroy(this.gameObject);
    }


    void Dibujar_botones()
    {
        if (HasRewardNumber(0))
            _recompensa_1.gameObject.SetActive(true);
        if (HasRewardNumber(1))
            _recompensa_2.gameObject.SetActive(true);
        if (HasRewardNumber(2))
            _recompensa_3.gameObject.SetActive(true);
    }

    bool HasRewardNumber(int position)
    {
        // A position past the end of the list leaves that slot's button inactive, so 2 prefabs
        // light slots 1 and 2 only.
        if (recompensas.Count <= position)
            return false;
        if (recompensas[position] == null)
            return false;
        return true;
    }

    void Detectar_desbloqueos()
    {
        _bg_de_recompensas.SetActive(false);
        _boton_Continuar.SetActive(true);
    }

    /// <summary>
    /// The max division shows the top image with legendRank. Any other division shows the normal
    /// image tinted with the division colour and maxLeague in white.
    /// </summary>
    void ColocarLogoDivision()
    {
        if (divisionManager.IsMaxDivision(User.instance.maxLeague))
        {
            topDivisionImage.gameObject.SetActive(true);
            normalDivisionImage.gameObject.SetActive(false);
            divisionText.text = User.instance.legendRank.ToString();
        }
        else
        {
            topDivisionImage.gameObject.SetActive(false);
            normalDivisionImage.gameObject.SetActive(true);
            Color c = divisionManager.GetColor(User.instance.maxLeague);
            normalDivisionImage.color = c;
            divisionText.text = User.instance.maxLeague.ToString();
            divisionText.color = Color.white;
        }
    }

    void DestroyChildren(GameObject go)
    {
        List<GameObject> children = new List<GameObject>();
        // Removes every child of the given object; it is used on the header star holder before
        // SetHeaderInfo runs.
        foreach (Transform tran in go.transform)
            children.Add(tran.gameObject);
        children.ForEach(child => Destroy(child));
    }

    void AddPlayerToCollection(int id)
    {
        User.instance.AddPlayer(id, false);

    }
}
