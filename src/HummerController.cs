/*
 * Controls a ramming vehicle that stays parked off-map until SpawnHummer brings it in 80 units
 * ahead of the player, snapped to the player's lane, while its engine sound fades in. While
 * enabled, Update moves it by input from a HummerAI component and counts, once per spawn, when it
 * falls more than 5 units behind the player. ResetHummer and Reset park it at -10000 with the body
 * kinematic and the collider off. Hitting the player ends the run through SceneController, and
 * hitting other objects outside the chasing-police layer knocks them aside as crashed traffic.
 */
using UnityEngine;
using System.Collections;

public class HummerController : MonoBehaviour
{
	private HummerAI hAI;

	private float yPos;

	private Vector3 input = Vector3.zero;

	private bool disabled = true;

	private Vector3 startPos = Vector3.zero;
	private float targetVolume;

	private PlayerController playerCtrl;

	private int playerPassed;

	public int PlayerPassed 
	{
		get { return playerPassed; }
		set { playerPassed = value; }
	}

	private bool playerBefore = true;

	void Awake ()
	{
		hAI = gameObject.GetComponent<HummerAI>();
		// The spawn height is read once, half a unit below the PlayerStart marker.
		yPos = GameObject.Find("PlayerStart").transform.position.y - 0.5f;

		playerCtrl = SceneController.Instance.playerCtrl;
	}

	void Start()
	{
		if (QualityManager.Instance.CurrentQuality == QualityManager.Quality.Low)
		{
			Transform lights = gameObject.transform.FindChild("LIGHTS");
			
			if (lights != null && lights.gameObject != null)
			{
				Destroy(lights.gameObject);
				lights.parent = null;
			}
		}
	}

	public void GoStart()
	{
		playerPassed = 0;
	}

	void Update()
	{
		if (disabled)
			return;

		input = hAI.GetInput();

		// Lerping toward position + input by deltaTime moves the vehicle by input * deltaTime each
		// frame.
		gameObject.transform.position = Vector3.Lerp(gameObject.transform.position, gameObject.transform.position + input, Time.deltaTime);

		if (playerBefore && !SceneController.Instance.isDead)
		{
			// playerBefore lets the pass count rise only once per spawn; SpawnHummer sets it back
			// to true.
			if (gameObject.transform.position.x < SceneController.Instance.playerCtrl.transform.position.x - 5)
			{
				playerBefore = false;
				playerPassed ++;
			}
		}
	}

	public IEnumerator SpawnHummer()
	{
		yield return null;

		playerBefore = true;

		if (hAI == null)
			hAI = gameObject.AddComponent<HummerAI>();

		startPos = Vector3.zero;
		startPos.y = yPos;
		startPos.x = playerCtrl.gameObject.transform.position.x + 80;

		gameObject.audio.volume = 0;
		targetVolume = MusicManager.Instance.SoundVolume;
		gameObject.audio.Play();

		// Volume rises 0.05 every 0.2 seconds, so a target of 1 takes about 20 steps or 4 seconds,
		// during which the vehicle hovers 5 units up and keeps 80 units ahead of the player.
		while(gameObject.audio.volume < targetVolume)
		{
			gameObject.audio.volume += 0.05f;

			startPos.x = playerCtrl.gameObject.transform.position.x + 80;
			gameObject.transform.position = startPos + Vector3.up * 5;
			yield return new WaitForSeconds(0.2f);
		}
		gameObject.audio.volume = targetVolume;

		// Snaps the player's z onto a lane. For example, with firstLane 0, laneSpace 3 and the
		// player at z 4.5, floor(5.5 / 3) = 1 gives lane z 3. The +1 rounds a player up to one
		// unit short of the next lane into that lane.
		startPos.z = PlayerController.firstLane + (int)Mathf.Floor((playerCtrl.transform.position.z - PlayerController.firstLane + 1) / PlayerController.laneSpace) * PlayerController.laneSpace;
		startPos.x = playerCtrl.gameObject.transform.position.x + 80;

		gameObject.transform.position = startPos;

		// A 6-unit ray starting 3 units behind the spawn point looks along +x for traffic; if it
		// hits any, the spawn point is moved 4 units back.
		if (Physics.Raycast(new Vector3(startPos.x - 3, startPos.y + 0.5f, startPos.z), Vector3.right, 6, 1 << (int) LayersController.Layers.Traffic))
			startPos.x -= 4;

		gameObject.transform.position = startPos;
		gameObject.transform.rotation = Quaternion.Euler(0,0,0);

		gameObject.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
		gameObject.rigidbody.isKinematic = false;
		gameObject.collider.enabled = true;

		disabled = false;
	}

	public IEnumerator ResetHummer()
	{
		yield return null;

		// Parks the vehicle the same way as Reset, but one frame later.
		disabled = true;
		gameObject.audio.Stop();
		gameObject.rigidbody.isKinematic = true;

		
		gameObject.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
		gameObject.rigidbody.Sleep();
		gameObject.collider.enabled = false;
		gameObject.transform.position = Vector3.one * -10000;

	}

	public void Reset()
	{
		disabled = true;
		gameObject.audio.Stop();
		gameObject.rigidbody.isKinematic = true;

		gameObject.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
		gameObject.rigidbody.Sleep();
		gameObject.collider.enabled = false;
		gameObject.transform.position = Vector3.one * -10000;

	}

	// Collision with player
	void OnCollisionEnter(Collision other) 
	{
		ContactPoint cp = other.contacts[0];

		// A hit on the player is fatal unless quick start and second chance are both active; in
		// that case the player falls to the else branch and is knocked aside like traffic.
		if (other.gameObject.name == "Player" && (!playerCtrl.QuickStart || !SceneController.Instance.carCtrl.IsSecondChance))
		{
			SoundsManager.Instance.SpawnSound(playerCtrl.transform.position, SoundType.accident);
		
			playerCtrl.EnableControls(false);
			SceneController.Instance.PlayerDead(true);
			// Freeing yaw and x/z movement lets the leftward force at the contact point both push
			// and spin the player car.
			playerCtrl.rigidbody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezePositionY;
			playerCtrl.rigidbody.AddForceAtPosition(Vector3.left * 100, cp.point);
		}
		else
		if (other.gameObject.layer != (int) LayersController.Layers.ChasingPolice)
			PerformCollision(cp, other.gameObject);
	}
	
	private void PerformCollision(ContactPoint cp, GameObject trafficCar)
	{
		trafficCar.rigidbody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezePositionY;
		trafficCar.rigidbody.isKinematic = false;
		
		SceneController.Instance.carsCtrl.CrashCar(trafficCar);
		
		// The force is applied 2 units forward of the contact point, so the struck car spins as
		// well as being pushed left and forward.
		trafficCar.rigidbody.AddForceAtPosition(Vector3.left * 200 + Vector3.forward * 100, cp.point + Vector3.forward * 2);
		
		ParticlesController.Instance.SpawnParticle(cp.point + Vector3.up * 1, ParticleType.Scratch, gameObject.transform);
		
		SoundsManager.Instance.SpawnSound(transform.position, SoundType.clung);
	}
}
