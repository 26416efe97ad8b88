/*
 * Drives a helicopter that follows the player. Each frame it reads a direction vector from an
 * added HeliAI component, tilts by the vector's z part and moves by the vector scaled by frame
 * time. For two seconds after Awake or Restart the z part is zeroed through controlsDisabled. Once
 * the craft is more than 40 units behind the player on x, or a second-chance state is active,
 * DisableHeli destroys the AI, stops engine sound and freezes updates until Restart or PlayerDead
 * adds a fresh AI. On high quality it also builds a projector that an extra coroutine aims at the
 * player every frame.
 */
using UnityEngine;
using System.Collections;

public class HeliController : MonoBehaviour
{
	public HeliAI hAI;

	private Vector3 input;
	private float oscillations = 0;
	public GameObject projector;

	private bool enableProjector;

	private Vector3 initialPos;
	private AudioSource engineAudio;
	private bool disabled;

	private bool controlsDisabled;

	void Awake ()
	{	
		if (QualityManager.Instance.CurrentQuality == QualityManager.Quality.High)
		{
			enableProjector = true;
			CreateProjector();
		}

		engineAudio = GetComponent<AudioSource>();
		engineAudio.volume = 0;
		engineAudio.Play();

		initialPos = transform.position;

		controlsDisabled = true;
		StartCoroutine(EnableControls());

		hAI = (HeliAI)gameObject.AddComponent("HeliAI");
	}
	
	void Update ()
	{
		if (disabled)
			return;
		
		input = hAI.GetInput();

		if (controlsDisabled)
			input.z = 0;

		// Pitch and yaw are offset by 15 and 90 degrees and all three angles follow input.z, so at
		// input.z = 1 the rotation is (16, 91, 20).
		gameObject.transform.rotation = Quaternion.Euler(15 + input.z, 90 + input.z, input.z * 20);
		gameObject.transform.position += input * Time.deltaTime;

		if (!disabled)
		{
			if (enableProjector)
				StartCoroutine(UpdateProjector());

			// The distance limit trails the player: with the player at x = 100, the helicopter is
			// disabled once it drops below x = 60.
			if (transform.position.x < SceneController.Instance.playerCtrl.transform.position.x - 40 || SceneController.Instance.carCtrl.IsSecondChance)
				DisableHeli();
		}

		if (!SceneController.Instance.isDead && hAI != null)
			hAI.Speed = SceneController.Instance.CurrentSpeed;
	}

	private IEnumerator EnableControls()
	{
		yield return new WaitForSeconds(2.0f);
		controlsDisabled = false;
	}

	public void Restart()
	{
		transform.position = initialPos;

		StartCoroutine(EnableControls());
		
		disabled = false;
		hAI = (HeliAI)gameObject.AddComponent("HeliAI");

		controlsDisabled = true;
		audio.volume = MusicManager.Instance.SoundVolume;
		audio.Play();
	}

	private void CreateProjector()
	{
		projector = new GameObject("HeliProjector");
		GameObject proj = (GameObject)Instantiate(Resources.Load("Features/HeliProjector"));
		proj.transform.parent = projector.transform;
	}

	private void DisableHeli()
	{
		disabled = true;
		
		Destroy(hAI);
		hAI = null;
		
		engineAudio.Stop();
	}

	public void PlayerDead()
	{
		engineAudio.Play();
		disabled = false;
		hAI = (HeliAI)gameObject.AddComponent("HeliAI");
		// Placing the helicopter 30 units behind the player keeps it inside the 40-unit limit that
		// Update checks.
		gameObject.transform.position = new Vector3(SceneController.Instance.playerCtrl.transform.position.x - 30, gameObject.transform.position.y, gameObject.transform.position.z);
	}

	private IEnumerator UpdateProjector()
	{
		yield return null;

		projector.transform.position = gameObject.transform.position;

		Vector3 direction = SceneController.Instance.playerCtrl.transform.position - projector.transform.position;
		
		// The x part of the cross product grows as the player lies further off the forward axis;
		// it is scaled by 200 into the projector's pitch, with a fixed 38-degree roll.
		Vector3 angle = Vector3.Cross(transform.forward, direction.normalized);
		
		projector.transform.rotation = Quaternion.Euler(angle.x * 200,0,38);	
	}	
}
