// Stand-in for the Unity engine (not Unity itself): renderers, text, particles, animator, audio,
// lights, 2D physics bodies and colliders, camera and assets. They keep the values the code sets and
// draw, play and simulate nothing; the camera maps screen to world, colliders are hit-tested boxes.
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		public string sortingLayerName = "Default";
	}
	public class MeshRenderer : Renderer { }
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}
	public class TrailRenderer : Renderer { }

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
		public int fontSize;
	}

	public class ParticleSystem : Component
	{
		public Color startColor = Color.white;
		public float duration = 1f;
		public float startDelay;
		public float startLifetime = 1f;
		public void Play() { }
	}
	public class ParticleEmitter : Component
	{
		public float maxSize = 1f;
		public float minSize = 1f;
		public Vector3 localVelocity;
	}

	public class Animator : Behaviour
	{
		public void SetBool(string name, bool value) { }
	}

	public class AudioClip : Object { }
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1f;
		public bool loop;
		public void Play() { }
		public void Stop() { }
		public void Pause() { }
	}

	public class Light : Behaviour { }

	public class Rigidbody2D : Component
	{
		public float mass = 1f;
		public float drag;
		public bool fixedAngle;
		public void AddForce(Vector2 force) { }
		public void AddTorque(float torque) { }
	}

	public class Collider2D : Behaviour { }
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1f, 1f);
		public Vector2 center;
		internal bool Contains(Vector2 point)
		{
			Vector3 s = transform.lossyScale;
			Vector3 c = transform.position + new Vector3(center.x * s.x, center.y * s.y, 0);
			float hw = Math.Abs(size.x * s.x) / 2f, hh = Math.Abs(size.y * s.y) / 2f;
			return Math.Abs(point.x - c.x) <= hw && Math.Abs(point.y - c.y) <= hh;
		}
	}
	public class Collision2D
	{
		public Collider2D collider;
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public Color backgroundColor = Color.black;
		/// <summary>
		/// This stub returns the Camera of the first active object that has one, whatever its tag,
		/// while Unity's Camera.main looks for an enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main { get { return (Camera)Engine.FindObjectOfType(typeof(Camera)); } }
		float UnitsPerPixel { get { return 2f * orthographicSize / Screen.height; } }
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(Screen.width / 2f + (p.x - c.x) / UnitsPerPixel, Screen.height / 2f + (p.y - c.y) / UnitsPerPixel, p.z - c.z);
		}
	}

	public class Texture : Object
	{
		public int width = 64, height = 64;
	}
	public enum TextureFormat { RGB24 }
	public class Texture2D : Texture
	{
		public Texture2D() { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		/// <summary>
		/// ReadPixels and Apply do nothing here, unlike Unity, which copies screen pixels into the
		/// texture; EncodeToPNG then gives zero bytes with no PNG encoding.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }
		/// <summary>A blank image of the texture's size (nothing is rendered).</summary>
		public byte[] EncodeToPNG() { return new byte[width * height * 3]; }
	}
	public class Sprite : Object
	{
		public Texture2D texture = new Texture2D();
	}
	public class TextAsset : Object
	{
		public string text = "";
	}
}
