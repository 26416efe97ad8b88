/*
 * Keeps this object across scene loads, starts loading BASE_SCENE, then adds ANDROID_BASE
 * additively.
 */
using UnityEngine;

public class Preloader : MonoBehaviour {
	void Awake(){
        DontDestroyOnLoad(this);
	}

	// Use this for initialization
	void Start () {
		Application.LoadLevelAsync("BASE_SCENE");

        Application.LoadLevelAdditiveAsync("ANDROID_BASE");
    }
	}
