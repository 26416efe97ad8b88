/*
 * Holds the music source and the sound and music volume settings, reached through a static
 * Instance set in Awake. The sound setter writes to this object's AudioSource and to
 * SoundsManager, and the music setter writes to musicSource. On SceneController's first execution,
 * the first assignment to each setter is replaced by 0.5. NextMusic picks one of three looping
 * tracks at random and avoids repeating the current one.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour {
	private static MusicManager instance;
	
	private int currentTrack;
	private AudioClip musicTrack;
    public AudioSource musicSource;
    public float soundVolume = 1f;
    public float musicVolume = 1f;
    /// <summary>
    /// These flags make the half-volume override happen once per setter, not on every assignment.
    /// </summary>
    private bool soundCheck = false;
    private bool musicCheck = false;

	public static MusicManager Instance{ get { return instance; } }
    public float SoundVolume
    {
        get { return soundVolume; }
        set { 
            soundVolume = value;
            if (SceneController.Instance.firstExecution && !soundCheck)
            { // set half volume, first level
                soundVolume = 0.5f;
                soundCheck = true;
            }
            audio.volume = soundVolume; 
            SoundsManager.Instance.SetVolume(soundVolume); 
        }
    }
    public float MusicVolume { 
        get { return musicVolume; }
        set { 
            musicVolume = value;
            if (SceneController.Instance.firstExecution && !musicCheck)
            { // set half volume, first level
                musicVolume = 0.5f;
                musicCheck = true;
            }
            musicSource.volume = musicVolume; 
        }
    }
	
	// Use this for initialization
	void Awake () {
		instance = this;
		currentTrack = -1;
	}

	public void NextMusic(){
		int rand = Random.Range(0, 3);
		musicSource.Stop();
		// A repeat is avoided by stepping to the next index with wraparound: current 2 and roll 2
		// give 0. Because currentTrack starts at -1, the first pick is unrestricted.
		if(currentTrack == rand){
			rand++;
			if(rand > 2){
				rand = 0;
			}
		}
		
		switch(rand){
		case 0:	musicTrack = (AudioClip) Resources.Load("Music/end_of_the_summer-full-0325"); break;
		case 1:	musicTrack = (AudioClip) Resources.Load("Music/funk_session0312_fullversion"); break;
		case 2:	musicTrack = (AudioClip) Resources.Load("Music/on-the-fly_0214_fullversion"); break;
		}
		
		currentTrack = rand;
		musicSource.clip = musicTrack;
		musicSource.volume = musicVolume;
		musicSource.loop = true;
		musicSource.Play();
	}
}
