// Plain stand-in for the Unity engine (not Unity's code), written from this project's calls:
// camera, audio, particles, renderers and assets. No rendering, no sound: state is kept so it can be read back
// (AudioSource.Play only marks it playing).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public static Camera main
		{
			get
			{
				foreach (GameObject g in Engine.Live())
					if (g.tag == "MainCamera" && g.activeInHierarchy)
					{
						Camera c = g.GetComponent<Camera>();
						if (c != null) return c;
					}
				return null;
			}
		}
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
		public static bool pause;
	}

	public class AudioClip : Object
	{
		public float length = 1f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		float vol = 1f;
		// Unity clamps the volume to 0..1 when set (MusicController counts on it to reach silence).
		public float volume { get { return vol; } set { vol = Mathf.Clamp01(value); } }
		public float pitch = 1f;
		public bool loop, mute, playOnAwake = true;
		public bool isPlaying;
		public AudioClip lastOneShot;
		public int oneShotCount;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		public void PlayOneShot(AudioClip c) { PlayOneShot(c, 1f); }
		public void PlayOneShot(AudioClip c, float volumeScale) { lastOneShot = c; oneShotCount++; }
	}

	public class ParticleSystem : Component
	{
		bool emission = true;
		public bool isPlaying;
		public int emitted;
		public Color startColor = Color.white;
		public bool enableEmission { get { return emission; } set { emission = value; } }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Clear() { }
		public void Emit(int count) { emitted += count; }
	}

	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class Sprite : Object { }
	public class Mesh : Object { }

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Material() { }
		public Material(Material source) { color = source.color; mainTexture = source.mainTexture; name = source.name; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] mats = new Material[] { new Material() };
		public Material material { get { return mats[0]; } set { mats[0] = value; } }
		public Material sharedMaterial { get { return mats[0]; } set { mats[0] = value; } }
		public Material[] materials { get { return mats; } set { mats = value; } }
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer
	{
		Dictionary<int, float> blendShapes = new Dictionary<int, float>();
		public void SetBlendShapeWeight(int index, float value) { blendShapes[index] = value; }
		public float GetBlendShapeWeight(int index) { float v; return blendShapes.TryGetValue(index, out v) ? v : 0f; }
	}

	public class Light : Behaviour
	{
		public Color color = Color.white;
		public float intensity = 1f;
	}
}
