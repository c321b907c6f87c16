/*
 * Controls scene lighting for highlighting tokens. Highlighting waits 1.9 s, dims the main
 * directional light by rotating it to an x angle of 90, and places the next spotlight from the
 * TokenSpotLight pool on the token. FueraLuces fades the spotlights out and rotates the main light
 * back to x 35. The static instance and the pool index indice are set and shared across calls, and
 * Start must run before the rotation targets are valid.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class LightManager : MonoBehaviour
{
	public static LightManager instance;

    public Light GeneralDirectionalLight;
    public Light[] TokenSpotLight;

	public const float alturaLuzToken = -594.69f;
	
    float intensityGeneral;
    float TutorialintensityGeneral;
	public float tutorialIntensity;
	
	bool isTutorial = false;
	
	bool luzBajada = false, luzSubida = false, corutinaOcupada = false;
	
	int indice = 0;
	Vector2 encendida, apagada;

    private void Start()
    {
        instance = this;
		// Both targets reuse the light's starting y angle; only the x angle changes
		// between 35 and 90.
		encendida = new Vector2(35, GeneralDirectionalLight.transform.rotation.eulerAngles.y);
		apagada = new Vector2(90, GeneralDirectionalLight.transform.rotation.eulerAngles.y);

        intensityGeneral = 1;
		TutorialintensityGeneral = 0.7f;
		if(SceneManager.GetActiveScene().name == "Tutorial")
		{
			isTutorial = true;
		}
    }

    public void ResetLight()
    {
		foreach (Light light in TokenSpotLight)
        {
            light.gameObject.transform.SetParent(null);
        }
    }
	
	public void BajarLuz()
	{
		// A repeated call does nothing while dimmed, so a running tween is not restarted.
		if(luzBajada) return;
		luzBajada = true;
		GeneralDirectionalLight.transform.DORotate(apagada, 0.5f);
		luzSubida = false;
	}
	public void SubirLuz()
	{
		luzSubida = true;
		// Stops any dimming tween in progress so the two rotations do not fight.
		GeneralDirectionalLight.transform.DOKill();
		GeneralDirectionalLight.transform.DORotate(encendida, 0.5f);
		luzBajada = false;
	}

	public void IluminarToken(GameObject Token)
    {
		StartCoroutine(IluminarTokenCoroutine(Token));
    }

	IEnumerator IluminarTokenCoroutine(GameObject Token)
    {
		corutinaOcupada = true;
		
		yield return new WaitForSeconds(1.9f);
		BajarLuz();
		
        // Spotlights are taken round-robin: with three lights, successive tokens get indices 0, 1,
        // 2, 0.
        TokenSpotLight[indice].transform.position = new Vector3(Token.transform.position.x, Token.transform.position.y, Token.transform.position.z);
        TokenSpotLight[indice].intensity = 0.7f;
        TokenSpotLight[indice].gameObject.SetActive(true);
		// When the token has no Light of its own, the spotlight is parented to it at local height
		// 1 so it follows the token.
		if(Token.GetComponent<Light>() == null)
		{
			TokenSpotLight[indice].gameObject.transform.SetParent(Token.transform);
            TokenSpotLight[indice].gameObject.transform.localPosition = new Vector3(0, 1.0f, 0);
		}
		
		indice++;
		if(indice > TokenSpotLight.Length - 1)
		{
			indice = 0;
		}
		
		corutinaOcupada = false;
    }

    public void DesIluminarToken()
    {

    }

    public void FueraLuces()
    {
		StartCoroutine(DesIluminarTokenCoroutine());
		SubirLuz();
    }

    /// <summary>
    /// Active spotlights fade to zero over 0.2 s. After 1 s, every light in the pool is disabled
    /// and detached from its token.
    /// </summary>
    IEnumerator DesIluminarTokenCoroutine()
    {
        foreach (Light light in TokenSpotLight)
        {
			if(light.gameObject.GetActive())
			{
				light.DOKill();
                light.DOIntensity(0, 0.2f);
			}
        }

        yield return new WaitForSeconds(1.0f);
        foreach (Light light in TokenSpotLight)
        {
			light.gameObject.SetActive(false);
			light.gameObject.transform.SetParent(null);
		}
    }
}
