using UnityEngine;


public class DoubleCoin : MonoBehaviour {

    #region VARIABLES

    // Instancia del singleton
    public static DoubleCoin instance;

    public GameObject btnDoubleCoin;
    
    private OptionsManager OM;
    #endregion

    void Awake()
    {
        // Asigna la instancia
        instance = this;
    }

    /// <summary>
    /// Función para recuperar el singleton de OptionsManager
    /// </summary>
    void Start(){

        OM = OptionsManager.instance;
    }


    /// <summary>
    /// Función llamada para comprobar si es posible activar 
    /// </summary>
    public void ComprovarDoubleCoin()
    {
        if(RandomDoubleCoin())
            btnDoubleCoin.SetActive(true);
    }

    public void AñadirProbabilidad2x(int prov)
    {
        // A missing key reads as 0, so the accumulated chance starts at zero until something adds
        // to it.
        int probability = PlayerPrefs.GetInt("x2CoinsPro");
        probability += prov;
        PlayerPrefs.SetInt("x2CoinsPro", probability);
    }

    /// <summary>
    /// Función llamada al pulsar el botón: reinicia la probabilidad acumulada
    /// </summary>
    public void Btn_2x()
    {
        bool wasMusicOn = false;
        // Music is switched off and back on around the reset only when it was on, so its final
        // state matches the starting one.
        if(OM.musicON){
            OM.SwitchMusic();
            wasMusicOn = true;
        }

        // Pressing the button resets the accumulated chance to zero, so it must build up again
        // over later matches.
        PlayerPrefs.SetInt("x2CoinsPro", 0);

        if(wasMusicOn)
            OM.SwitchMusic();
    }

    /// <summary>
    /// Función que decide al azar si el botón de ganar doble coin debe mostrarse
    /// </summary>
    /// <returns></returns>
    public bool RandomDoubleCoin()
    {
        bool tiene2x;
        // The integer overload excludes the upper bound, so the draw is 1 to 99; a stored value of
        // 99 or more always shows the bonus, and 0 never does.
        int randomNumber = Random.Range(1, 100);
        if (randomNumber <= PlayerPrefs.GetInt("x2CoinsPro"))
        {
            tiene2x = true;
            //LOG
            if (User.instance.league > 0)
                AnalyticsFTB.Show_double_finish_game(User.instance.league);
            else
                AnalyticsFTB.Show_double_finish_game(User.instance.legendRank);

        }
        else
            tiene2x = false;

        return tiene2x;
    }
        
}
