/*
 * Runs the player car's per-run state: health, pickups, collisions, magnet, second chance,
 * skidding and close-miss counting. GoStart resets counters before each run and consumes stored
 * quick starts and magnets from DataFile. Unity trigger and collision callbacks then change health
 * and coins, push values to the HUD and hand deaths to SceneController. Several coroutines are
 * started by name, so only StopCoroutine with the same string cancels them. isSecondChance is
 * shared by second-chance flashing and untouchable blinking, and blocks collision damage while
 * set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CarController : MonoBehaviour {
	/// <summary>
	/// Health lost per non-fatal hit from traffic or police.
	/// </summary>
	public float scratchDamage = 10.0f;							
	/// <summary>
	/// Radius of the trigger sphere added in Start. It is also the distance within which a pickup
	/// is actually collected; pickups inside the trigger but farther away are only attracted.
	/// </summary>
	public float coinsCollectingSensitivity = 2.0f;			
	/// <summary>
	/// Trigger radius while a magnet is active; StopMagnet puts coinsCollectingSensitivity back.
	/// </summary>
	public int magnetRadiusSensitivity = 8;						
	public float magnetVisibilityTime = 5.0f;
	public List<AudioClip> scratchSounds = new List<AudioClip>(); 
	public List<string> scratchMsg = new List<string>();		
	/// <summary>
	/// Number of visibility toggles in second-chance flashing, 0.1 s apart. A value of 10 gives
	/// nine waits, just under a second of immunity.
	/// </summary>
	public int secondChanceFlashes = 10;
	public int quickStartTurbo = 20;
	public PlayerController playerCtrl;							

	private float health;											
	private float maxHealth;										
	private int heartsCollected = 0;								
	private int bonusesCollected = 0;								
	private int extraCoinsCollected = 0;							
	private int oilSpillPassed = 0;									
	private int blockadesPassed = 0;								
	private int coinsCollected = 0;									
	/// <summary>
	/// Extra coins earned per coin: 0.25 per magnet level plus a bonus for cars 5 to 7, recomputed
	/// in GoStart.
	/// </summary>
	private float magnetMultiplier;									
	/// <summary>
	/// Carries the fractional part of magnetMultiplier between coins so partial bonuses add up
	/// across pickups.
	/// </summary>
	private float magnetMultiRest;									
	private Magnet magnet;											
	private int magnetAmount = 0;									
	private bool hasMagnet = false;									
	private bool isSecondChance;									
	private int secondChanceLeft;									
	private bool secondChanceVisible;								
	/// <summary>
	/// Must be above 0 for GoStart to spend a stored quick start.
	/// </summary>
	public int quickStartDistance;									
	
	public AudioSource engineSound;
	public AudioClip coinSound;										
	private int closeMissCount = 0;									
	private bool closeMissFlag;										
	private int scratchCount = 0;									
	public GameObject smokeParticles;
	public GameObject explosionParticles;
	private ParticleSystem smoke;
	private ParticleSystem explosion;								
	private Skidmarks skidmarks;
	private float skiddingTimer;
	public float skiddingTime = 5.0f;
	private bool isSkidding;
	private Vector3 direction;

    public int CoinsCollected
    {
        get
        {
            return coinsCollected;
        }
        // The setter also refreshes the HUD; code inside this class writes the field directly and
        // updates the HUD itself where needed.
        set
        {
            coinsCollected = value;
            MenuController.Instance.HUD.SetCoins(coinsCollected);
        }
    }

    public int HeartsCollected
    {
        get
        {
            return heartsCollected;
        }
        set
        {
            heartsCollected = value;
        }
    }

    public int BonusesCollected
    {
        get
        {
            return bonusesCollected;
        }
        set
        {
            bonusesCollected = value;
        }
    }

    public int ExtraCoinsCollected
    {
        get
        {
            return extraCoinsCollected;
        }
        set
        {
            extraCoinsCollected = value;
        }
    }

    public int OilSpillPassed
    {
        get
        {
            return oilSpillPassed;
        }
        set
        {
            oilSpillPassed = value;
        }
    }

    public int BlockadesPassed
    {
        get
        {
            return blockadesPassed;
        }
        set
        {
            blockadesPassed = value;
        }
    }

    public bool IsSecondChance
    {
        get
        {
            return isSecondChance;
        }
    }

    public int CloseMissCount
    {
        get
        {
            return closeMissCount;
        }
    }

    public int ScratchCount
    {
        get
        {
            return scratchCount;
        }
    }

    public int QuickStartDistance
    {
        get
        {
            return quickStartDistance;
        }
    }

    // Adjust car engine sound
    public void ControlPitch(float speed)
    {
        // Moves pitch 1% of the way toward speed × 8 on each call, so repeated calls smooth the
        // change. For example, pitch 1 and speed 0.5 give 1 + (4 − 1) × 0.01 = 1.03.
        this.engineSound.pitch = Mathf.Lerp(this.engineSound.pitch, speed * 8, 0.01f);
    }

    public bool HasMagnet
    {
        get
        {
            return hasMagnet;
        }
    }

	void Awake()
	{
		// Needs a scene object named "Skidmarks" carrying a Skidmarks component; GoStart and
		// skidding both use it.
		skidmarks = GameObject.Find("Skidmarks").GetComponent<Skidmarks>();
	}

	void Start () 
	{
		SetupParticles();

		playerCtrl = SceneController.Instance.playerCtrl;

		// Pickup collider
		var coinCollector = gameObject.AddComponent("SphereCollider") as SphereCollider;
		// This sphere is the trigger OnTriggerStay reacts to. StartMagnet and StopMagnet later
		// resize whatever GetComponent<SphereCollider> finds first on this object.
		coinCollector.isTrigger = true;
		coinCollector.radius = coinsCollectingSensitivity;

		engineSound = GetComponent<AudioSource>();
		engineSound.volume = MusicManager.Instance.SoundVolume;
		engineSound.Play();
		coinSound = Resources.Load("Sounds/Bonus/collect_coins_sound") as AudioClip;
	}

	private void SetupParticles()
	{
		if(smokeParticles != null)
		{
			// Replaces the prefab reference with the spawned instance parented to the car. A
			// second call would therefore clone the instance rather than the prefab.
			smokeParticles = Instantiate(smokeParticles) as GameObject;
			smokeParticles.transform.parent = gameObject.transform;
			smokeParticles.transform.localPosition = Vector3.zero;
			smoke = smokeParticles.GetComponent<ParticleSystem>();
		}
		
		if(explosionParticles != null)
		{
			explosionParticles = Instantiate(explosionParticles) as GameObject;
			explosionParticles.transform.parent = gameObject.transform;
			// The explosion sits one unit above the car's origin.
			explosionParticles.transform.localPosition = Vector3.zero + Vector3.up * 1;
			explosion = explosionParticles.GetComponent<ParticleSystem>();
		}
	}


	/// <summary>
	/// Adds a child object with a Magnet and starts it for magnetVisibilityTime. It widens the
	/// trigger so farther coins enter OnTriggerStay and get pulled in.
	/// </summary>
	public void StartMagnet()
	{
		var magnetHelper = new GameObject("MagnetHelper");
		magnet = magnetHelper.AddComponent("Magnet") as Magnet;
		magnetHelper.transform.parent = gameObject.transform;
		
		magnetHelper.transform.position = Vector3.zero;
		// Setting localPosition after parenting is what places the helper on the car; it overrides
		// the world position set just before.
		magnetHelper.transform.localPosition = Vector3.zero;
		
		magnet.StartMagnet(magnetVisibilityTime);
		hasMagnet = true;
		
		gameObject.GetComponent<SphereCollider>().radius = magnetRadiusSensitivity;
	}

	public void GoStart () 
	{
		// A quick start is spent only when quickStartDistance is positive and one is in stock. It
		// swaps the player's AI for PlayerQuickStartAI and sets QuickStart, which also makes
		// collisions harmless.
		if(quickStartDistance > 0 && DataFile.instance.QuickStarts > 0)
		{
			DataFile.instance.QuickStarts--;
			Destroy(playerCtrl.pAI); 
			playerCtrl.pAI = playerCtrl.gameObject.AddComponent("PlayerQuickStartAI") as PlayerAI;
			playerCtrl.QuickStart = true;
		}	

		// Each run consumes one stored magnet if any remain; otherwise any magnet left from an
		// earlier run is removed.
		if(DataFile.instance.Magnets > 0)
		{
			if(magnet == null)
				StartMagnet();
			else
				magnet.StartMagnet(magnetVisibilityTime);
			
			DataFile.instance.Magnets--;
			hasMagnet = true;
		}else
		{
			StopMagnet();
		}
		// Persists the decremented quick-start and magnet counts before the run begins.
		DataFile.instance.Save();

		coinsCollected = 0;
		heartsCollected = 0;
		bonusesCollected = 0;
		extraCoinsCollected = 0;
		oilSpillPassed = 0;
		blockadesPassed = 0;
		// Max health grows 25% per health level; for example, base 100 at level 2 gives 100 + 100
		// × 0.25 × 2 = 150.
		maxHealth = playerCtrl.MaxHealth + playerCtrl.MaxHealth * 0.25f * DataFile.instance.HealthLevel;
		health = maxHealth;
		UpdateSmoke();
		MenuController.Instance.HUD.SetCoins(0);
		MenuController.Instance.HUD.SetHP((int)((health / maxHealth) * 100));

		magnetMultiplier = 0;
		// Overwrites the zero above. For example, magnet level 2 on car 6 gives 0.5 + 0.5 = 1.0,
		// one bonus coin per coin.
		magnetMultiplier = DataFile.instance.MagnetLevel * 0.25f;

		switch(DataFile.instance.SelectedCar)
		{
			case 5: magnetMultiplier += 0.25f; break;
			case 6: magnetMultiplier += 0.5f; break;
			case 7: magnetMultiplier += 1.0f; break;
		}
	
		scratchCount = 0;
		isSkidding = false;

		closeMissCount = 0;
		// Cancels a freeze still pending from a previous death so the restored rigidbody stays
		// dynamic.
		StopCoroutine("DisableRigidbody");
		rigidbody.isKinematic = false;
		skidmarks.ResetSkidmarks();
		StartCoroutine("CloseMissCheck");
	}

	private IEnumerator AttractCoin(GameObject coin)
	{
		// Waits a frame, then moves the coin half its distance toward the car in world space. The
		// trigger stays active across physics steps, so the gap keeps halving while the coin
		// remains inside.
		yield return null;
		direction = gameObject.transform.position - coin.transform.position;
		direction = direction.magnitude * 0.5f * direction.normalized;
		coin.transform.Translate(direction, Space.World);	
	}

	void OnTriggerStay(Collider other) 
	{
		// Ignores everything once health is 0. It also ignores any layer outside
		// TrackCoins..PlayerHP except OilSpill, so the layer order in LayersController decides
		// what counts as a pickup.
		if(health <= 0 || ((other.gameObject.layer < (int) LayersController.Layers.TrackCoins || other.gameObject.layer > (int) LayersController.Layers.PlayerHP) && other.gameObject.layer != (int) LayersController.Layers.OilSpill))
			return;
		else if(Vector3.Distance(other.transform.position, gameObject.transform.position) > coinsCollectingSensitivity)
		{
			// Objects inside the trigger but beyond coinsCollectingSensitivity are not collected.
			// Only track coins are pulled closer, and only while a magnet is active.
			if(hasMagnet && other.gameObject.layer == (int) LayersController.Layers.TrackCoins)
				StartCoroutine(AttractCoin(other.gameObject));	
			
			return;
		}
		else if(other.gameObject.layer == (int) LayersController.Layers.PlayerHP) // Heart
		{
			// A heart restores 10% of max health, capped at the maximum.
			health += maxHealth * 0.1f;
			if(health > maxHealth) 
				health = maxHealth;
			
			// Collected pickups are moved to the origin and their collider disabled instead of
			// being destroyed, so they drop out of the trigger.
			other.transform.position = Vector3.zero; 
			other.enabled = false;
			other.gameObject.animation.enabled = false;
			heartsCollected++;
			UpdateSmoke();	
			audio.PlayOneShot(coinSound, MusicManager.Instance.SoundVolume * 1.3f);
			ParticlesController.instance.SpawnParticle((gameObject.transform.position + new Vector3(1,1,0)), ParticleType.Heart, null);
			MenuController.Instance.HUD.SetHP((int)((health / maxHealth) * 100));
		}else
		if(other.gameObject.layer == (int) LayersController.Layers.BonusRoulette) // Bonus
		{
			bonusesCollected ++;					
			other.transform.position = Vector3.zero; 
			other.enabled = false;
			// The bonus animation lives on the pickup's first child.
			other.gameObject.transform.GetChild(0).animation.enabled = false;		
			other.GetComponent<Roulette>().StartRoulette();	
			ParticlesController.instance.SpawnParticle((gameObject.transform.position + new Vector3(1,1,0)), ParticleType.Coin, null);
		}else
		if(other.gameObject.layer == (int) LayersController.Layers.Coins50) // Coin 50 
		{
			extraCoinsCollected ++;
			// Pays 50 coins plus the magnet share, counted up over time. For example, a multiplier
			// of 0.5 gives (int)(50 + 25) = 75.
			StartCoroutine(AddCoins((int)(50 + (50 * magnetMultiplier))));
			StartCoroutine(ExtraCoinsMsg());
			ParticlesController.instance.SpawnParticle((gameObject.transform.position + new Vector3(0,1,0)), ParticleType.Coin, gameObject.transform);
			SceneController.Instance.mapsCtrl.CoinsCollected();
		}else
		if(other.gameObject.layer == (int) LayersController.Layers.OilSpill) // OilSpill
		{
			// Only one skid runs at a time; StartSkidding checks isSkidding again after its first
			// frame.
			if(!isSkidding)
				StartCoroutine(StartSkidding());
		}
		else
		{
			if(magnetMultiplier > 0)
			{
				// Adds the fractional bonus and moves only whole coins to the count. For example,
				// a multiplier of 0.25 leaves rest at 0.25, 0.5, 0.75, then 1.0 pays one extra
				// coin and drops back to 0.
				magnetMultiRest += magnetMultiplier;
				coinsCollected += (int)(magnetMultiRest);
				magnetMultiRest -= (int)(magnetMultiRest);
			}

			// The base coin is always counted on top of any bonus.
			coinsCollected++;
			audio.PlayOneShot(coinSound, MusicManager.Instance.SoundVolume);
			MenuController.Instance.HUD.SetCoins(coinsCollected);
			ParticlesController.instance.SpawnParticle((gameObject.transform.position + new Vector3(1,1,0)), ParticleType.Coin, null);
			other.transform.position = Vector3.zero; 
			other.enabled = false;
			other.gameObject.animation.enabled = false;
		}
	}

	void OnCollisionEnter(Collision collision)
	{
		// The contact point is read before the immunity check, so the collision must report at
		// least one contact.
		ContactPoint cp = collision.contacts[0];

		// During second chance or untouchable blinking, the car takes no damage and knocks no car
		// away.
		if(isSecondChance)
			return;

		if(collision.gameObject.layer == (int) LayersController.Layers.Traffic)
		{
			// A quick start or active boost makes the hit harmless, but the other car is still
			// knocked away below.
			if(!playerCtrl.QuickStart && !playerCtrl.NowBoosting)
			{
				// A contact more than 0.5 from the other car's x centre is a side hit. If the cars
				// are also within 0.6 on z, it is instantly fatal; every other traffic hit costs
				// scratchDamage.
				if(Mathf.Abs(cp.point.x - collision.gameObject.transform.position.x) > 0.5f) // scratch
				{
					if(Mathf.Abs(collision.gameObject.transform.position.z - gameObject.transform.position.z) < 0.6f) // between cars
					{
						health = 0;
						Explode(true);
					}else
						health -= scratchDamage;
				}else
					health -= scratchDamage;
			}
			PerformCollision(cp, collision.gameObject, false);	
		}else
		if(collision.gameObject.layer == (int) LayersController.Layers.Police)
		{
			if(!playerCtrl.QuickStart && !playerCtrl.NowBoosting)
			{
				// Police hits skip the side-contact test and are fatal whenever the cars are
				// within 1.0 on z.
				if(Mathf.Abs(collision.gameObject.transform.position.z - gameObject.transform.position.z) < 1.0f) // between cars
				{
					health = 0;
					Explode(true);
				}else
					health -= scratchDamage;
			}
			PerformCollision(cp, collision.gameObject, true);
		}

		UpdateSmoke();
	}

	private void PerformCollision(ContactPoint cp, GameObject trafficCar, bool police)
	{
		// Once the scene is marked dead, the HUD health bar is left alone.
		if(!SceneController.Instance.isDead)
			MenuController.Instance.HUD.SetHP((int)((health / maxHealth) * 100));

		ParticlesController.Instance.SpawnParticle(cp.point + Vector3.up * 1 , ParticleType.Scratch, gameObject.transform);
		
		// On death this stops the close-miss check, disables controls and reports whether police
		// caused it. It then knocks the car along +x with a force of current speed × 10 and
		// freezes it a second later.
		if(health <= 0)
		{
			if(SceneController.Instance.isCloseMiss)
				StopCoroutine("CloseMissCheck");
			SoundsManager.Instance.SpawnSound(playerCtrl.transform.position, SoundType.accident);
			playerCtrl.EnableControls(false);
			SceneController.Instance.PlayerDead(police);
			rigidbody.isKinematic = false;
			rigidbody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezePositionY;
			
			rigidbody.AddForceAtPosition(Vector3.right * (SceneController.Instance.CurrentSpeed * 10), cp.point);
			
			StartCoroutine("DisableRigidbody");
		}else
		{
			if(health > 0)
			{
				// A surviving hit counts a scratch and adds boost. The message is restarted by
				// name so a new hit replaces a showing one.
				scratchCount ++;
				StopCoroutine("ScratchMsg");
				StartCoroutine("ScratchMsg");
				playerCtrl.AddBoost();
			}
			SoundsManager.Instance.SpawnSound(playerCtrl.transform.position, SoundType.clung);
			// Integer Range(0,2) returns 0 or 1, so the horn sounds on about half of hits.
			if(Random.Range(0,2) > 0)
				SoundsManager.Instance.SpawnSound(playerCtrl.transform.position, SoundType.horn);
		}
	
		
		// The other car is made dynamic and kept on the road plane. It is pushed along +x by
		// current speed × 10, then handed to CrashCar.
		trafficCar.rigidbody.isKinematic = false;
		trafficCar.rigidbody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezePositionY;
		
		if(trafficCar.layer == (int) LayersController.Layers.Traffic)
			trafficCar.rigidbody.AddForceAtPosition(Vector3.right * (SceneController.Instance.CurrentSpeed * 10), cp.point );
		else
			trafficCar.rigidbody.AddForceAtPosition(Vector3.right * (SceneController.Instance.CurrentSpeed * 10), cp.point );
		
		SceneController.Instance.carsCtrl.CrashCar(trafficCar);
	}
	
	private IEnumerator DisableRigidbody()
	{
		// Freezes the player car one second after death; GoStart and SecondChance stop this by
		// name if it is still pending.
		yield return new WaitForSeconds(1);
		rigidbody.constraints = RigidbodyConstraints.FreezeAll;
		rigidbody.isKinematic = true;
		rigidbody.Sleep();	
	}

	private IEnumerator ScratchMsg()
	{
		yield return null;
		MenuController.Instance.HUD.SetBonusResult(scratchMsg[Random.Range(0, scratchMsg.Count)]);
		MenuController.Instance.HUD.ShowBonusResult(true);
		if(Random.Range(0,2) == 0)
			SoundsManager.Instance.PlaySound(scratchSounds[Random.Range(0, scratchSounds.Count)]);

		yield return new WaitForSeconds(1);
		MenuController.Instance.HUD.ShowBonusResult(false);
	}

	private IEnumerator SecondChanceFlashing()
	{
		yield return null;
		List<Renderer> renderers = new List<Renderer>();
		renderers.Add(playerCtrl.carObject.renderer);
		foreach(Renderer r in playerCtrl.carObject.GetComponentsInChildren<Renderer>())
		{
			// Renderers whose object name contains "trail" are left alone so trails keep drawing
			// while the car blinks.
			if(!r.gameObject.name.Contains("trail"))
				renderers.Add(r);
		}

		while(isSecondChance)
		{
			// Each 0.1 s step uses one flash and toggles visibility. When secondChanceLeft reaches
			// 0, everything is shown again and isSecondChance is cleared, ending immunity.
			secondChanceLeft--;
			foreach(Renderer r in renderers)
			{
				r.enabled = secondChanceVisible;
			}
			// The LIGHTS child is toggled only at High quality.
			if(QualityManager.Instance.CurrentQuality == QualityManager.Quality.High)
				playerCtrl.carObject.transform.FindChild("LIGHTS").gameObject.SetActiveRecursively(secondChanceVisible);
			
			secondChanceVisible = !secondChanceVisible;
			if(secondChanceLeft <= 0)
			{
				foreach(Renderer r in renderers)
				{
					r.enabled = true;
				}
				if(QualityManager.Instance.CurrentQuality == QualityManager.Quality.High)
					playerCtrl.carObject.transform.FindChild("LIGHTS").gameObject.SetActiveRecursively(true);
				isSecondChance = false;
				yield break;
			}
			yield return new WaitForSeconds(0.1f);
		}
	}

	public void SecondChance()
	{
		// Revives the car: cancels the pending freeze, restores full health, stops the explosion,
		// then starts the flashing period during which collisions are ignored.
		StopCoroutine("DisableRigidbody");
		rigidbody.isKinematic = false;
		isSecondChance = true;
		secondChanceVisible = false;
		secondChanceLeft = secondChanceFlashes;
		health = maxHealth;
		UpdateSmoke();
		Explode(false);

		MenuController.Instance.HUD.SetHP((int)((health / maxHealth) * 100));
		StartCoroutine(SecondChanceFlashing());
	}

	public void SetUntouchable(bool enable)
	{
		// The renderer list is used only when disabling. Clearing isSecondChance here also ends
		// any second-chance immunity in progress.
		List<Renderer> renderers = new List<Renderer>();
		renderers.Add(playerCtrl.carObject.renderer);
		foreach(Renderer r in playerCtrl.carObject.GetComponentsInChildren<Renderer>())
		{
			if(!r.gameObject.name.Contains("trail"))
				renderers.Add(r);
		}

		if(enable)
		{
			isSecondChance = true;
			secondChanceVisible = false;
			health = maxHealth;
			MenuController.Instance.HUD.SetHP((int)((health / maxHealth) * 100));
			
			// Started by name so the StopCoroutine in the other branch can end this endless blink.
			StartCoroutine("Untouchable");
		}
		else
		{		
			foreach(Renderer r in renderers)
			{
				r.enabled = true;
			}
			if(QualityManager.Instance.CurrentQuality == QualityManager.Quality.High)
				playerCtrl.carObject.transform.FindChild("LIGHTS").gameObject.SetActiveRecursively(true);
			isSecondChance = false;

			StopCoroutine("Untouchable");
		}
	}

	private IEnumerator Untouchable()
	{
		yield return null;
		bool vis = false;
		List<Renderer> renderers = new List<Renderer>();
		renderers.Add(playerCtrl.carObject.renderer);
		foreach(Renderer r in playerCtrl.carObject.GetComponentsInChildren<Renderer>())
		{
			if(!r.gameObject.name.Contains("trail"))
				renderers.Add(r);
		}
		while(true)
		{
			foreach(Renderer r in renderers)
			{
				r.enabled = vis;
			}
			if(QualityManager.Instance.CurrentQuality == QualityManager.Quality.High)
				playerCtrl.carObject.transform.FindChild("LIGHTS").gameObject.SetActiveRecursively(vis);
			vis = !vis;
			// Toggles every 0.2 s and never exits by itself; only SetUntouchable(false) stops it.
			yield return new WaitForSeconds(0.2f);
		}
	}

	private IEnumerator CloseMissCheck()
	{
		yield return null;
		// The first check waits one frame plus one second, and the coroutine exits early if close
		// misses are off for this scene.
		yield return new WaitForSeconds(1);

		if(!SceneController.Instance.isCloseMiss)
			yield break;

		// Runs while alive and close misses stay enabled. A ray 8 units along +x whose first hit
		// is Traffic counts one miss, then waits 0.5 s; no hit retries after 0.2 s, and any other
		// layer retries after 0.5 s.
		while(health > 0 && SceneController.Instance.isCloseMiss)
		{
			closeMissFlag = false;
			RaycastHit hit;
			if(Physics.Raycast (gameObject.transform.position, new Vector3(1,0,0), out hit, 8))
			{			
				if(hit.collider.gameObject.layer == (int) LayersController.Layers.Traffic)
					closeMissFlag = true;
				else
				{
					yield return new WaitForSeconds(0.5f);
					continue;
				}
			}else
			{
				yield return new WaitForSeconds(0.2f);
				continue;
			}
			if(closeMissFlag)
			{
				closeMissCount ++;
				ParticlesController.Instance.SpawnParticle(gameObject.transform.position + Vector3.up + Vector3.left * 4, ParticleType.CloseMiss, gameObject.transform);
			}
			yield return new WaitForSeconds(0.5f);
		}
	}

	private IEnumerator StartSkidding()
	{
		yield return null;
		// Catches duplicate coroutines started by OnTriggerStay in the same frame, before the
		// first one set isSkidding.
		if(isSkidding)
			yield break;

		isSkidding = true;
		skiddingTimer = skiddingTime;
		StartCoroutine(AddSkidmarks());
		playerCtrl.StartSkidding(true);
		// Counts one oil spill per skid, not per trigger contact.
		oilSpillPassed ++;
		// Skidding lasts skiddingTime seconds of game time, counted down by deltaTime each frame.
		while(skiddingTimer > 0)
		{
			skiddingTimer -= Time.deltaTime;
			yield return null;
		}
		isSkidding = false;
		playerCtrl.StartSkidding(false);
	}

	private IEnumerator ExtraCoinsMsg()
	{
		yield return null;
		MenuController.Instance.HUD.SetBonusResult("Extra Coins!");
		MenuController.Instance.HUD.ShowBonusResult(true);

		yield return new WaitForSeconds(2);
		MenuController.Instance.HUD.ShowBonusResult(false);
	}

	private IEnumerator AddSkidmarks()
	{
		yield return null;
		while(isSkidding)
		{
			// The mark's y angle is 90 − z × 50 on the normalised turn vector, so it ranges from
			// 40 to 140 and is 90 with no turn.
			skidmarks.AddSkidmark(transform, new Vector3(-90, -playerCtrl.GetTurn.normalized.z * 50 + 90, 0), 1);
			yield return null;
		}
	}

	public void AddCoinsCr(int coins)
	{
		StartCoroutine(AddCoins (coins));
	}

	/// <summary>
	/// Counts coins up by one every 0.01 s. The sound plays whenever the remaining count is a
	/// multiple of 10; for 75 coins that is at 70, 60, and so on down to 0.
	/// </summary>
	public IEnumerator AddCoins(int coins)
	{
		yield return null;
		while(coins > 0)
		{
			coinsCollected++;
			coins --;
			if(coins % 10 == 0)
				SoundsManager.Instance.PlaySound(coinSound);

			// If the player dies mid-count, the rest is added at once without a final HUD update.
			if(SceneController.Instance.isDead)
			{
				coinsCollected += coins;
				coins = 0;	
				yield break;
			}

			MenuController.Instance.HUD.SetCoins(coinsCollected);
			yield return new WaitForSeconds(0.01f);
		}
	}

	private void StopMagnet()
	{
		// Always restores the flag and collecting radius. The helper object and Magnet component
		// are destroyed only if a magnet exists.
		hasMagnet = false;
		gameObject.GetComponent<SphereCollider>().radius = coinsCollectingSensitivity;
		if(magnet)
		{
			var magnetHelper = gameObject.transform.FindChild("MagnetHelper");
			if(magnetHelper != null)
			{
				magnetHelper.parent = null;
				Destroy(magnetHelper.gameObject);
				magnetHelper = null;
			}
			Destroy(magnet);
			magnet = null;
		}
	}
	
	public void AddHP(){
		// Raises max health by half, then refills it; for example, 150 becomes 225.
		maxHealth += maxHealth * 0.5f;
		MaxHP();
		UpdateSmoke();
	}
	
	public void AddCoinMultiplier(){
		// Adds two extra coins per coin until GoStart recomputes the multiplier.
		magnetMultiplier += 2f;
	}

	public void MaxHP(){
		health = maxHealth;
		MenuController.Instance.HUD.SetHP((int)((health / maxHealth) * 100));
		UpdateSmoke();
	}

	public void DropHP(){
		// Halves health and truncates it to a whole number; for example, 75.5 becomes 37.
		health = (int)(health * 0.5f);
		MenuController.Instance.HUD.SetHP((int)((health / maxHealth) * 100));
		UpdateSmoke();
	}

	public void AddMagnet(){
		magnetAmount++;
	}
	
	public void MaxBoost() 
	{ 
		playerCtrl.RefilBoostInstantly(); 
		MenuController.Instance.HUD.SetNitro(1);
	}
	
	
	private void UpdateSmoke()
	{
		if(smoke != null)
		{
			// There is no smoke at half health or above. Below that, emission rises from 0 at 50%
			// to 10 at 0%; for example, 25% gives 10 − 5 = 5.
			float healthModifier = health / maxHealth;
			if(healthModifier >= 0.5f) // no smoke at 50% hp 
			{
				if(smoke.isPlaying)
					smoke.Stop();
			}else
			{
				smoke.emissionRate = 10 - healthModifier * 20;
				if(!smoke.isPlaying)
					smoke.Play();
			}
		}
	}

	public void Explode(bool enable)
	{
		if(enable)
		{
			// Play and Stop are called only on a state change, so repeated calls do not restart
			// the effect.
			if(!explosion.isPlaying)
				explosion.Play();
		}else
		{
			if(explosion.isPlaying)
				explosion.Stop();
		}
	}
}
