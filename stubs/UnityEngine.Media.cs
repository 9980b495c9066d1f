// Plain stand-in for the Unity engine (not Unity's code), written from this project's calls:
// camera, audio, particles, renderers and assets. No rendering, no sound: state is kept so it can be read back
// (AudioSource.Play only marks it playing).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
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

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		float vol = 1f;
		// Unity clamps the volume to 0..1 when set (MusicController counts on it to reach silence).
		public float volume { get { return vol; } set { vol = Mathf.Clamp01(value); } }
		public float pitch = 1f;
		public bool isPlaying;
		public AudioClip lastOneShot;
		public int oneShotCount;
		public void Play() { isPlaying = true; }
		public void Pause() { isPlaying = false; }
		public void PlayOneShot(AudioClip c) { PlayOneShot(c, 1f); }
		public void PlayOneShot(AudioClip c, float volumeScale) { lastOneShot = c; oneShotCount++; }
	}

	public class ParticleSystem : Component
	{
		bool emission = true;
		public bool isPlaying;
		public bool enableEmission { get { return emission; } set { emission = value; } }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Sprite : Object { }

	public class Renderer : Component { }
	public class SkinnedMeshRenderer : Renderer
	{
		Dictionary<int, float> blendShapes = new Dictionary<int, float>();
		public void SetBlendShapeWeight(int index, float value) { blendShapes[index] = value; }
	}
}
