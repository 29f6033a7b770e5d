// Stand-in for the game engine's built-in components and assets (UnityEngine): renderers, sprites,
// textures, fonts, the camera, audio and the GUI texture. Nothing is drawn; values are only held.
using System;

namespace UnityEngine
{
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

		public void SetPixel(int x, int y, Color color) { }
		public void Apply() { }
	}

	public class Sprite : Object { }

	public class Font : Object { }

	public class Material : Object
	{
		public Vector2 mainTextureOffset;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class GUITexture : Behaviour
	{
		public Rect pixelInset;
	}

	public class Camera : Behaviour
	{
		public float aspect = (float)Screen.width / Screen.height;
		public float orthographicSize = 5f;

		/// <summary>The enabled camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (Camera cam in Headless.Host.Live<Camera>())
					if (cam.enabled && cam.tag == "MainCamera")
						return cam;
				return null;
			}
		}

		// Orthographic: the camera's view is orthographicSize high each way from its centre.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 d = position - transform.position;
			float x = (d.x / (orthographicSize * aspect) * 0.5f + 0.5f) * Screen.width;
			float y = (d.y / orthographicSize * 0.5f + 0.5f) * Screen.height;
			return new Vector3(x, y, d.z);
		}
	}

	public class AudioClip : Object
	{
		public int frequency = 44100;
		public int samples;
		public int channels = 1;

		/// <summary>Length in seconds.</summary>
		public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }
	}

	/// <summary>Plays its clip on the frame clock: timeSamples advance at the clip's frequency until its end.</summary>
	public class AudioSource : Behaviour
	{
		private AudioClip current;
		private bool paused;
		private float position;

		public float volume = 1f;
		public bool isPlaying { get; private set; }

		public AudioClip clip
		{
			get { return current; }
			set
			{
				current = value;
				isPlaying = false;
				paused = false;
				position = 0f;
			}
		}

		public int timeSamples { get { return current == null ? 0 : (int)(position * current.frequency); } }

		public void Play()
		{
			if (current == null)
				return;
			if (!paused)
				position = 0f;
			paused = false;
			isPlaying = true;
		}

		public void Pause()
		{
			if (isPlaying)
				paused = true;
			isPlaying = false;
		}

		public void Stop()
		{
			isPlaying = false;
			paused = false;
			position = 0f;
		}

		public void PlayOneShot(AudioClip shot, float volumeScale) { }

		internal void Advance(float seconds)
		{
			if (!isPlaying)
				return;
			position += seconds;
			if (position >= current.length)
				Stop();
		}
	}
}
