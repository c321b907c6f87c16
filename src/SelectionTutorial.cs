/*
 * Steps a tutorial through five panels. Start shows the first panel, and each public phase method
 * then hides the panel before it, shows its own, records the phase number and sends an analytics
 * step. The steps must be called in order, because each method hides only the panel directly
 * before it: calling PhaseThree straight after Start leaves phaseOne visible. Finish closes the
 * last panel, resets the phase to 0 and can leave for the home scene.
 */
using UnityEngine;

public class SelectionTutorial : MonoBehaviour 
{

    public GameObject phaseOne;

    public GameObject phaseTwo;

    public GameObject phaseThree;

    public GameObject phaseFour;

    public GameObject phaseFive;

    public int phase;

	// Use this for initialization
	void Start () 
    {
        PhaseOne();
	}
	
    private void PhaseOne()
    {
        phaseOne.SetActive(true);
        phase = 1;

        AnalyticsFTB.Event_Finish_Tutorial_Step("Fase 8", 0,0);
    }

    public void PhaseTwo()
    {
        phaseOne.SetActive(false);
        phaseTwo.SetActive(true);
        phase = 2;

        AnalyticsFTB.Event_Finish_Tutorial_Step("Fase 9", 0,0);
    }

    public void PhaseThree()
    {
        phaseTwo.SetActive(false);
        phaseThree.SetActive(true);
        phase = 3;

        AnalyticsFTB.Event_Finish_Tutorial_Step("Fase 10", 0,0);
    }

    public void PhaseFour()
    {
        phaseThree.SetActive(false);
        phaseFour.SetActive(true);
        phase = 4;

        AnalyticsFTB.Event_Finish_Tutorial_Step("Fase 11", 0,0);
    }

    public void PhaseFive()
    {
        phaseFour.SetActive(false);
        phaseFive.SetActive(true);
        phase = 5;

        AnalyticsFTB.Event_Finish_Tutorial_Step("Fase 12", 0,0);
    }

    public void Finish(bool goHome)
    {
        phaseFive.SetActive(false);
        phase = 0;

        // Deletes the stored "SelectionTutorial" preference once the last step ends.
        PlayerPrefs.DeleteKey("SelectionTutorial");

        AnalyticsFTB.Event_Finish_Tutorial_Step("Fase 13 Final", 0,0);

        if(goHome)
        {
            // Stops Photon from dispatching incoming messages before the home scene is loaded
            // asynchronously.
            PhotonNetwork.isMessageQueueRunning = false;
            SceneLoadingManager.instance.LoadHomeAsync();
        }
    }
}
