/*
 * Plays whichever particle system or legacy emitter the object carries, then after duration
 * seconds moves the object to the origin and detaches it from its parent.
 */
using UnityEngine;
using System.Collections;

public class ParticleHelper : MonoBehaviour {

	public float duration;

	private ParticleSystem ps;
	private ParticleEmitter pe;

	public void StartParticle()
	{
		// Start is both Unity's start message and a coroutine started by name; stopping it by name
		// first cuts short any earlier playback still waiting out its duration.
		StopCoroutine("Start");
		StartCoroutine("Start");
	}

	private IEnumerator Start()
	{
		yield return null;

		ps = gameObject.GetComponent<ParticleSystem>();
		if (ps != null)
			ps.Play();
		else
		{
			pe = gameObject.GetComponent<ParticleEmitter>();
			if (pe != null)
				pe.Emit();
		}

		yield return new WaitForSeconds(duration);

		gameObject.transform.position = Vector3.zero;
		gameObject.transform.parent = null;
	}
}
