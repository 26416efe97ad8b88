/*
 * Moves the player car through an endless lane road by writing its transform directly each frame.
 * The Rigidbody it adds has every axis frozen and is used only for collisions. Update turns the
 * steering value into sideways speed, snaps the car to the nearest lane when steering stops,
 * clamps it between the outer lanes and adds forward speed from SceneController plus any nitro.
 * Coroutines collect touch or tilt input and measure per-lane distances into fields that Update
 * reads. GoStart and Restart switch between the AI-driven pre-start phase and player control, and
 * LateUpdate makes the camera trail the car.
 */
using UnityEngine;
using System.Collections;

public class PlayerController : MonoBehaviour {

	private GameObject[] playerModels;
	private GameObject modelsParent;
	private  bool controlsEnabled = true;
	
	//Possible player cars
	public GameObject carObject;
	
	//Car component where physics are stored
	public Rigidbody physics;
	
	//Register player ID
	private int playerCarID = 1;
	
	public PlayerAI pAI;
	
	public float maxTurnPossible = 12;
	
	public float snapSpeed = 1.5f;

	/// <summary>
	/// True once the car sits exactly on a lane centre; steering clears it and the snap step in
	/// Update sets it again.
	/// </summary>
	bool isSnapped = true;
	
	public float accelSensitivity = 1.22f;
	
	//Store Nitro sound
	AudioClip nitroSound;
	float soundDelay = 0;
	
	//car controller script
	CarController car;
	
	bool quickStart;
	/// <summary>
	/// Scene distance that must be passed before a quick start hands control to the player; GoStart
	/// scales it by the upgrade level.
	/// </summary>
	int quickStartDist;
	
	bool isTunnel;
	
	//velocity for input calcs
	Vector3 carVelocity = Vector3.zero;
	/// <summary>
	/// Start position read from the "PlayerStart" object; Restart returns the car here.
	/// </summary>
	Vector3 initialPosition;
	
	float bonusSteering=0;
	
	int width;
	int height;
	
	public bool isBoost = false;
	
	public int boostScratchBonus=0;
	
	/// <summary>
	/// Nitro tank level, shown on the HUD as boostAmount / maxBoost. It is drained while boosting
	/// and refilled after a delay.
	/// </summary>
	float boostAmount;
	/// <summary>
	/// Time spent ramping nitro speed; divided by boostingTransferTime, it gives the 0 to 1 factor
	/// that turns into currentBoost.
	/// </summary>
	float boostTransfer;
	/// <summary>
	/// Extra forward speed added to the scene speed while boosting.
	/// </summary>
	float currentBoost;
	public float boostRenewDelay = 2;
	float boostRenewTime;
	float boostRenewRate=5;
	float maxBoost;
	
	bool preStart = true;
	
	bool boosting = false;
	float boostDistance;
	float betweenLanesDistance;
	float slowestLaneDistance;
	float onGoingDistance;
	
	TrailRenderer[] nitroTrails;
	NitroAttribute nitroAttr;
	MovementAttribute moveAttr;
	
	UpgradeAttributes upAttr;
	
	/// <summary>
	/// Lane centres run along world z from firstLane to lastLane in steps of laneSpace, giving six
	/// lanes: 22.80 + 5 × 2.48 = 35.20.
	/// </summary>
	public static float lastLane = 35.20f; 
	public static float firstLane = 22.80f;
	public static float laneSpace = 2.48f;
	
	
	//make these public to check what distances were running
	public int BoostDistance{
		get{return (int)boostDistance;}
	}
	
	public bool NowBoosting{
		get{return  nowBoosting;}
	}
	
	public int BetweenLanesDistance{
		get{return (int)betweenLanesDistance;}
	}
	
	public int SlowestLaneDistance{
		get{return (int)slowestLaneDistance;}
	}
	
	public int OnGoingLaneDistance{
		get{return (int)onGoingDistance;}
	}
	
	public AudioClip nitroFull;
	
	
	
	//Quick start define
	public bool QuickStart{
		get{
			return quickStart;
		}
		set{
			quickStart = value;
		}
	}
	
	float lastDistance;
	float deltaDistance;
	bool nowBoosting;
	
	public ControlType Controls{
		get{
			return currentControlType;
		}
		set{
			currentControlType = value;
		}
	}
	
	
	public float MaxBoost{
		get{return maxBoost;}
	}
	
	public int MaxHealth{
		get{return moveAttr.maxHealth;}
		
	}
	public float CurrentBoost{
		get{return currentBoost;}
	}
	
	public float StartingSpeed{
		get{return moveAttr.startSpeed;}
	}
	
	public Vector3 GetTurn{
		get{return carVelocity;}
	}
	
	//A bit of a lag by the car and the camera so it can smooth the movement
	Vector3 initialDistance = Vector3.zero;
	Vector3 newPos = Vector3.zero;
	bool isSkidding;
	
	
	public float trailsAmplitude = 0.03f;
	public int trailsFrequency=80;
	
	/// <summary>
	/// Steering value for this frame. It is -1 or 1 for touch, or scaled tilt; it is kept as is
	/// while skidding, so an outside skid can hold it.
	/// </summary>
	float hVal;
	
	ControlType currentControlType;
	
	GameObject lightProbeAnchor;
	
	GameObject carCam;
	
	/// <summary>
	/// The Rigidbody has gravity off and all constraints frozen, so physics never moves the car;
	/// only the transform writes in Update do. Continuous collision detection keeps fast movement
	/// from passing through triggers.
	/// </summary>
	void Awake(){
		sceneController = SceneController.Instance;
		
		//get full width and height
		width = Screen.width;
		height = Screen.height;
		
		physics = gameObject.AddComponent<Rigidbody>();
		physics.isKinematic = false;
		physics.useGravity = false;
		physics.transform.parent = transform;
		//freeze everything
		physics.constraints = RigidbodyConstraints.FreezeAll;
		
		physics.collisionDetectionMode = CollisionDetectionMode.Continuous;
		physics.drag = 1;
		physics.angularDrag = 1;
		
		playerCarID = 1;
		
		lightProbeAnchor = new GameObject("LP_Anchor");
		
		
		modelsParent = (GameObject)Instantiate(Resources.Load("Cars/PLAYER_CARS"));
		
		
		playerModels = GameObject.FindGameObjectsWithTag("playerModels");
		
		foreach(GameObject c in playerModels){
			c.GetComponent<MeshRenderer>().lightProbeAnchor = lightProbeAnchor.transform;
		}
		
		
		// GetPlayerModel returns null when no model has the name "player_car_01", and the next
		// lines would then fail.
		carObject = GetPlayerModel(playerCarID);
		nitroTrails = carObject.GetComponentsInChildren<TrailRenderer>();
		nitroAttr = carObject.GetComponent<NitroAttribute>();
		moveAttr = carObject.GetComponent<MovementAttribute>();
		
		upAttr = GetComponent<UpgradeAttributes>();
		
		initialPosition = GameObject.Find("PlayerStart").transform.position;
		transform.position = initialPosition ;
		
		
		carVelocity = transform.position;
		
		carObject.transform.parent = transform;
		
		carObject.transform.localPosition = new Vector3(0,0,0);
		
		pAI = gameObject.GetComponent<PlayerAI>();
		
		
	}

	void Start () {
		
		if(QualityManager.Instance.CurrentQuality == QualityManager.Quality.Low){
			for(int i=0; i<playerModels.Length; i++){
				// On low quality, every model loses its "LIGHTS" child for good, so raising the
				// quality later does not bring them back.
				Transform lights = playerModels[i].transform.FindChild("LIGHTS");
				
				if(lights != null){
					Destroy(lights.gameObject);
				}
			}
		}
		
		hiQuality = QualityManager.Instance.CurrentQuality == QualityManager.Quality.High;
		carCam = GameObject.Find("Main Camera");
		car = GetComponent<CarController>();
		// The camera is shifted sideways by the first child's screenOffset before initialDistance
		// is measured, so the shift becomes part of the follow offset.
		carCam.transform.position += Vector3.right * car.transform.GetChild(0).GetComponent<MovementAttribute>().screenOffset;
		
		//distance the player will always maintain from the camera
		initialDistance = transform.position - carCam.gameObject.transform.position;
		
		
		
		
	}
	
	/// <summary>
	/// Only layer 14 triggers count. The trigger's name must have single digits at index 0 (map)
	/// and 2 (tile), or int.Parse throws. For example, "3_2" gives map 3 and tile 1, so the anchor
	/// is placed at x = 20000 + 108.44, z = -1000, plus the car's offset from the trigger. Any map
	/// without its own case is treated as a tunnel, and tunnel time is left out of lane statistics.
	/// </summary>
	void OnTriggerEnter(Collider other){
		
		if(other.gameObject.layer != (int) LayersController.Layers.RoadTiles) return;

		
		char[] nameSplit = other.name.ToCharArray();
		
		tile = int.Parse(nameSplit[2].ToString())-1;
		map = int.Parse(nameSplit[0].ToString()) ;
		
		offset = 0;
		isTunnel=false;
		
		switch(map){
		case 1:
			offset = 10000;
			break;
		case 3:
			offset = 20000;
			break;
		case 4:
			offset = 30000;
			break;
		case 5:
			offset = 40000;
			break;
		default:
			isTunnel = true;
			tile = 0;
			break;
		}
		lightProbeAnchor.transform.position = (new Vector3(offset + tile * 108.44f, 0, -1000))+ (gameObject.transform.position - other.transform.position);
	}

	int tile;
	int map;
	float offset;
	float snapLane;
	
	float zPos;
	bool hiQuality;

	float deltaTime;
	
	float input;
	void Update () {
		
		if(!isSkidding)
			hVal = 0;
		
		deltaTime = Time.deltaTime;
		
		
		// Before the start, or during a quick start, the AI steers and nitro cannot be requested.
		// The quick start ends, and full control begins, once the scene distance passes
		// quickStartDist.
		if(preStart || quickStart){
			isBoost = false;
			hVal = pAI.GetInput();
			if(quickStartDist < sceneController.Distance){
				quickStart = false;
				
				car.SetUntouchable(false);
				car.SecondChance();
				EnableControls(true);
			}
		}else if(!isSkidding){
			hVal = input;
		}

		
		if(!controlsEnabled){ 
			isBoost = false; 
			hVal = 0; 
		}else if(isBoost){
			boostRenewTime = 0; 
			if(hiQuality){
				foreach(TrailRenderer t in nitroTrails){
					t.transform.Translate(Vector3.forward *  Mathf.Sin(Time.time*trailsFrequency) * trailsAmplitude * deltaTime, Space.Self );
				}
			}
		}else if(!nowBoosting){
			// Refill begins only after boostRenewDelay seconds without a boost request; each
			// isBoost frame sets the timer back to zero. It then rises at boostRenewRate per
			// second and is clamped at maxBoost, and the full sound plays once.
			boostRenewTime += deltaTime;
			if(boostRenewTime >= (boostRenewDelay) && boostAmount < maxBoost){
				boostAmount += deltaTime * boostRenewRate;
				if(boostAmount >= maxBoost){
					boostAmount =maxBoost;
					
					SoundsManager.Instance.PlaySound(nitroFull);
				}
			}
		}
		
		
		
		// carVelocity.z is the sideways speed, which is negative for
		// positive steering, and zPos predicts where this frame's step would end.
		carVelocity.z = -hVal * totalTurn ;
		
		zPos = (carVelocity.z * deltaTime) + transform.position.z;
		
		if(!isSkidding && hVal == 0 && !isSnapped && controlsEnabled){
			
			// This finds the lane centre at or below z + 1. For example, z = 25.0 gives floor(3.2
			// / 2.48) = 1, so the target is 25.28; z = 24.0 gives floor(2.2 / 2.48) = 0, so the
			// target is 22.80. The car therefore snaps up once it is more than 1.48 past a lane.
			snapLane = firstLane + (Mathf.Floor((transform.position.z-firstLane+1)/laneSpace)*laneSpace);
			
			// Mathf.Lerp clamps t to 1, so with snapSpeed at 1 or above this is the full gap to
			// snapLane. Multiplied by deltaTime below, it closes that fraction of the gap each
			// frame.
			carVelocity.z = Mathf.Lerp(transform.position.z, snapLane ,snapSpeed) - transform.position.z;
			
			if(transform.position.z == snapLane )
				isSnapped = true;
		}else if(hVal != 0 && isSnapped){
			isSnapped = false;
		}
		
		// If the predicted step would leave the outer lanes, the car is pinned to the edge lane
		// and stops moving sideways. hVal is zeroed so the body does not yaw there.
		if(zPos < firstLane){
			carVelocity.z = 0;
			transform.position = new Vector3(transform.position.x,transform.position.y,firstLane);
			hVal = 0;
		}else if(zPos > lastLane){
			carVelocity.z =0;
			transform.position = new Vector3(transform.position.x,transform.position.y,lastLane);
			hVal =0;
		}
			
		carVelocity.y = 0;
		carVelocity.x = sceneController.CurrentSpeed + currentBoost;
		
		
		// The car yaws 5 degrees per unit of steering and straightens as soon as hVal is 0.
		gameObject.transform.rotation = Quaternion.Euler( 0, hVal * 5.00f , 0);
		
		transform.position += carVelocity * deltaTime;
		lightProbeAnchor.transform.position += carVelocity * deltaTime;
		
		// A new boost needs more than 20% of the tank and a pulse from UseNitro. Once started,
		// nowBoosting keeps it running without further input until the tank is empty.
		if(preStart == false && ( ((boostAmount/ maxBoost) > 0.2f && isBoost && !boosting)  || nowBoosting)){
			nowBoosting = true;
			if(nitroSound != null && soundDelay <= 0){
				soundDelay = nitroSound.length;
				SoundsManager.Instance.PlaySound(nitroSound);
			}
			
			if(currentBoost < nitroAttr.maxBoost){
				boostTransfer += deltaTime;
				if(currentBoost>= nitroAttr.maxBoost){
					boostTransfer = nitroAttr.boostingTransferTime;
				}else{
					//get the trails to full on first bounce
					foreach(TrailRenderer t in nitroTrails){
						t.enabled = true;
					}
				}
				
				// Boost speed ramps linearly. For example, with boostingTransferTime 0.5, it
				// reaches half of nitroAttr.maxBoost after 0.25 seconds.
				currentBoost = Mathf.Lerp(0, nitroAttr.maxBoost, boostTransfer/nitroAttr.boostingTransferTime);
			}
			
			// deltaDistance comes from MeasureDistances, so boostDistance grows only while that
			// coroutine runs.
			boostDistance += deltaDistance;
			
			// The tank drains 50 units per second whatever its size, so a tank of 100 lasts two
			// seconds.
			boostAmount -= deltaTime * 50.0f;
			if(boostAmount <= 0 ){
				nowBoosting = false;
			}
			
			
		}else if(currentBoost > 0 && boostAmount <= 0 && !nowBoosting ){
			nowBoosting = false;
			boostTransfer -= deltaTime;
			if(boostTransfer < 0) boostTransfer = 0;
			if(boostAmount <0 ) boostAmount = 0;
			currentBoost = Mathf.Lerp(0, nitroAttr.maxBoost, boostTransfer/nitroAttr.boostingTransferTime);
			
			if(currentBoost < nitroAttr.maxBoost * 0.50f){
				foreach(TrailRenderer t in nitroTrails){
					t.enabled = false;
				}
				boosting = false;
			}
		}
	
		soundDelay -= deltaTime;
		
		if(MenuController.Instance){
			MenuController.Instance.HUD.SetNitro(boostAmount / maxBoost);
		}
		
		
	}
	
	/// <summary>
	/// Every frame, this attributes the scene distance travelled since the last frame to lane
	/// categories. Nothing is counted in tunnels, before the start or during a quick start, but
	/// lastDistance still moves on so that no distance piles up.
	/// </summary>
	IEnumerator MeasureDistances(){
		yield return null;
		
		float between = 0;
		
		while(true){
		
			deltaDistance = sceneController.Distance -lastDistance;
			
			if(!isTunnel && !preStart && !quickStart){
			
				if(transform.position.z <= (firstLane+0.10f) )
					slowestLaneDistance += deltaDistance;
				else if(transform.position.z >= (32.62f))
					onGoingDistance += deltaDistance ;
				
				
				// This is the car's offset past the lane below it. For example, z = 23.80 gives
				// 1.00, which is counted as between lanes, and so is any offset under 0.2.
				between = (transform.position.z- firstLane) % laneSpace;
			
				if( (between < 1.5f && between >0.5f) || between < 0.2f)
					betweenLanesDistance+= deltaDistance ;
			
			}
			lastDistance = sceneController.Distance;
			yield return null;
		}
	}
	
	
	void LateUpdate(){
		
		// The camera copies the car's x and y movement but keeps its own z, so sideways lane
		// changes do not move it.
		newPos = transform.position - initialDistance;
		
		//player shouldn't move
		newPos.z = carCam.transform.position.z;
		
		carCam.transform.position =  newPos;
	}
	
	//SceneController reference
	SceneController sceneController;
	
	
	/// <summary>
	/// Runs each frame while controls are enabled. It leaves the latest steering in input, which
	/// Update copies into hVal. Input is reset to 0 first, so a frame with no qualifying touch
	/// means no steering.
	/// </summary>
	IEnumerator GatherInput(){
		
		yield return null;
		isBoost = false;
		
		//need to take input every frame
		while(true){
			//Check acceleration every frame
			
			input = 0.0f;
			
			switch(currentControlType){
				
			case ControlType.Accelerometer:
				// Tilt is read from a different axis and sign on iPhone and Android, and only in
				// the two portrait orientations; anything else leaves input at 0.
				if( Screen.orientation == ScreenOrientation.Portrait){
					#region PORTRAIT ORIENTATION
					if( Application.platform == RuntimePlatform.IPhonePlayer ){
						input = (Input.acceleration.x) * accelSensitivity;
					}else if( Application.platform == RuntimePlatform.Android){
						input = -Input.acceleration.y * accelSensitivity;
					}
					#endregion
				}else if( Screen.orientation == ScreenOrientation.PortraitUpsideDown){
					#region PORTRAIT UPSIDE DOWN ORIENTATION
					if( Application.platform == RuntimePlatform.IPhonePlayer ){
						input =  -Input.acceleration.x * accelSensitivity;
					}else if( Application.platform == RuntimePlatform.Android){
						input = Input.acceleration.y * accelSensitivity;
					}
					#endregion
				}
				break;
			case ControlType.Buttons:
				
				//Take input to move to left or to the right
				foreach(Touch t in Input.touches){
					//only take in account the 20% of the height to move
					if(t.position.y > (height * 0.20))
						continue;
					
					if(t.position.x < width/2 ){
						input = -1.0f;
					}else{
						input =  1.0f;
					}
				}
				
				break;
			case ControlType.Swipe:
				//substracts width to calc amount of pixels to move
				foreach(Touch t in Input.touches){
					
					if(t.position.y > (height*0.70))
						continue;
					
					if(t.deltaPosition.x > 2.0f){
						input = 1.0f;
					}else if(t.deltaPosition.x < -2.0f){
						input  = -1.0f;
					}
				}
				break;
				
			}
			
			
			//activate nitro when swiping up
			foreach(Touch t in Input.touches){
				if(t.phase == TouchPhase.Moved){
					if(t.deltaPosition.y > 15){
						Debug.Log("Nitro swipe");
						StartCoroutine(UseNitro());
						break;
					}
				}
			}
			
			yield return null;
		}
	}
	
	
	//ask if boost is currently used
	public IEnumerator UseNitro(){
		
		// UseNitro sets isBoost true for 0.1 seconds so that Update sees the request on at least
		// one frame. A request made during that window is dropped.
		if(isBoost) yield break;
		
		isBoost = true;
		
		yield return new WaitForSeconds(0.1f);
		
		isBoost= false;
	}

	//change player model to the one specified
	public void ChangeCar(int newId){
		
		// The caller passes a zero-based index. Ids 1 to 3 get the normal engine, ids 4, 6 and 8
		// the super engine, and all others the muscle engine and nitro sounds. Sounds are set even
		// when the car does not change.
		newId = newId + 1;
		

		string engineSoundPath =string.Empty;
		//nitro depends on the car
		nitroSound = (AudioClip)Resources.Load("Sounds/PlayerCars/super_car_nitro");
		
		//engine sounds per type of car
		if(newId <= 3){
			engineSoundPath = "Sounds/PlayerCars/normal_car_eng_loop" ;
		}else if(newId == 4|| newId == 6 || newId == 8){
			engineSoundPath = "Sounds/PlayerCars/super_car_engine_loop" ;
		}else {
			engineSoundPath = "Sounds/PlayerCars/muscle_car_engine_loop";
			nitroSound = (AudioClip)Resources.Load("Sounds/PlayerCars/muscle_car_nitro");
		}
		gameObject.audio.clip = (AudioClip)Resources.Load(engineSoundPath);
		
		if(newId == playerCarID)
			return;
		
		
		
		// The old model goes back under modelsParent, so GetPlayerModel can find it again by tag
		// and name later.
		carObject.transform.position = Vector3.zero;
		carObject.transform.parent = modelsParent.transform;
		playerCarID = newId;
		
		
		carObject = GetPlayerModel(playerCarID);
		
		
		nitroTrails = carObject.GetComponentsInChildren<TrailRenderer>();
		carObject.transform.parent = transform;
		carObject.transform.localRotation = carObject.transform.rotation;
		carObject.transform.localPosition = new Vector3(0,0,0);
		
		nitroAttr = carObject.GetComponent<NitroAttribute>();
		moveAttr = carObject.GetComponent<MovementAttribute>();
		
		upAttr = GetComponent<UpgradeAttributes>();
		
	}

	
	public void StartSkidding(bool start){
		isSkidding = start;
	}
	
	
	/// <summary>
	/// The coroutines are started and stopped by name because StopCoroutine(string) stops only
	/// coroutines started with a string. Enabling controls destroys the PlayerAI component for
	/// good; Restart adds a new one.
	/// </summary>
	public void EnableControls(bool enable){
		controlsEnabled = enable;
		if(enable){//enable input gathering
			Destroy(pAI);
			pAI = null;
			StartCoroutine("GatherInput");
			StartCoroutine("MeasureDistances");
			
		}else{//disable input gathering
			StopCoroutine("GatherInput");
			StopCoroutine("MeasureDistances");
		}
		
	}
	
	
	
	public void RefilBoostInstantly(){
		boostAmount = maxBoost;
		SoundsManager.Instance.PlaySound(nitroFull);
	}
	
	/// <summary>
	/// Ignored while a boost runs. Otherwise it cuts any leftover boost speed at once and adds
	/// boostScratchBonus to the tank, up to maxBoost.
	/// </summary>
	public void AddBoost(){
		
		if(nowBoosting) return;
		
		currentBoost = 0; 
		boostTransfer = 0;
		
		foreach(TrailRenderer t in nitroTrails){
			t.enabled = false;
		}
		
		boostAmount += boostScratchBonus;
		
		
		if(boostAmount > maxBoost){
			boostAmount = maxBoost; 
			
			SoundsManager.Instance.PlaySound(nitroFull);
		}
	}
	
	/// <summary>
	/// Puts the car back at the start under AI control. preStart makes Update ignore input until
	/// GoStart is called.
	/// </summary>
	public void Restart(){
		
		//reset position and movement
		transform.position = initialPosition;
		transform.rotation = Quaternion.Euler(0,0,0);
		
		//reset distances
		boostDistance = 0;
		betweenLanesDistance = 0;
		slowestLaneDistance = 0;
		onGoingDistance = 0;
		
		Destroy(pAI);
		pAI = gameObject.AddComponent<PlayerAI>();
		
		//reset health
		car.Explode(false);
		
		car.MaxHP();
		physics.constraints = RigidbodyConstraints.FreezeAll;
		
		carVelocity = transform.position;
		
		controlsEnabled = true;
		isBoost = false;
		nowBoosting = false;
		currentBoost = 0;
		boostTransfer = 0;
		
		preStart = true;
	}
	
	
	/// <summary>
	/// Must run before nitro or steering work: maxBoost, boostRenewRate and totalTurn are set only
	/// here.
	/// </summary>
	public void GoStart(){
		input = 0;
		
		preStart = false;
		
		car.GoStart();
		
		boostAmount = nitroAttr.boostCapacity;
		boostRenewRate = nitroAttr.boostRefillRate;
		
		maxBoost = nitroAttr.boostCapacity;
		
		if(DataFile.instance.NitroLevel > 0){
			// Each nitro level adds 25% of the base capacity, and the tank starts full. For
			// example, capacity 100 at level 2 gives 150, and the refill rate rises by the same
			// percentage.
			maxBoost += boostAmount * 0.25f * DataFile.instance.NitroLevel ;
			boostAmount = maxBoost;
			
			boostRenewRate += boostRenewRate * 0.25f * DataFile.instance.NitroLevel;
		}
		
		MenuController.Instance.HUD.SetNitro(1);
		
		MenuController.Instance.HUD.ShowNitroPush(boostAmount >0);
		
		isSkidding = false;
		
		if(quickStart){
			car.SetUntouchable(true);
		}else{
			EnableControls(true);
		}
		
		
		lastDistance = sceneController.Distance;
		

		bonusSteering = 0;
		if(DataFile.instance.EngineLevel > 0){
			bonusSteering = upAttr.EngineSteering[DataFile.instance.EngineLevel-1];
		}
		
		//a lot of distance in the normal runner or a perfect bonus
		quickStartDist = car.QuickStartDistance;
		//if there're and upgrade bonus, increase the distance
		if(DataFile.instance.QuickLevel > 0){
			// The quick-start distance is multiplied by one plus the level. For example, 100 at
			// level 2 becomes 300.
			quickStartDist += quickStartDist * DataFile.instance.QuickLevel;
		}
		
		//reset the trail transalation rate
		foreach(TrailRenderer t in nitroTrails){
			t.enabled = false;
		}
		
		// Steering speed is the car's turnSpeed plus the engine upgrade bonus, capped at
		// maxTurnPossible. For example, 10 + 3 gives 12 with the default cap.
		totalTurn =  moveAttr.turnSpeed  + bonusSteering;
		
		if(totalTurn > maxTurnPossible) totalTurn = maxTurnPossible;
	}
	
	float totalTurn;
	
	//find the player model with the specified id
	GameObject GetPlayerModel(int id){
		for(int i=0; i<playerModels.Length; i++){
			// The name is "player_car_0" followed by the id, so id 10 looks for "player_car_010".
			// The method returns null when nothing matches.
			if(playerModels[i].name == "player_car_0" + id.ToString())
				return playerModels[i];
		}
		return null;
	}
}
