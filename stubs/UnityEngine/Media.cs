// Stand-in for the Unity engine's renderer-side types: audio, renderers, materials, particles, animation,
// cameras, GUI elements and textures hold plain state; nothing is drawn or heard. Also the attributes.
using System;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;
	}

	public enum AudioRolloffMode { Logarithmic, Linear, Custom }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;
		public float spread;
		public float minDistance = 1f;
		public float maxDistance = 500f;
		public AudioRolloffMode rolloffMode;
		public bool isPlaying;

		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		public void PlayOneShot(AudioClip c) { }
		public void PlayOneShot(AudioClip c, float volumeScale) { }
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
	}

	public class Shader : Object
	{
		/// <summary>
		/// Unity returns null when no shader has that name; here any name gives a new Shader
		/// carrying that name.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Texture : Object
	{
		public int width;
		public int height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		public Texture mainTexture;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		/// <summary>
		/// Unity's material getter gives a per-renderer copy of the shared material; here material
		/// and sharedMaterial are independent fields, so setting one does not change the other.
		/// </summary>
		public Material material;
		public Material sharedMaterial;
		public Material[] sharedMaterials = new Material[0];
		public Material[] materials = new Material[0];
		public Transform lightProbeAnchor;
		public bool castShadows;
		public bool receiveShadows;
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer { }

	public class TrailRenderer : Renderer
	{
		public float time;
		public float startWidth;
		public float endWidth;
	}

	public class LineRenderer : Renderer { }

	public class ParticleSystem : Component
	{
		public bool isPlaying;
		public bool playOnAwake;
		public bool loop;
		public float duration = 1f;
		public float emissionRate = 10f;

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Clear() { }
		public void Emit(int count) { }
	}

	public class ParticleEmitter : Component
	{
		public bool emit;
		public bool enabled = true;
		public void Emit() { }
		public void Emit(int count) { }
		public void ClearParticles() { }
	}

	public class Animation : Behaviour
	{
		public bool isPlaying;
		public bool playAutomatically = true;

		public bool Play() { isPlaying = true; return true; }
		public bool Play(string animation) { isPlaying = true; return true; }
		public void Stop() { isPlaying = false; }
	}

	public class Light : Behaviour
	{
		public float intensity = 1f;
		public Color color = Color.white;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float orthographicSize = 5f;
		public bool orthographic;
		public int cullingMask = -1;
		public float depth;
		public Rect rect = new Rect(0, 0, 1, 1);

		public static Camera main
		{
			get
			{
				GameObject go = GameObject.FindWithTag("MainCamera");
				return go == null ? null : go.camera;
			}
		}

		/// <summary>
		/// A plain projection: the camera looks along its forward axis onto a screen of Screen.width by
		/// Screen.height pixels.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float depthAlong = local.z == 0 ? 0.0001f : local.z;
			// Half the screen height divided by sin and multiplied by cos of half the field of
			// view is Screen.height / 2 / tan(fov / 2); orthographic and rect are never read here,
			// unlike Unity.
			float scale = Screen.height * 0.5f / Mathf.Sin(fieldOfView * 0.5f * Mathf.Deg2Rad) * Mathf.Cos(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector3(Screen.width * 0.5f + local.x / depthAlong * scale, Screen.height * 0.5f + local.y / depthAlong * scale, local.z);
		}
	}

	public class GUIElement : Behaviour
	{
		/// <summary>
		/// Whether a screen point lies on the element.
		/// </summary>
		public virtual bool HitTest(Vector3 screenPosition) { return false; }
	}

	public class GUITexture : GUIElement
	{
		public Texture texture;
		public Rect pixelInset;
		public Color color = Color.white;

		public override bool HitTest(Vector3 screenPosition) { return pixelInset.Contains(screenPosition); }
	}

	public class GUIText : GUIElement
	{
		public string text = "";
	}

	public static class GUI
	{
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static Color color = Color.white;
		public static void Label(Rect position, string text) { }
		public static void DrawTexture(Rect position, Texture image) { }
	}

	public static class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint) { }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public RequireComponent(Type type) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }
}
