using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Represents main game manager class.
/// </summary>
public class SceneController : MonoBehaviour 
{
	#region Fields
	
	/// <summary>
	/// Car controller script.
	/// </summary>
	public CarController carCtrl;
	
	/// <summary>
	/// Player controller script.
	/// </summary>
	public PlayerController playerCtrl;
	
	/// <summary>
	/// Heli controller script.
	/// </summary>
	public HeliController heliCtrl;
	
	/// <summary>
	/// Police controller script.
	/// </summary>
	public PoliceCarController policeCtrl;
	
	/// <summary>
	/// Tile manager sript.
	/// </summary>
	public MapTileController mapsCtrl;
	
	/// <summary>
	/// The cars controller script.
	/// </summary>
	public CivilCarsController carsCtrl;
	
	/// <summary>
	/// The coins track script.
	/// </summary>
	public TrackCoinsController coinsCtrl;
	
	/// <summary>
	/// The HP controller script.
	/// </summary>
	public TrackHPController hpCtrl;
	
	/// <summary>
	/// The police blockade object.
	/// </summary>
	public PoliceBlockade blockade;
	
	/// <summary>
	/// Hummer controller script.
	/// </summary>
	public HummerController hummer;
		
	/// <summary>
	/// Friend's Best prefabs.
	/// </summary>
	public GameObject friendBest;
	/// <summary>
	/// The avatars material.
	/// </summary>
	public Material friendPictureMaterial;
		
	/// <summary>
	/// Default avatar's picture.
	/// </summary>
	public Texture2D defaultPicture;
	
	/// <summary>
	/// Record beating sound clip.
	/// </summary>
	AudioClip recordSound;
	
	/// <summary>
	/// The ads controller script.
	/// </summary>
	public AdvertsController gameAds;
	
	#endregion
	
	#region Singletone
	private static SceneController instance;

	public static SceneController Instance
	{
		get { return instance; }
	}
	#endregion
	
	#region Properties
	public float CurrentSpeed
	{
		get { return racingSpeed; }
	}

	public float DistanceDelta
	{
		get { return distanceDelta; }
	}

	public float Distance
	{
		get { return raceDistance; }
	}

	public bool IsSecondChance
	{
		get { return !secondChance; }
	}

	public float StartPosition
	{
		get { return initialPos; }
	}

	public int SpeedLevel
	{
		get { return speedLevel; }
	}
	#endregion

	//Indicates first game execution.
	public bool firstExecution = false;
	
	//Indicates if player is dead.
	public bool isDead;
	
	bool secondChance = true;
	bool preStart = true;
	public bool byPolice = false;
	
	// Speed
	private int speedLevel; // 0 = default, no speed-ups
	public float increaseSpeed = 5f;
	public float maxIncreasedSpeed = 20f;
	public float maxSpeedIncrease = 1f;
	private float tempIncrease = 5f;
	public float racingSpeed = 0f;
	private float startSpeed;
	private float initialPos;
	private float speedIncrease;
	public float SpeedValue;
	private float tempQuickStart;
	public bool isCloseMiss = false;

	float raceDistance;
	float distanceDelta;
	float lastDistance;
	
	public bool resetSave = false;
	public bool resetChallengesData = false;
	
	bool preloaderDestroyed = false;
		
	#region Callbacks
	void Awake () 
	{
		instance = this;			
		friendBest = GameObject.Find("FriendBest");
		recordSound = GameObject.Find("Bonus").
					GetComponent<Roulette>().bonusStart;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;	
	}
	// Use this for initialization
	void Start () 
	{        
		if (resetSave)
			DataFile.instance.DeleteAll();
		
		//Check if first execution of game to make few settings
		firstExecution = (PlayerPrefs.GetInt("FirstExecution") == 0);		
		if (firstExecution)
			PlayerPrefs.SetInt("FirstExecution", 1);
		
		// Load start speed
		startSpeed = playerCtrl.StartingSpeed;
        
		// Load helicopter
		AddHeli();
		
		// Load police
		AddPolice();	

		// Load Hummer
		AddHummer();
		
		// Load data from data file
		DataFile.instance.Load();
		
		// Particle controller - create particle emitters
		ParticlesController pController = new ParticlesController();
		pController.Initialize();
		
		// Change car for one from current settings
		playerCtrl.ChangeCar(DataFile.instance.SelectedCar);		
		
		// Chnallanges - initial settings
		ChallengesManager.Instance.Initialize();
		
		// Base speed
		racingSpeed = startSpeed + speedIncrease;
		
		// Play music
		MusicManager.Instance.NextMusic();
		Resources.UnloadUnusedAssets();
        Resources.UnloadUnusedAssets();
	}

	// Update is called once per frame
	void Update () 
	{	
		transform.position = playerCtrl.transform.position;
		if (!isDead)
		{
			//BASIC SPEED LOGIC
			SpeedValue = startSpeed + speedIncrease;
			racingSpeed = startSpeed + speedIncrease;
			
			if (!preStart)
			{
				if (playerCtrl.QuickStart)
				{
					racingSpeed += carCtrl.quickStartTurbo;
					tempQuickStart = carCtrl.quickStartTurbo;
				}
				else
				{
					if (tempQuickStart > 0.1f)
					{
						// Increase temp and racingSpeed
						tempQuickStart *= 0.9f;
						racingSpeed += tempQuickStart;
					}
				}
				
				//Get & Update Distance
				raceDistance = playerCtrl.transform.position.x - initialPos;
				distanceDelta = raceDistance - lastDistance;
				lastDistance = raceDistance;	
				MenuController.Instance.HUD.SetDistance((int)raceDistance);

				// Check challenges
				ChallengesManager.Instance.UpdateChallanges();
			}
		}
		else
		{
			//DEAD, RACINGSPEED DROP-DOWN
			racingSpeed *= 0.95f;
		}
	}	
	#endregion
	
	#region Other stuff

	//Pause game
	public void Pause()
    {
        Time.timeScale = 0.000001f;
		
		//set menus
		MenuController.Instance.HUD.Pause();
        MenuController.Instance.ShowPause(true);
		MenuController.Instance.ShowChallenges(true);
		MenuController.Instance.pause.SetStats((int)Distance, carCtrl.CoinsCollected);			
	}		
	
	// Leave paused game to menu
	public void PauseToMenu()
	{
		MenuController.Instance.HUD.PauseToMenu();
		MenuController.Instance.ShowPause(false);
		Restart();
		Time.timeScale = 1f;
	}	
		
	//Put game off pause
	public void Unpause()
	{
		MenuController.Instance.ShowPause(false);
		MenuController.Instance.ShowChallenges(false);
		MenuController.Instance.HUD.Unpause();
		Time.timeScale = 1f;
	}
	
	/// <summary>
	/// Load and set consecutive lightmaps on game start.
	/// </summary>
	void SetLightmaps() 
    {
    	var lightmaps = LightmapSettings.lightmaps;
		LightmapData lightmapData = new LightmapData();        
		for (var i = 0; i < lightmaps.Length; i++) 
		{
			lightmapData.lightmapFar = (Texture2D)Resources.Load("Levels/Lightmaps/LightmapFar-" + i);
    		lightmaps[i] = lightmapData;
            lightmapData = new LightmapData();
		}
            LightmapSettings.lightmaps = lightmaps;
    }

	void AddHeli()
	{
		GameObject heliRes = (GameObject)Instantiate(
				Resources.Load("Helicopter/Heli01"));
		heliRes.transform.Rotate(new Vector3(15f, 90f, 0));
		heliRes.transform.position = playerCtrl.transform.position + 
			new Vector3(-10f, 12f, Random.Range(-2, 4));
		heliCtrl = heliRes.AddComponent<HeliController>();
	}
	
	void AddHummer()
	{	
		GameObject hummerRes = (GameObject)Instantiate(
			Resources.Load("Cars/Police_hummer"));
		hummer = hummerRes.GetComponent<HummerController>();
	}
	
	/// <summary>
	/// Adds police car object.
	/// </summary>
	void AddPolice()
	{		
		GameObject policeRes = (GameObject)Instantiate(
			Resources.Load("Cars/Police"));
		BoxCollider policeFrontBox;
		policeFrontBox = policeRes.AddComponent("BoxCollider") 
			as BoxCollider;
		policeFrontBox.isTrigger = false;
		policeFrontBox.enabled = false;
		policeFrontBox.size = new Vector3(3.12f,1f,1.34f);
		policeFrontBox.center = new Vector3(0.48f,0.48f,0f);
		Rigidbody policeRigidbody;
		policeRigidbody = policeRes.AddComponent("Rigidbody") 
			as Rigidbody;
		policeRigidbody.isKinematic = true;
		policeRigidbody.useGravity = false;
		policeRigidbody.transform.parent = policeRes.transform;
		policeRigidbody.constraints = RigidbodyConstraints.FreezeAll;
		policeRigidbody.collisionDetectionMode = 
			CollisionDetectionMode.Continuous;
		policeRigidbody.drag = 1f;
		policeRigidbody.angularDrag = 1f;
		policeRigidbody.Sleep();
		policeCtrl = policeRes.GetComponent<PoliceCarController>();
		policeRes.transform.position = new Vector3(
			0,GameObject.Find("PlayerStart").transform.position.y,0);
		policeRes.layer = (int) LayersController.Layers.ChasingPolice;
	}
	
	/// <summary>
	/// Actions on start game 
	/// </summary>
	public void StartGame() 
	{
		//Check if user has paid game (without ads)
		if(!DataFile.instance.AdsDisabled)
		{
			AdsManager.AutoHideBanner();
		}
		else
		{			
			AdsManager.HideBanner();
		}

		MenuController.Instance.HUD.ShowSlots(false);
		MenuController.Instance.HUD.ShowSecondChance(false);
		MenuController.Instance.HUD.ShowBonusResult(false);
		
		//Initial setting
		preStart = false;
		secondChance = true;		
		speedIncrease = 0f;
		startSpeed = playerCtrl.StartingSpeed;
		if (heliCtrl != null)
		{
			if (heliCtrl.hAI != null)
				heliCtrl.hAI.withdraw = true;
		}		
		byPolice = false;
		initialPos = playerCtrl.gameObject.transform.position.x;
		tempIncrease = increaseSpeed;
		
		//Setting on every controller object
		mapsCtrl.GoStart();
		playerCtrl.GoStart();
		policeCtrl.GoStart();
		if (hummer != null)
			hummer.GoStart();
		speedLevel = 0;

		// engines update
		if (DataFile.instance.EngineLevel > 0)
		    startSpeed += playerCtrl.
						GetComponent<UpgradeAttributes>().
						EngineSpeed[DataFile.instance.EngineLevel-1];

		// Disable new/finished chalenges
		MenuController.Instance.challenges.DisableNew();
		
        //Start Tutorial
        MenuController.Instance.tutorial.CheckTutorialToDisplay();		
		
		//starts new session
		ChallengesManager.Instance.RestartChallenges();
		
		// play music
		MusicManager.Instance.NextMusic();
		
		// ready for race
		racingSpeed = startSpeed + speedIncrease;
		
		//Move Friends Best
		if(friendBest!=null)
		{
			friendBest.transform.position = new Vector3(0f,-15.18f,37f);
		}
	}	
	#endregion

    void detectShaders() {
        var shaders = new List<Shader>();
        var objects = FindObjectsOfType(typeof(UnityEngine.Transform));
        foreach (Transform o in objects) {
            if (o.renderer != null) {
                foreach (Material m in o.renderer.sharedMaterials) {             
                    if ( m != null && !shaders.Contains(m.shader)) {
                        shaders.Add(m.shader);
                    }                   
                }
            }
        }

        Debug.Log("Shaders total: " + shaders.Count);
        for (int i = 0; i < shaders.Count; i++) {
            Debug.Log("Shader[" + i + "] = " + shaders[i].name);
        }
    }

    IEnumerator switchShaders() {
        yield return 0;//otherwise objects get not instantiated yet

        while (true) {  
            var objects = FindObjectsOfType(typeof(UnityEngine.Transform));        
            foreach (Transform o in objects) {
                if (o.renderer != null) {
                    foreach (Material m in o.renderer.sharedMaterials) {             
                        if (    m != null &&
                                m.shader.name != "Mobile/Diffuse" &&
                                m.shader.name != "Self-Illumin/Diffuse" &&
                                m.shader.name != "Particles/Additive" &&
                                m.shader.name != "Transparent/Diffuse" &&
                                m.shader.name != "Toon/Basic") {
                            m.shader = Shader.Find("Mobile/Diffuse");
                        }
                    }
                }
            }
            detectShaders();
            yield return new WaitForSeconds(5);
        }
    }
	
	#region Start/Restart/Retry
	/// <summary>
	/// Restart race.
	/// </summary>
	public void Restart () 
    {
		//Restart elements
		carsCtrl.Restart();
		mapsCtrl.Restart();				
		MenuController.Instance.HUD.ResetButtons();
		
		//variables
		isDead = false;
		raceDistance = 0;
		lastDistance = 0;
		startSpeed = 10f;
		speedIncrease = 0f;
		racingSpeed = startSpeed + speedIncrease;
		
		//Just as new game, game date
		heliCtrl.Restart(); 
		playerCtrl.Restart();	
		StartCoroutine(ParticlesController.instance.Reset());
		
		//resets coins and HP
		coinsCtrl.Reset();
		hpCtrl.Reset();
		blockade.Reset();
		hummer.Reset();
		
		//runs only preStart phase
		preStart = true;
	}

    //after accept challanges results
	public void TryAgain()
	{
        //Restart
		Restart();
		MenuController.Instance.ShowHUD(true);
        MenuController.Instance.ShowChallenges(false);
        StartGame();
	}

	/// <summary>
	/// Restart all game elements and check for challanges to update.
	/// </summary>
	public void Retry() 
    {
		//Check for paid game
		if(!DataFile.instance.AdsDisabled)
			AdsManager.ShowBanner();
		
		// Update challanges
		ChallengesManager.Instance.CheckChallengesFinish();		
		DataFile.instance.SetResults((int)raceDistance, carCtrl.CoinsCollected);		
		byPolice = false;
		policeCtrl.StopPolice();

		//continues with ads
		AfterAds();
	}
	
	IEnumerator DisplayAds()
	{
		yield return 0;
		yield return new WaitForSeconds(1.0f);
        MenuController.Instance.ShowHUD(false);
		gameAds.DisplayAdvert();
	}
	
	/// <summary>
	/// Date to do after ads shown.
	/// </summary>
    public void AfterAds()
	{	
		if (!MenuController.Instance.shopInfo.CheckToShow())
		{			
			//If not shopinfo show
			StartCoroutine(ResetAfter());
		}
		else
		{
			//hide hud
			MenuController.Instance.ShowHUD(false);
		}
	}
	
	/// <summary>
	/// Performs after shown shopinfo as second chance.
	/// </summary>
	/// <param name='gotoShop'>
	/// If user wants to see shop - then set true
	/// </param>
	public void AfterShopInfo(bool gotoShop, int shop)
	{
		if (!gotoShop)
		{
			StartCoroutine(ResetAfter());
		}
		else
		{
			Instance.Restart();
			
			// Show panel of selected shop
			MenuController.Instance.shop_scroll.Show();
			if (shop == 0) //coins
				MenuController.Instance.shop.ShowPanel(2);
			else if (shop == 1) //money
				MenuController.Instance.shop.ShowPanel(0);
		}
	}

	IEnumerator ResetAfter()
	{
		yield return 0;
		MenuController.Instance.ShowHUD(false);
		MenuController.Instance.ShowChallenges(true);
		MenuController.Instance.challenges.PerformUpdate(true);
	}
	
	/// <summary>
	/// After challanges update menu displays.
	/// </summary>
	public void ContinueAfterChallangesUpdate()
	{
		MenuController.Instance.ShowTryAgain(true);
		MenuController.Instance.
			SetTryAgainStats((int)raceDistance, carCtrl.CoinsCollected);
	}
	#endregion
	
	#region Increase speed
	/// <summary>
	/// Increase speed in game.
	/// </summary>
	public void IncreaseSpeed()
	{
		speedLevel++;
		StartCoroutine(SpeedUpMsg());   
		if(speedIncrease > maxIncreasedSpeed)
			tempIncrease = maxSpeedIncrease;
		else
			tempIncrease = increaseSpeed;
		speedIncrease += tempIncrease;
		racingSpeed = startSpeed + speedIncrease;
	}

	IEnumerator SpeedUpMsg()
	{
		yield return 0;
		MenuController.Instance.HUD.SetBonusResult(
				"Speed Up! \r\nLevel " + speedLevel);
				MenuController.Instance.HUD.ShowBonusResult(true);
		
		yield return new WaitForSeconds(2.0f);
		
		MenuController.Instance.HUD.ShowBonusResult(false);
	}
	#endregion
	
	#region Second chance - gives additional chance to move on
	/// <summary>
	/// Gives option to survive. Pay for Secondchance.
	/// </summary>
	public void SecondChance()
	{
		if (secondChance)
        {
		    DataFile.instance.TotalCoins -= 300;
			MenuController.Instance.HUD.ShowSecondChance(false);
            ChallengesManager.Instance.CheckChallengesShop("SecondChance");
		}
        secondChance = false;			
		policeCtrl.FreezePolice(false);	
		MenuController.Instance.HUD.ShowSecondChance(false);
		playerCtrl.physics.constraints = RigidbodyConstraints.FreezeAll;
		playerCtrl.physics.isKinematic = false;		
		playerCtrl.transform.position = new Vector3(
			playerCtrl.transform.position.x,
			playerCtrl.transform.position.y,
			GameObject.Find("PlayerStart").transform.position.z);
		playerCtrl.EnableControls(true);
		carCtrl.SecondChance();
		isDead = false;
		racingSpeed = startSpeed + speedIncrease;
		//Restart riding enemies
		carsCtrl.StartSpawn();
	}
	#endregion
	
	
	#region Player Death
	/// <summary>
	/// Called when player character dies.
	/// </summary>
	/// <param name='police'>
	/// indicates player was shooted by police.
	/// </param>
	public void PlayerDead(bool police) 
    {
		if (isDead)
		    return;
			
		//indicates end of game
		isDead = true;
		byPolice = police;
		MenuController.Instance.HUD.SetHP(0);
		
		if(byPolice)
		{
			carCtrl.Explode(true);
		}
		
		//Destroy roulette
		GameObject rouletteObj = GameObject.Find("Bonus");
		if (rouletteObj != null)
		{
			if (rouletteObj.GetComponent<Roulette>() != null)
				rouletteObj.GetComponent<Roulette>().KillRoulette();
		}
		
		carsCtrl.PauseSpawn();
		heliCtrl.PlayerDead();
		
		if (secondChance)
		{
			if (DataFile.instance.SecondChances > 0) //paid secondChances
			{
				MenuController.Instance.HUD.StartSecondchance(true);
				carsCtrl.FreezeTraffic(true);
				policeCtrl.FreezePolice(true);
				secondChance = false;
			}
			else if (DataFile.Instance.TotalCoins >= 300) //enough coins to 2ndChance
			{
				MenuController.Instance.HUD.StartSecondchance(false);
				carsCtrl.FreezeTraffic(true);
				policeCtrl.FreezePolice(true);
			}
			else 
			{
				policeCtrl.FreezePolice(false);
				Retry();
			}
		}
		else
		{
			policeCtrl.StopPolice();
			Retry();
		}
	}
	#endregion
		
	#region Preloader Destroy
	/// <summary>
	/// Destroys loading indicator prefab after game is loaded
	/// and preloader after timeout.
	/// </summary>
	public IEnumerator DestroyPreloader()
	{		
		if(preloaderDestroyed)
			yield break;
		
		preloaderDestroyed = true;
		
		//timeout to wait before destroy preloader screen
        if(QualityManager.Instance.CurrentQuality == QualityManager.Quality.High)
			yield return new WaitForSeconds(2.0f);
		else
			yield return new WaitForSeconds(4.0f);
            		
		//hide preloader		
		GameObject go = GameObject.Find("Preloader");
		if (go != null)
			Destroy(go);
				
		//hides loading indicator
		go = GameObject.Find("LoadingIndicator");
		if (go != null)
			Destroy(go);
		
		//destroys adverts object
		go = GameObject.Find("Adverts");
		if (go != null)
			Destroy(go);	

		StartCoroutine(MenuController.Instance.ShowBegin());
		
		//show banner with ads
		if(DataFile.instance.LoadIntValue("AdsDisabled") != 1)
			AdsManager.ShowBanner();
	}
	#endregion	
}
