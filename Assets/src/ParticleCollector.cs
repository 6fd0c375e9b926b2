/*
 * Steers emitted particles toward a target point while isPlaying is set. Play tints the animator
 * colors by the headset progress bar type and starts emission, audio and the UpdateMove coroutine.
 * Stop clears isPlaying, which ends UpdateMove on its next frame, and halts emission and audio.
 */
using UnityEngine;
using System.Collections;

public class ParticleCollector : MonoBehaviour {
	public bool isPlaying  = false;	
	
	ParticleAnimator pa;
	
	const int MAX_PARTICLE_THRESHHOLD = 30;
	
	private Vector3 targetPosition = Vector3.zero;
	
	public Color attColor;
	public Color medColor;
	
	private const float maxAcceleration = 1f;
	private const float maxVelocity = 1f;
	private const float timeToTarget = 1f;
	
	void Start () {
		pa = GetComponent<ParticleAnimator> ();
	}
	
	public void Play (Vector3 tarPos)
	{
		this.isPlaying = true;
		this.targetPosition = tarPos;
		particleEmitter.emit = true;
		StartCoroutine ("UpdateMove");
		
		// Relies on Start having cached the ParticleAnimator in pa. Every color slot gets the same
		// color: attColor when the bar shows ATT and medColor otherwise.
		Color[] cr=pa.colorAnimation;
		
		for(int i=0;i<cr.Length;i++){
			cr[i]=(ThinkGearManager.instance.thinkGearUI.HeadsetProgressBar.CurrentShowType==ThinkGearUIProgressBar.ShowType.ATT)?attColor:medColor;
		}
		
		pa.colorAnimation=cr;
		
		
		
		if (audio != null)
			audio.Play();
	}
	
	public void Stop ()
	{
		isPlaying = false;
		particleEmitter.emit = false;
		
		if (audio != null)
			audio.Stop();
	}
	
	IEnumerator PlayEffect ()
	{
		while (isPlaying) {
			particleEmitter.Emit (MAX_PARTICLE_THRESHHOLD);
			float maxEnergyControlTime = particleEmitter.maxEnergy * 0.8f;
			yield return new WaitForSeconds (maxEnergyControlTime);
			yield return new WaitForSeconds (1- maxEnergyControlTime + 0.1f);
			
			
		}
		
	}
	
	
	
	
	IEnumerator UpdateMove ()
	{
		while (isPlaying) {
			// Each frame reads the particles, steers them and assigns the array back to the
			// emitter at the end.
			Particle[] pars = particleEmitter.particles;
			for (int i = 0; i < pars.Length; i++) {
				//calculate acceloration
				Vector3 force = targetPosition - pars[i].position;
				Vector3 targetVelocity = Vector3.Normalize (force) * maxVelocity;
				// Steering step: a particle at rest at the origin with target (3,0,0) gets desired
				// velocity (1,0,0) and acceleration (1,0,0), which is at the limit and not
				// rescaled; at deltaTime 0.02 the velocity grows by (0.02,0,0).
				Vector3 targetAcceleration = (targetVelocity - pars[i].velocity) * (1 / timeToTarget);
				if (targetAcceleration.magnitude > maxAcceleration) {
					targetAcceleration.Normalize ();
					targetAcceleration.Set (
						targetAcceleration.x * maxAcceleration,
						targetAcceleration.y * maxAcceleration,
						targetAcceleration.z * maxAcceleration);
				}
				
				targetAcceleration = new Vector3 (targetAcceleration.x * Time.deltaTime,
				                                  targetAcceleration.y * Time.deltaTime,
				                                  targetAcceleration.z * Time.deltaTime);
				pars[i].velocity = pars[i].velocity+ targetAcceleration;
				
				
				
				
				
				
				
			


				// Keeps speed at most maxVelocity after the acceleration is added.
				if (pars[i].velocity.magnitude > maxVelocity) {
					
					
				
					pars[i].velocity = pars[i].velocity.normalized * maxVelocity;
					
				}
			}
			
			particleEmitter.particles = pars;
			
			yield return null;
		}
	}

	


}
