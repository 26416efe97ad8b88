// Stand-in helper for the Android plug-ins: delivers their asynchronous answers on a later frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public class PluginCallbacks : MonoBehaviour
{
	static PluginCallbacks runner;
	static List<Action> queued = new List<Action>();
	static List<Action> due = new List<Action>();

	/// <summary>Runs the answer on the next frame, as the device plug-in would answer from its own thread.</summary>
	public static void Later(Action answer)
	{
		if (runner == null)
		{
			GameObject go = new GameObject("PluginCallbacks");
			DontDestroyOnLoad(go);
			runner = go.AddComponent<PluginCallbacks>();
		}
		queued.Add(answer);
	}

	/// <summary>Sends a message to the object of that name, on the next frame.</summary>
	public static void SendLater(string objectName, string message, string argument)
	{
		Later(() =>
		{
			GameObject target = string.IsNullOrEmpty(objectName) ? null : GameObject.Find(objectName);
			if (target != null)
				target.SendMessage(message, argument, SendMessageOptions.DontRequireReceiver);
		});
	}

	void Update()
	{
		List<Action> now = due;
		due = new List<Action>();
		foreach (Action answer in now)
			answer();
	}

	void LateUpdate()
	{
		due.AddRange(queued);
		queued.Clear();
	}
}
