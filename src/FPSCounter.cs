/*
 * Shows a frames-per-second readout on screen. It averages each frame's timeScale / deltaTime over
 * updateInterval seconds and refreshes the displayed value at the end of each interval.
 */
using UnityEngine;

public class FPSCounter : MonoBehaviour
{
	float accum = 0.0f ;
	int frames = 0 ;
	/// <summary>
	/// This starts at 0, so the first Update publishes a value after a single frame.
	/// </summary>
	float timeleft ;
	float fps = 0.0f ;
	public float updateInterval = 0.5f ;
	void Awake ()
	{
		DontDestroyOnLoad( this ) ;
		useGUILayout = false;
	}
	void OnGUI () 
	{
		GUI.Label( new Rect( 10, Screen.height/2, 400, 100), "FPS: " + fps.ToString() ) ; 
	}
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		timeleft -= Time.deltaTime ;
		accum += Time.timeScale/Time.deltaTime ;
		++frames ;
		
		if( timeleft <= 0.0 )
		{
			// For example, 30 frames at 1/60 s each with a timeScale of 1 accumulate 1800, which
			// gives 60.
			fps = accum / frames;
			timeleft = updateInterval ;
			accum = 0.0f ;
			frames = 0 ;
		}
	}
}
