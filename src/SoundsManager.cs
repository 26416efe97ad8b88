using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Class manages sounds in game.
/// </summary>
public class SoundsManager : MonoBehaviour {

	//files with accident sounds
	public List<AudioClip> accidentClips;
	//breaks files list
	public List<AudioClip> breaksClip;
	//clung files list
	public List<AudioClip> clungClip;
	//horns files list
	public List<AudioClip> trafficHorn;
	//aux gameobjects to sounds
	List<GameObject> soundsHelper;
	
	//maximum instances of sounds
	int maxSoundHelpers = 3;
	int iterator;
	GameObject camListener;

	private static SoundsManager instance;
	
	/// <summary>
	/// Gets the instance of SoundsManager class.
	/// </summary>
	/// <value>
	/// Instance of SoundsManager class.
	/// </value>
	public static SoundsManager Instance
	{
		get { return instance; }
	}
	
	void Awake () 
	{
        instance = this;
		accidentClips = new List<AudioClip>();
		breaksClip = new List<AudioClip>();
		clungClip = new List<AudioClip>();
		trafficHorn = new List<AudioClip>();
		soundsHelper = new List<GameObject>();
		
		camListener = GameObject.Find("Main Camera");
		
		LoadClips();
		
		for (int i=0;i<maxSoundHelpers;i++)
		{
			GameObject soundEntity = new GameObject("SoundEntity_" + i.ToString("00"));
			soundEntity.AddComponent<AudioSource>();			
			soundEntity.audio.rolloffMode = AudioRolloffMode.Custom;
            soundEntity.audio.spread = 360;
			soundEntity.transform.localPosition = Vector3.zero;
			soundsHelper.Add(soundEntity);
		}
	}
	
	/// <summary>
	/// Sets volume to every sound aux object.
	/// </summary>
	/// <param name='volume'>
	/// Volume: 0.0f -1.0f.
	/// </param>
	public void SetVolume(float volume)
	{
		for (int i=0; i<maxSoundHelpers; i++)
		{
			soundsHelper[i].audio.volume = volume;
		}
		// Police siren AudioSources
		SceneController.Instance.carCtrl.audio.volume = volume;
		SceneController.Instance.heliCtrl.audio.volume = volume;
		SceneController.Instance.policeCtrl.audio.volume = volume;
	}
	
	/// <summary>
	/// Plays the sound in camera listener.
	/// </summary>
	/// <param name='clip'>
	/// Clip.
	/// </param>
	public void PlaySound(AudioClip clip)
	{
		soundsHelper[iterator].audio.clip = clip;
		soundsHelper[iterator].audio.volume = MusicManager.Instance.soundVolume;
		soundsHelper[iterator].transform.position 
				= camListener.transform.position 
				+ new Vector3(1f,-1f,0);
		soundsHelper[iterator].transform.parent 
				= camListener.transform;
		
		soundsHelper[iterator].audio.Play();
		IncrementIterator();
	}
	
	/// <summary>
	/// Spawns the sound in suitable place and with suitable attributes.
	/// </summary>
	/// <param name='spawnPos'>
	/// Spawn position.
	/// </param>
	/// <param name='type'>
	/// Type of the sound to spawn.
	/// </param>
	public void SpawnSound(Vector3 spawnPos, SoundType type)
	{
		soundsHelper[iterator].audio.volume = 
				MusicManager.Instance.soundVolume;
		soundsHelper[iterator].transform.parent = null;
		soundsHelper[iterator].transform.position = spawnPos;
		switch (type)
		{
			case SoundType.accident:
				soundsHelper[iterator].audio.clip = GetRandomAccident();
				break;
			case SoundType.breaks:
				soundsHelper[iterator].audio.clip = GetRandomBreaks();
				break;
			case SoundType.clung:
				soundsHelper[iterator].audio.clip = GetRandomClung();
				break;
			case SoundType.horn:
				soundsHelper[iterator].audio.clip = GetRandomHorn();
				break;
		}
		soundsHelper[iterator].audio.Play();
		IncrementIterator();
	}
	
	void IncrementIterator()
	{
		iterator++;
		if (iterator >= maxSoundHelpers)
			iterator = 0;
	}
	
	public AudioClip GetRandomHorn()
	{
		int randomIndex = Random.Range(0,trafficHorn.Count);
		return trafficHorn[randomIndex];
	}
	
	public AudioClip GetRandomBreaks()
	{
		int randomIndex = Random.Range(0,breaksClip.Count);
		return breaksClip[randomIndex];
	}
	
	public AudioClip GetRandomClung()
	{
		int randomIndex = Random.Range(0,clungClip.Count);
		return clungClip[randomIndex];
	}
	
	public AudioClip GetRandomAccident()
	{
		int randomIndex = Random.Range(0,accidentClips.Count);
		return accidentClips[randomIndex];
	}
	
	/// <summary>
	/// Loads clips to lists, called in awake
	/// </summary>
	void LoadClips()
	{
		// load crashes
		for (int i=1;i<=5;i++)
		{
			accidentClips.Add((AudioClip)Resources.Load("Sounds/CarAccident/car_crash_0" + i.ToString()));
		}
		
        for (int i = 1; i <= 3; i++)
        {
            breaksClip.Add((AudioClip)Resources.Load("Sounds/CarAccident/car_drift_0" + i.ToString()));
        }

        breaksClip.Add((AudioClip)Resources.Load("Sounds/CarAccident/car_drift_01_short"));
        breaksClip.Add((AudioClip)Resources.Load("Sounds/CarAccident/car_drift_02_short"));

        for (int i = 1; i <= 4; i++)
        {
            clungClip.Add((AudioClip)Resources.Load("Sounds/CarAccident/metal_clung" + i.ToString()));
        }
		
		// load horns
		for (int i=1;i<=3;i++)
		{
            trafficHorn.Add((AudioClip)Resources.Load("Sounds/TrafficCars/car_horn_0" + i.ToString()));		
		}
    }
}
