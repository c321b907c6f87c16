/*
 * On start, shows a random tip with a probability set by Config.percTipsApear, or hides the tip
 * object.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ConsejoScript : MonoBehaviour
{
    public TMP_Text consejoText;
    public GameObject consejoObj;

    void Start()
    {
        //Activo (de forma random) un Texto tipo "tip"
        int random_apareceConsejo = Random.Range(0, 100);

        // The roll is an integer 0 to 99, so a setting of 30 shows a tip 30% of the time.
        if (random_apareceConsejo < Config.percTipsApear)
        {
            consejoObj.SetActive(true);
            // Integer range 1 to 30 inclusive, looked up as "consejo_N" in the consejos table.
            int random_consejo = Random.Range(1, 31);
            string consejo = I18NDictionary.Get("consejos", "consejo_" + random_consejo);
            consejoText.text = consejo;
        }
        else
        {
            consejoObj.SetActive(false);
        }
    }
}
