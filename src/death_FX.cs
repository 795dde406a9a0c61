/*
 * Plays a death sound, spawns a copy of a particle system at this object's pose, and destroys the
 * object after a delay; Awake looks up any empty reference.
 */
using UnityEngine;

public class death_FX : MonoBehaviour {
	
	public AudioSource sound_FX;
	public ParticleSystem particle_FX;

	void Awake()
	{
		if(!sound_FX){
			sound_FX = GetComponent<AudioSource>();
		}
		if(!particle_FX){
			particle_FX = GetComponentInChildren<ParticleSystem>();
		}
	}

	public void PlayDeathAudio()
	{
		if(sound_FX){
			sound_FX.Play();
		}
	}

	public void PlayDeathParticleEffect()
	{				
		if(particle_FX){
			Instantiate(particle_FX , transform.position, transform.rotation);
		}
	}

	public void DestroySelf(float time)
	{
		// Detaching first lets the object outlive its parent until despawn runs.
		transform.parent = null;
		Invoke("despawn" , time);
	}

	void despawn() {
		Destroy(transform.gameObject);
	}
}
