// Stand-in for Unity's built-in components (Camera, Animation, AudioSource, Collider, BoxCollider,
// Renderer, MeshRenderer, SkinnedMeshRenderer, ParticleSystem) and physics queries (Physics, Ray,
// RaycastHit, LayerMask). Nothing is drawn, heard or simulated: they hold the state the scripts set.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// A camera: Camera.main is the first enabled camera tagged "MainCamera". Screen and world
	/// points map one to one (no projection).
	/// </summary>
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float orthographicSize = 5f;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);

		public static Camera main
		{
			get
			{
				foreach (GameObject go in EngineHost.SceneObjects())
				{
					Camera cam = go.GetComponent<Camera>();
					if (cam != null && cam.enabled && go.tag == "MainCamera" && go.activeInHierarchy) return cam;
				}
				return null;
			}
		}

		public Vector3 WorldToScreenPoint (Vector3 position) { return position; }
		public Ray ScreenPointToRay (Vector3 position) { return new Ray(new Vector3(position.x, position.y, transform.position.z), transform.forward); }
	}

	/// <summary>
	/// How PlayQueued starts a clip.
	/// </summary>
	public enum QueueMode
	{
		PlayNow = 2,
	}

	/// <summary>
	/// An animation clip: a name and a length in seconds (0 unless the host sets it).
	/// </summary>
	public class AnimationClip : Object
	{
		public float length { get; set; }
	}

	/// <summary>
	/// The play state of one clip in an Animation: it plays from its time at its speed, and stops
	/// once it runs past the clip's length (or back past 0) in game time.
	/// </summary>
	public sealed class AnimationState
	{
		internal AnimationClip m_Clip;
		bool m_Playing;
		float m_Speed = 1f;
		float m_Time;
		float m_Since;
		int m_Frame;

		public string name { get { return m_Clip.name; } }
		public AnimationClip clip { get { return m_Clip; } }
		public float length { get { return m_Clip.length; } }

		public float speed
		{
			get { return m_Speed; }
			set { Rebase(); m_Speed = value; }
		}

		public float time
		{
			get { return m_Playing ? Position() : m_Time; }
			set { Rebase(); m_Time = value; }
		}

		float Position () { return m_Time + (Time.time - m_Since) * m_Speed; }

		void Rebase ()
		{
			if (!playing) return;
			m_Time = Position();
			m_Since = Time.time;
		}

		internal bool playing
		{
			get
			{
				if (m_Playing && Time.frameCount != m_Frame)
				{
					float t = Position();
					if ((m_Speed >= 0f && t >= length) || (m_Speed < 0f && t <= 0f)) Stop();
				}
				return m_Playing;
			}
		}

		internal void Play ()
		{
			if (playing) return;
			m_Playing = true;
			m_Since = Time.time;
			m_Frame = Time.frameCount;
		}

		internal void Stop ()
		{
			m_Playing = false;
			m_Time = 0f;
		}

		internal AnimationState Copy () { return (AnimationState)MemberwiseClone(); }
	}

	/// <summary>
	/// Plays clips by name (see AnimationState); a clip it has not got is played as an empty one.
	/// </summary>
	public class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> m_States = new List<AnimationState>();

		public AnimationClip clip { get; set; }

		internal override void Cloned ()
		{
			m_States = m_States.ConvertAll(s => s.Copy());
		}

		AnimationState State (string name, bool create)
		{
			foreach (AnimationState s in m_States)
				if (s.name == name) return s;
			if (!create) return null;
			AnimationClip c = clip != null && clip.name == name ? clip : new AnimationClip { name = name };
			AnimationState state = new AnimationState { m_Clip = c };
			m_States.Add(state);
			return state;
		}

		public AnimationState this[string name] { get { return State(name, true); } }

		public void AddClip (AnimationClip clip, string newName)
		{
			AnimationState s = State(newName, false);
			if (s != null) m_States.Remove(s);
			clip.name = newName;
			m_States.Add(new AnimationState { m_Clip = clip });
		}

		public AnimationClip GetClip (string name)
		{
			AnimationState s = State(name, false);
			return s == null ? null : s.clip;
		}

		public bool Play () { return clip != null && Play(clip.name); }

		public bool Play (string animation)
		{
			foreach (AnimationState s in m_States)
				if (s.name != animation) s.Stop();
			State(animation, true).Play();
			return true;
		}

		public void CrossFade (string animation, float fadeLength) { Play(animation); }

		public AnimationState PlayQueued (string animation, QueueMode queue)
		{
			AnimationState s = State(animation, true);
			s.Play();
			return s;
		}

		public void Stop ()
		{
			foreach (AnimationState s in m_States) s.Stop();
		}

		public void Rewind ()
		{
			foreach (AnimationState s in m_States) s.time = 0f;
		}

		public bool isPlaying { get { return m_States.Exists(s => s.playing); } }

		public bool IsPlaying (string name)
		{
			AnimationState s = State(name, false);
			return s != null && s.playing;
		}

		public IEnumerator GetEnumerator () { return m_States.GetEnumerator(); }
	}

	/// <summary>
	/// A sound source: nothing plays (sound goes through the AudioController stand-in).
	/// </summary>
	public class AudioSource : Behaviour
	{
		public void Stop () { }
	}

	/// <summary>
	/// A collider (Physics rays hit the box ones).
	/// </summary>
	public class Collider : Component
	{
		public bool enabled = true;
	}

	/// <summary>
	/// A box collider (NGUI widgets and buttons carry one).
	/// </summary>
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	/// <summary>
	/// Draws a mesh with a material; holds the material only (a blank one until set).
	/// </summary>
	public class Renderer : Component
	{
		Material m_Material;

		public Material material
		{
			get
			{
				if (m_Material == null) m_Material = new Material();
				return m_Material;
			}
		}
	}

	/// <summary>
	/// A mesh renderer.
	/// </summary>
	public class MeshRenderer : Renderer
	{
	}

	/// <summary>
	/// A skinned mesh renderer.
	/// </summary>
	public class SkinnedMeshRenderer : Renderer
	{
	}

	/// <summary>
	/// A particle effect: its duration only (0 unless the host sets it).
	/// </summary>
	public class ParticleSystem : Component
	{
		public float duration { get; set; }
	}

	/// <summary>
	/// A ray: an origin and a direction.
	/// </summary>
	public struct Ray
	{
		Vector3 m_Origin;
		Vector3 m_Direction;

		public Ray (Vector3 origin, Vector3 direction) { m_Origin = origin; m_Direction = direction.normalized; }

		public Vector3 GetPoint (float distance) { return m_Origin + m_Direction * distance; }
	}

	/// <summary>
	/// What a ray hit.
	/// </summary>
	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
	}

	/// <summary>
	/// Physics queries: nothing is simulated; a ray hits the enabled box colliders of active objects
	/// that it passes through within distance (boxes taken along the world axes, scaled by their
	/// objects).
	/// </summary>
	public static class Physics
	{
		public static RaycastHit[] RaycastAll (Vector3 origin, Vector3 direction, float distance)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			float[] o = { origin.x, origin.y, origin.z }, d = { direction.x, direction.y, direction.z };
			foreach (BoxCollider box in Object.FindObjectsOfType(typeof(BoxCollider)))
			{
				if (!box.enabled) continue;
				Vector3 c = box.transform.TransformPoint(box.center), h = Vector3.Scale(box.transform.lossyScale, box.size) * 0.5f;
				float[] lo = { c.x - Mathf.Abs(h.x), c.y - Mathf.Abs(h.y), c.z - Mathf.Abs(h.z) };
				float[] hi = { c.x + Mathf.Abs(h.x), c.y + Mathf.Abs(h.y), c.z + Mathf.Abs(h.z) };
				float near = 0f, far = distance;
				for (int i = 0; i < 3 && near <= far; i++)
				{
					if (d[i] == 0f)
					{
						if (o[i] < lo[i] || o[i] > hi[i]) far = -1f;
						continue;
					}
					float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
					near = Mathf.Max(near, Mathf.Min(t1, t2));
					far = Mathf.Min(far, Mathf.Max(t1, t2));
				}
				if (near <= far) hits.Add(new RaycastHit { collider = box });
			}
			return hits.ToArray();
		}
	}

	/// <summary>
	/// Layers by name: the built-in ones have Unity's numbers; any other name gets the next free number.
	/// </summary>
	public struct LayerMask
	{
		static readonly List<string> s_Layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

		public static int NameToLayer (string layerName)
		{
			int i = s_Layers.IndexOf(layerName);
			if (i >= 0) return i;
			s_Layers.Add(layerName);
			return s_Layers.Count - 1;
		}
	}
}
