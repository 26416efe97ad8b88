/*
 * Draws a texture spinning at 100 degrees per second, centred horizontally at one tenth of the
 * screen height from the top, on every GUI pass. The object survives scene loads.
 */
using UnityEngine;

public class LoadingIndicator : MonoBehaviour {

	public Texture2D indicator;
	private float angle;
	
	void Awake()
	{
		DontDestroyOnLoad(this);
	}
	
	void Start()
	{
		// Stretches the GUITexture to cover the full screen.
		Rect rect = gameObject.guiTexture.pixelInset;
		rect.width = Screen.width;
		rect.height = Screen.height;
		gameObject.guiTexture.pixelInset = rect;
	}
	
	void DrawIndicator()
	{
		angle += (100f * Time.deltaTime);
		Vector2 pos = new Vector2((Screen.width / 2f), (Screen.height * 0.1f));
		Rect rect = new Rect(pos.x - indicator.width / 2f, pos.y - indicator.height / 2f, indicator.width, indicator.height);
		// RotateAroundPivot changes GUI.matrix, so the saved matrix is restored after drawing to
		// keep other GUI from being rotated.
		Matrix4x4 tempMatrix = GUI.matrix;

		GUIUtility.RotateAroundPivot(angle, pos);
		GUI.DrawTexture(rect, indicator);
		GUI.matrix = tempMatrix;
		
	}
	
	void OnGUI()
	{
        DrawIndicator();
	}
}
