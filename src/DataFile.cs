/*
 * Keeps the player's progress in one static instance and persists it to PlayerPrefs. Every
 * property setter writes its value to storage immediately. Load reads all values back, including
 * music volumes and the control scheme, which live on MusicManager and SceneController, so those
 * instances must exist before it runs. Save writes most fields again, but car ownership and the
 * tutorial counters are stored only through their own setters and SetCarBought.
 */
using UnityEngine;

public class DataFile {
	private int maxDistance;
	private int totalCoins;
	private int magnets;
	private int secondChances;
	private int quickStarts;
	private int engineLevel;
	private int healthLevel;
	private int magnetLevel;
	private int quickLevel;
	private int nitroLevel;
	private int selectedCar;
	private bool adsDisabled;
	private bool likeUs;

	private int nitroTutorial;
	private int swipeTutorial;
	private int buttonTutorial;
	private int accelTutorial;


	private bool buttonsVisible;

	private int nitroBlockade;

	/// <summary>
	/// There are eight cars with ids 0 to 7. Range checks elsewhere use these fixed bounds, not the
	/// array length.
	/// </summary>
	private bool[] carStatus = new bool[8];
	/// <summary>
	/// The constructor runs from the static initializer of instance. It marks car 0 as owned and
	/// saves Car0 as 1, so a later Load finds car 0 owned unless PlayerPrefs was cleared in
	/// between.
	/// </summary>
	private DataFile() {
		instance = this;
		for (int i=0; i<8; i++) {
			if (i == 0) {
				carStatus[i] = true;
				SetCarBought(0);
			}
			else
				carStatus[i] = false;
		}
	}

	public static DataFile instance = new DataFile();
	public static DataFile Instance { get { return instance; } }

	public int NitroBlockade {
		get { return nitroBlockade; }
		set { nitroBlockade = value; SaveIntValue("NitroBlockade", nitroBlockade); }
	}

	public bool GetCarStatus(int id) {
		// Ids outside 0 to 7 return false instead of throwing.
		if (id < 0 || id > 7) return false;
		return carStatus[id];
	}

	public void SetCarBought(int id) {
		// Out-of-range ids are ignored without any error.
		if (id < 0 || id > 7) return;
		carStatus[id] = true;
		SaveIntValue("Car" + id, 1);
	}

	/// <summary>
	/// This returns the sum of the five upgrade levels, not a count of upgrades bought. For
	/// example, levels 2, 1, 0, 3 and 0 give 6.
	/// </summary>
	public int UpgradesOwned() {
		int result = 0;
		result += engineLevel;
		result += healthLevel;
		result += magnetLevel;
		result += quickLevel;
		result += nitroLevel;
		return result;
	}
	public int CarsOwned() {
		int result = 0;
		for (int i=0; i<carStatus.Length; i++) {
			if (carStatus[i])
				result++;
		}
		return result;
	}

	public bool LikeUs {
		get { return likeUs; }
		set { likeUs = value; SaveIntValue("LikeUs", (likeUs? 1 : 0)); }
	}
	public bool AdsDisabled {
		get { return adsDisabled; }
		set { adsDisabled = value; SaveIntValue("AdsDisabled", (adsDisabled? 1 : 0)); }
	}
	public int SelectedCar {
		get { return selectedCar; }
		set { selectedCar = value; SaveIntValue("SelectedCar", selectedCar); }
	}
	public bool ButtonsVisible {
		get { return buttonsVisible; }
		set { buttonsVisible = value; SaveIntValue("ButtonsVisible", (buttonsVisible ? 1 : 0)); }
	}

	public int TotalCoins {
		get { return totalCoins; }
	    set { totalCoins = value; SaveIntValue("TotalCoins", totalCoins); }
	}
	public int MaxDistance {
		get { return maxDistance; }	
	    set { maxDistance = value; SaveIntValue("MaxDistance", maxDistance); }
	}
	public int Magnets {
		get { return magnets; }
		set { magnets = value; SaveIntValue("Magnet", magnets); }
	}
	public int QuickStarts {
		get { return quickStarts; }
		set { quickStarts = value; SaveIntValue("QuickStart", quickStarts); }
	}
	public int SecondChances {
		get { return secondChances; }
		set { secondChances = value; SaveIntValue("SecondChance", secondChances); }
	}
	public int EngineLevel {
		get { return engineLevel; }
		set { engineLevel = value;  SaveIntValue("EngineLevel", engineLevel);}
	}
	public int HealthLevel {
		get { return healthLevel; }
		set { healthLevel = value; SaveIntValue("HealthLevel", healthLevel); }
	}
	public int MagnetLevel {
		get { return magnetLevel; }
		set { magnetLevel = value; SaveIntValue("MagnetLevel", magnetLevel); }
	}
	public int QuickLevel {
		get { return quickLevel; }
		set { quickLevel = value; SaveIntValue("QuickLevel", quickLevel); }
	}
	public int NitroLevel {
		get { return nitroLevel; }
		set { nitroLevel = value; SaveIntValue("NitroLevel", nitroLevel); }
	}

	public int NitroTutorial {
		get { return nitroTutorial; }
		set { nitroTutorial = value; SaveIntValue("NitroTutorial", nitroTutorial); }
	}
	public int SwipeTutorial {
		get { return swipeTutorial; }
		set { swipeTutorial = value; SaveIntValue("SwipeTutorial", swipeTutorial); }
	}
	public int ButtonTutorial {
		get { return buttonTutorial; }
		set { buttonTutorial = value; SaveIntValue("ButtonTutorial", buttonTutorial); }
	}
	public int AccelTutorial {
		get { return accelTutorial; }
		set { accelTutorial = value; SaveIntValue("AccelTutorial", accelTutorial); }
	}

	public void SetResults(int distance, int coins) {
		// Coins always accumulate, but the best distance is raised only by a strictly greater run,
		// and only then is a score submitted. Both values are saved on every call.
		totalCoins += coins;
		if (distance > maxDistance) {
			maxDistance = distance;
			HeyZap.SubmitScore(maxDistance, "meters", "distance");
		}
		SaveIntValue("MaxDistance", maxDistance);
		SaveIntValue("TotalCoins", totalCoins);
	}

	void LeaderboardScoreUpdated(bool sucess) {
		if(sucess)
			Debug.Log("Score updated");
		else
			Debug.Log("Score update failed");
	}
	
	public void Load() {
		MusicManager.Instance.MusicVolume = LoadFloatValue("MusicVolume");
		MusicManager.Instance.SoundVolume = LoadFloatValue("SoundVolume");
		// On the first execution, the volumes just assigned are written back, and ButtonsVisible
		// is defaulted to 1 before it is read further down in this method.
		if (SceneController.Instance.firstExecution) {
			SaveFloatValue("MusicVolume", MusicManager.Instance.MusicVolume);
			SaveFloatValue("SoundVolume", MusicManager.Instance.SoundVolume);
			SaveIntValue("ButtonsVisible", 1);
		}

		maxDistance = LoadIntValue("MaxDistance");
		totalCoins = LoadIntValue("TotalCoins");
		secondChances = LoadIntValue("SecondChance");
		magnets = LoadIntValue("Magnet");
		quickStarts = LoadIntValue("QuickStart");
		engineLevel = LoadIntValue("EngineLevel");
		healthLevel =  LoadIntValue("HealthLevel");
		magnetLevel = LoadIntValue("MagnetLevel");
		quickLevel =  LoadIntValue("QuickLevel");
		nitroLevel = LoadIntValue("NitroLevel");
		selectedCar = LoadIntValue("SelectedCar");
		
		nitroTutorial= LoadIntValue("NitroTutorial");
		swipeTutorial = LoadIntValue("SwipeTutorial");
		buttonTutorial = LoadIntValue("ButtonTutorial");
		accelTutorial = LoadIntValue("AccelTutorial");
		
		// Flags are stored as 1 or 0. Any other stored integer, including a missing key that reads
		// as 0, loads as false.
		likeUs = LoadIntValue("LikeUs") == 1;
		adsDisabled = (LoadIntValue("AdsDisabled") == 1 ? true : false);
		
		for (int i=0; i<8; i++) {
			carStatus[i] = (LoadIntValue("Car"+i) == 1 ? true : false);
		}

		// The stored integer is cast directly to ControlType, so a missing key gives the enum
		// member whose value is 0.
		SceneController.Instance.playerCtrl.Controls = (ControlType)LoadIntValue("ControlsType");
		buttonsVisible = LoadIntValue("ButtonsVisible")  == 1;
		nitroBlockade = LoadIntValue("NitroBlockade");
	}
	/// <summary>
	/// The tutorial counters and the Car keys are not written here. They persist only through their
	/// setters and SetCarBought.
	/// </summary>
	public void Save() {
		SaveFloatValue("MusicVolume", MusicManager.Instance.MusicVolume);
		SaveFloatValue("SoundVolume", MusicManager.Instance.SoundVolume);

		SaveIntValue("ControlsType", (int)SceneController.Instance.playerCtrl.Controls);

		SaveIntValue("MaxDistance", maxDistance);
		SaveIntValue("TotalCoins", totalCoins);
		SaveIntValue("SecondChance", secondChances);
		SaveIntValue("Magnet", magnets);
		SaveIntValue("QuickStart", quickStarts);
		SaveIntValue("EngineLevel", engineLevel);
		SaveIntValue("HealthLevel", healthLevel);
		SaveIntValue("MagnetLevel", magnetLevel);
		SaveIntValue("QuickLevel", quickLevel);
		SaveIntValue("NitroLevel", nitroLevel);
		SaveIntValue("SelectedCar", selectedCar);

	
		SaveIntValue("LikeUs", likeUs ? 1 : 0);
		SaveIntValue("AdsDisabled", adsDisabled ? 1 : 0);
		SaveIntValue("ButtonsVisible", buttonsVisible ? 1 : 0); 

		SaveIntValue("NitroBlockade", nitroBlockade);

	}

	public void SaveFloatValue(string name, float val) {
		PlayerPrefs.SetFloat(name, val);
	}
	
	public float LoadFloatValue(string name) {
		return PlayerPrefs.GetFloat(name);
	}
	
	public void SaveIntValue(string name, int val) {
		PlayerPrefs.SetInt(name, val);
	}
	
	public int LoadIntValue(string name) {
		return PlayerPrefs.GetInt(name);
	}
	/// <summary>
	/// This clears every PlayerPrefs key, including ones used outside this class such as OwnAdvert.
	/// The in-memory fields keep their values until Load runs.
	/// </summary>
	public void DeleteAll() {
		PlayerPrefs.DeleteAll();
	}
}
