/*
 * Picks a quality tier once in Awake, applies it to Unity's quality settings, and exposes it
 * through a persistent static instance. detectAndroid chooses High when either screen side exceeds
 * 1024 pixels and Low otherwise: 1280x720 is High and 1024x768 is Low. High selects quality index
 * 3 and Low selects 2, and the chosen level's name is logged.
 */
using UnityEngine;

public class QualityManager : MonoBehaviour {
    private static QualityManager instance;

    private Quality qualityLevel = Quality.High;

    public static QualityManager Instance { get { return instance; } }

    public Quality CurrentQuality { get { return this.qualityLevel; } }

    public enum Quality
    {
        Low = 1,
        High = 2,
    }

    private void Awake()
    {
        DontDestroyOnLoad(this);
        instance = this;

        Debug.Log("Running on: " + SystemInfo.deviceName + ", " + SystemInfo.deviceModel + ", " + SystemInfo.deviceType);

        this.detectAndroid();        

        switch (this.qualityLevel)
        {
            // Passing false for applyExpensiveChanges leaves costly changes such as anti-aliasing
            // unapplied.
            case Quality.High: QualitySettings.SetQualityLevel(3, false); break;
            case Quality.Low: QualitySettings.SetQualityLevel(2, false); break;
        }
        Debug.Log("Quality: " + QualitySettings.names[QualitySettings.GetQualityLevel()]);
    }

    private void detectIPhone()
    {
        qualityLevel = Quality.High;
    }

    private void detectAndroid()
    {
        if (Screen.width > 1024 || Screen.height > 1024) qualityLevel = Quality.High;
        else qualityLevel = Quality.Low;
    }
}
