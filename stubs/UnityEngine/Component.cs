// Stand-in for the Unity engine's Component, Behaviour and MonoBehaviour: the shortcut properties, enabling,
// coroutines (by enumerator and by name), SendMessage and the life-cycle state the player loop drives.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject owner;
		internal bool awake;

		public GameObject gameObject
		{
			get { return owner; }
			internal set { owner = value; }
		}

		public override string name
		{
			get { return owner.name; }
			set { owner.name = value; }
		}

		public string tag
		{
			get { return owner.tag; }
			set { owner.tag = value; }
		}

		public Transform transform { get { return owner.transform; } }
		public Rigidbody rigidbody { get { return owner.rigidbody; } }
		public Collider collider { get { return owner.collider; } }
		public AudioSource audio { get { return owner.audio; } }
		public Renderer renderer { get { return owner.renderer; } }
		public Animation animation { get { return owner.animation; } }
		public Camera camera { get { return owner.camera; } }
		public GUITexture guiTexture { get { return owner.guiTexture; } }
		public GUIText guiText { get { return owner.guiText; } }
		public ParticleSystem particleSystem { get { return owner.particleSystem; } }
		public ParticleEmitter particleEmitter { get { return owner.particleEmitter; } }
		public Light light { get { return owner.light; } }

		public T GetComponent<T>() where T : class { return owner.GetComponent<T>(); }
		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public Component GetComponent(string type) { return owner.GetComponent(type); }
		public T[] GetComponents<T>() where T : class { return owner.GetComponents<T>(); }
		public T GetComponentInChildren<T>() where T : class { return owner.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : class { return owner.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class { return owner.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName) { owner.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { owner.SendMessage(methodName, value, options); }
		public void SendMessage(string methodName, SendMessageOptions options) { owner.SendMessage(methodName, options); }

		/// <summary>
		/// A plain string compare: an undefined tag simply gives false here, where Unity reports an
		/// error for it.
		/// </summary>
		public bool CompareTag(string t) { return owner.tag == t; }

		internal virtual void ResetForClone(GameObject newOwner)
		{
			owner = newOwner;
			awake = false;
			destroyed = false;
		}
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value)
					return;
				isEnabled = value;
				if (this is MonoBehaviour mb && awake && owner.activeSelf && !destroyed)
					Engine.Invoke(mb, value ? "OnEnable" : "OnDisable", null, false);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		public bool useGUILayout = true;
		internal List<Coroutine> coroutines = new List<Coroutine>();

		/// <summary>
		/// Because enabled is part of this check, a disabled behaviour's coroutines pause until it
		/// is enabled again. In Unity they keep running while only the component is disabled, and
		/// stop only when the object is deactivated or destroyed.
		/// </summary>
		internal bool Running { get { return !destroyed && enabled && owner.activeSelf && !owner.destroyed; } }

		internal override void ResetForClone(GameObject newOwner)
		{
			base.ResetForClone(newOwner);
			started = false;
			coroutines = new List<Coroutine>();
		}

		internal void Deactivated()
		{
			if (awake && enabled)
				Engine.Invoke(this, "OnDisable", null, false);
			StopAllCoroutines();
		}

		public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutine(routine, null); }

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			IEnumerator routine = Engine.Call(this, methodName, value) as IEnumerator;
			return routine == null ? null : StartCoroutine(routine, methodName);
		}

		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }

		internal Coroutine StartCoroutine(IEnumerator routine, string methodName)
		{
			var co = new Coroutine { owner = this, routine = routine, methodName = methodName };
			coroutines.Add(co);
			co.Step();
			return co;
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine co in coroutines.ToArray())
				if (co.methodName == methodName)
					co.Stop();
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray())
				co.Stop();
		}

		/// <summary>
		/// Runs as an unnamed coroutine here, so StopAllCoroutines cancels it and disabling the
		/// behaviour pauses it. Unity keeps invokes apart from coroutines.
		/// </summary>
		public void Invoke(string methodName, float time) { StartCoroutine(Engine.Delayed(this, methodName, time)); }

		public static void print(object message) { Debug.Log(message); }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	/// <summary>
	/// A running coroutine: the player loop resumes it when what it yielded is over.
	/// </summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;
		object waitFor;
		float resumeAt;
		int yieldFrame;

		internal void Stop()
		{
			done = true;
			owner.coroutines.Remove(this);
		}

		internal void Step()
		{
			bool more;
			try
			{
				more = routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (!more || done)
			{
				Stop();
				return;
			}
			waitFor = routine.Current;
			yieldFrame = Engine.frameCount;
			if (waitFor is WaitForSeconds w)
				resumeAt = Time.time + w.seconds;
		}

		/// <summary>
		/// Resumes the coroutine when its wait is over; phase tells which point of the frame this is.
		/// </summary>
		internal void Tick(int phase)
		{
			if (done || !owner.Running)
				return;
			bool ready;
			if (waitFor is WaitForFixedUpdate)
				ready = phase == 0;
			else if (waitFor is WaitForEndOfFrame)
				ready = phase == 2;
			else if (phase != 1)
				ready = false;
			else if (waitFor is WaitForSeconds)
				ready = Time.time >= resumeAt;
			else if (waitFor is Coroutine inner)
				ready = inner.done;
			else if (waitFor is WWW www)
				ready = www.isDone;
			else if (waitFor is AsyncOperation op)
				ready = op.isDone;
			else
				ready = Engine.frameCount > yieldFrame;
			if (ready)
				Step();
		}
	}
}
