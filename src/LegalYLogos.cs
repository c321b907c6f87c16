/*
 * Keeps a static instance and sets done on Start and when OnLogosEnd is called.
 */
using UnityEngine;


public class LegalYLogos : MonoBehaviour {
    public GameObject spinner;
    public static LegalYLogos instance;
    
    public bool done = false;
    void Start() {
        instance=this;
        this.done=true;
    }

    public void OnLogosEnd(){
        this.done=true;
    }
}
