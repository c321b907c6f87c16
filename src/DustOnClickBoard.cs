/*
 * Plays a dust particle effect where a touch hits the board, reusing a fixed pool of particle
 * systems.
 */
using UnityEngine;

public class DustOnClickBoard : MonoBehaviour {
	public GameObject[] particles;

	ParticleSystem[] sys;
	// Use this for initialization
	void Start () {
		// Caches one ParticleSystem per GameObject, by index, so sys and particles must stay
		// aligned.
		sys = new ParticleSystem[particles.Length];
		for(int i = 0; i < particles.Length; i++) 
			sys[i] = particles[i].GetComponent<ParticleSystem>();		
	}

	void OnMouseDown() {
        // Only reacts when there is at least one touch.
        if (Input.touchCount > 0)
        {
            Vector3 pos = Input.GetTouch(0).position;

            // The ray is cast from Input.mousePosition, and only a physics hit spawns dust.
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hitInfo;
            if (Physics.Raycast(ray, out hitInfo))
            {
                SpawnParticle(new Vector3(hitInfo.point.x, hitInfo.point.y, hitInfo.point.z));
            }
        }
    }

	/// <summary>
	/// Uses the first system that is not playing, moving and playing it with a footstep sound.
	/// </summary>
	void SpawnParticle(Vector3 pos) {
		for(int i = 0; i < sys.Length; i++){
			// Each idle system found is reused before any running one is interrupted.
			if(!sys[i].isPlaying){
				particles[i].SetActive(true);
				particles[i].transform.position = pos;
				sys[i].Play();
                GameManager.instance.sound.PlayFx("PasoArena");
				return;
			}
		}
		// When all are busy, the first system restarts at the new position without the sound; this
		// needs at least one particle.
		sys[0].Stop();
		particles[0].transform.position = pos;
		sys[0].Play();
	}
}
