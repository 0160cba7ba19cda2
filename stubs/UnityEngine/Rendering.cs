// Stand-in for the Unity engine: camera projection, renderers, textures, text meshes, animation and audio (no sound).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		public static Camera main
		{
			get
			{
				GameObject go = GameObject.FindWithTag("MainCamera");
				return go == null ? null : go.GetComponent<Camera>();
			}
		}

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		float TanHalf { get { return Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float h = 2 * local.z * TanHalf, w = h * aspect;
			return new Vector3(0.5f + local.x / w, 0.5f + local.y / h, local.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			float h = 2 * TanHalf, w = h * aspect;
			Vector3 local = new Vector3((position.x / Screen.width - 0.5f) * w, (position.y / Screen.height - 0.5f) * h, 1);
			return new Ray(transform.position, transform.rotation * local);
		}

		internal override void CopyTo(Component clone) { ((Camera)clone).fieldOfView = fieldOfView; }
	}

	public class Material
	{
		public Texture mainTexture;
		public int renderQueue = 2000;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();

		/// <summary>True while the object's position falls inside the main camera's view.</summary>
		public bool isVisible
		{
			get
			{
				// Only the object's pivot is checked against the main camera's viewport, unlike
				// Unity, which uses the renderer's bounds and any camera.
				Camera cam = Camera.main;
				if (cam == null || !enabled) return false;
				Vector3 v = cam.WorldToViewportPoint(transform.position);
				return v.z > 0 && v.x >= 0 && v.x <= 1 && v.y >= 0 && v.y <= 1;
			}
		}

		internal override void CopyTo(Component clone)
		{
			((Renderer)clone).material = new Material { mainTexture = material.mainTexture, renderQueue = material.renderQueue };
		}
	}

	public class ParticleSystem : Component
	{
	}

	public class TextMesh : Component
	{
		public string text = "";

		internal override void CopyTo(Component clone) { ((TextMesh)clone).text = text; }
	}

	public class Texture : Object
	{
		public virtual int width { get; internal set; }
		public virtual int height { get; internal set; }
	}

	public class Texture2D : Texture
	{
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, minDistance = 1;
		public bool loop;

		public bool isPlaying { get; private set; }

		/// <summary>
		/// Only sets the flag and plays no sound. isPlaying stays true where a clip would end,
		/// unlike Unity.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }

		internal override void CopyTo(Component clone)
		{
			AudioSource a = (AudioSource)clone;
			a.clip = clip;
			a.volume = volume;
			a.loop = loop;
		}
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class AnimationState
	{
		public string name;
		public float length, time, speed = 1, weight;
		public int layer;
		public bool enabled;

		public void AddMixingTransform(Transform mix) { }
	}

	public class Animation : Behaviour, IEnumerable
	{
		internal List<AnimationState> states = new List<AnimationState>();

		/// <summary>Adds a named state of the given length; the host calls this for the clips a model has.</summary>
		public void AddClip(string name, float length) { states.Add(new AnimationState { name = name, length = length }); }

		public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }

		public int GetClipCount() { return states.Count; }

		public void Play() { if (states.Count > 0 && !states[0].enabled) Play(states[0].name); }

		public void Play(string name)
		{
			foreach (AnimationState s in states)
			{
				s.enabled = s.name == name;
				s.weight = s.enabled ? 1 : 0;
				s.time = 0;
			}
		}

		public void Blend(string name, float targetWeight, float fadeLength)
		{
			// fadeLength is ignored, so the weight jumps to its target at once, where Unity fades
			// it over that time.
			AnimationState s = this[name];
			s.weight = targetWeight;
			s.enabled = targetWeight > 0;
		}

		public bool IsPlaying(string name) { return this[name].enabled; }

		public IEnumerator GetEnumerator() { return states.GetEnumerator(); }

		internal void Advance(float dt)
		{
			foreach (AnimationState s in states)
			{
				if (!s.enabled) continue;
				s.time += s.speed * dt;
				if (s.time >= s.length) s.enabled = false;
			}
		}

		internal override void CopyTo(Component clone)
		{
			foreach (AnimationState s in states) ((Animation)clone).AddClip(s.name, s.length);
		}
	}
}
