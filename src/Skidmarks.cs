/*
 * Keeps a ring of maxMarks pooled skid marks and places them in pairs, half a unit to each side of
 * a given transform, reusing the oldest marks once all have been placed.
 */
using UnityEngine;
using System.Collections.Generic;

public class Skidmarks : MonoBehaviour {

	public int maxMarks = 10;
	public float minDistance = 1f;

	private int skidIdx = 0;
	private List<GameObject> skidList = new List<GameObject>();
	private GameObject current;
	private int lastIdx = -1;

	void Awake ()
	{
		for (int i = 0; i < maxMarks; i ++)
		{
			skidList.Add((GameObject)Instantiate(Resources.Load("Features/skidmark")));
			skidList[skidList.Count - 1].transform.parent = transform;
		}
	}

	public void AddSkidmark(Transform pos, Vector3 rotation, float intensity)
	{
		// lastIdx holds the first mark of the previous pair, and a new pair is skipped while the
		// transform is within minDistance of that mark.
		if (lastIdx != -1 && Vector3.Distance(skidList[lastIdx].transform.position, pos.position) < minDistance)
			return;
		
		// Intensity above 1 is clamped to 1, and a negative intensity drops the call entirely.
		if (intensity > 1f)
			intensity = 1f;
		else
		if (intensity < 0f)
			return;

		PlaceSkidmark(skidIdx, pos.position + pos.right * 0.5f, rotation, intensity);
		lastIdx = skidIdx;
		// With maxMarks 10, pairs take indices 0 and 1, then 2 and 3, and wrap after 8 and 9.
		skidIdx = (++skidIdx) % maxMarks;

		PlaceSkidmark(skidIdx, pos.position - pos.right * 0.5f, rotation, intensity);
		skidIdx = (++skidIdx) % maxMarks;
	}

	private void PlaceSkidmark (int idx, Vector3 pos, Vector3 rotation, float intensity)
	{
		current = skidList[idx];
		// Marks are set half a unit below the given points.
		current.transform.position = pos - Vector3.up * 0.5f;
		current.transform.rotation = Quaternion.Euler(rotation);
	}

	public void ResetSkidmarks()
	{
		foreach (GameObject skidmark in skidList)
			skidmark.transform.position = Vector3.one * -100;
	}
}
