// Stand-in for the Unity engine's built-in components and assets: Animation, AudioSource, ParticleSystem, Camera, BoxCollider, clips (not the real engine), written from what the game calls.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>A placeholder clip: a name, a length in seconds, a loop flag and events.</summary>
	public class AnimationClip : Object
	{
		readonly float _length;
		readonly bool _loop;
		readonly List<AnimationEvent> _events = new List<AnimationEvent>();

		public AnimationClip(string name, float length, bool loop)
		{
			this.name = name;
			_length = length;
			_loop = loop;
		}

		public float length
		{
			get { return _length; }
		}

		public bool isLooping
		{
			get { return _loop; }
		}

		public AnimationEvent[] events
		{
			get { return _events.ToArray(); }
		}

		public void AddEvent(AnimationEvent evt)
		{
			_events.Add(evt);
			_events.Sort((a, b) => a.time.CompareTo(b.time));
		}
	}

	/// <summary>At `time` the clip calls `functionName` on its object (SendMessage), handing it
	/// `stringParameter` when the method takes one.</summary>
	public class AnimationEvent
	{
		public float time;
		public string functionName;
		public string stringParameter;
	}

	/// <summary>A clip's playing state inside one Animation.</summary>
	public class AnimationState
	{
		readonly string _name;
		readonly AnimationClip _clip;
		internal bool playing;

		internal AnimationState(string name, AnimationClip clip)
		{
			_name = name;
			_clip = clip;
		}

		public string name
		{
			get { return _name; }
		}

		public AnimationClip clip
		{
			get { return _clip; }
		}

		public int layer { get; set; }

		public float time { get; set; }

		public static implicit operator bool(AnimationState state)
		{
			return !ReferenceEquals(state, null);
		}
	}

	/// <summary>
	/// Plays placeholder clips: time runs with Time.deltaTime while the object is active; a clip
	/// that doesn't loop stops after its length; events fire when their time passes.
	/// </summary>
	public class Animation : Behaviour
	{
		readonly List<AnimationState> _states = new List<AnimationState>();
		readonly List<string> _queue = new List<string>();

		/// <summary>The default clip, played by Play().</summary>
		public AnimationClip clip { get; set; }

		public void AddClip(AnimationClip clip, string newName)
		{
			_states.RemoveAll(s => s.name == newName);
			_states.Add(new AnimationState(newName, clip));
		}

		public AnimationClip GetClip(string name)
		{
			AnimationState s = Find(name);
			return s == null ? null : s.clip;
		}

		/// <summary>The clip's state, or null for an unknown name.</summary>
		public AnimationState this[string name]
		{
			get { return Find(name); }
		}

		AnimationState Find(string name)
		{
			foreach (AnimationState s in _states)
			{
				if (s.name == name) return s;
			}
			return null;
		}

		/// <summary>Plays the default clip.</summary>
		public bool Play()
		{
			if (!Object.Alive(clip)) return false;
			AnimationState state = _states.Find(s => ReferenceEquals(s.clip, clip));
			if (state == null)
			{
				AddClip(clip, clip.name);
				state = Find(clip.name);
			}
			return Play(state.name);
		}

		/// <summary>Plays the clip and stops the others on its layer; a clip already playing
		/// goes on without rewinding.</summary>
		public bool Play(string animation)
		{
			AnimationState state = Find(animation);
			if (state == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			foreach (AnimationState other in _states)
			{
				if (other != state && other.layer == state.layer) StopState(other);
			}
			if (!state.playing)
			{
				state.playing = true;
				state.time = 0f;
			}
			return true;
		}

		/// <summary>Plays the clip once every other clip has stopped.</summary>
		public AnimationState PlayQueued(string animation)
		{
			AnimationState state = Find(animation);
			if (state == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be queued because it couldn't be found!");
				return null;
			}
			if (AnyPlaying()) _queue.Add(animation);
			else Play(animation);
			return state;
		}

		public void Stop()
		{
			foreach (AnimationState s in _states) StopState(s);
			_queue.Clear();
		}

		public void Stop(string name)
		{
			AnimationState s = Find(name);
			if (s != null) StopState(s);
		}

		public bool IsPlaying(string name)
		{
			AnimationState s = Find(name);
			return s != null && s.playing;
		}

		static void StopState(AnimationState s)
		{
			s.playing = false;
			s.time = 0f;
		}

		bool AnyPlaying()
		{
			foreach (AnimationState s in _states)
			{
				if (s.playing) return true;
			}
			return false;
		}

		/// <summary>Moves every playing clip on by dt and then fires the events passed.</summary>
		internal void Advance(float dt)
		{
			List<AnimationEvent> due = new List<AnimationEvent>();
			foreach (AnimationState s in _states.ToArray())
			{
				if (!s.playing) continue;
				float len = s.clip.length;
				float from = s.time;
				float to = from + dt;
				if (!s.clip.isLooping)
				{
					if (to >= len)
					{
						Collect(s.clip, from, len, true, due);
						StopState(s);
					}
					else
					{
						Collect(s.clip, from, to, false, due);
						s.time = to;
					}
				}
				else if (len > 0f)
				{
					while (to >= len)
					{
						Collect(s.clip, from, len, false, due);
						to -= len;
						from = 0f;
					}
					Collect(s.clip, from, to, false, due);
					s.time = to;
				}
			}
			if (_queue.Count > 0 && !AnyPlaying())
			{
				string next = _queue[0];
				_queue.RemoveAt(0);
				Play(next);
			}
			foreach (AnimationEvent e in due)
			{
				gameObject.SendMessage(e.functionName, e.stringParameter);
			}
		}

		static void Collect(AnimationClip clip, float from, float to, bool includeEnd, List<AnimationEvent> into)
		{
			foreach (AnimationEvent e in clip.events)
			{
				if (e.time >= from && (e.time < to || (includeEnd && e.time <= to))) into.Add(e);
			}
		}

		internal override void CopyFrom(Component original, Dictionary<object, object> map)
		{
			base.CopyFrom(original, map);
			Animation a = (Animation)original;
			clip = a.clip;
			foreach (AnimationState s in a._states) AddClip(s.clip, s.name);
		}
	}

	/// <summary>A placeholder sound: a name and a length in seconds.</summary>
	public class AudioClip : Object
	{
		readonly float _length;

		public AudioClip(string name, float length)
		{
			this.name = name;
			_length = length;
		}

		public float length
		{
			get { return _length; }
		}
	}

	/// <summary>
	/// Nothing is heard: Play and PlayOneShot on an unmuted source of an active object record the
	/// clip's name for Engine.TakeSounds(). isPlaying lasts the clip's length (real time) or, with
	/// loop, until Stop.
	/// </summary>
	public class AudioSource : Behaviour
	{
		float _time;
		bool _playing;
		bool _heard;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool mute { get; set; }
		public bool loop { get; set; }
		public float maxDistance { get; set; } = 500f;
		/// <summary>Off unless a scene sets it (the designer's checkbox): plays on awake and on each
		/// activation.</summary>
		public bool playOnAwake { get; set; }

		public bool isPlaying
		{
			get { return _playing; }
		}

		bool CanPlay()
		{
			return enabled && gameObject != null && gameObject.active && !gameObject.InPrefab;
		}

		public void Play()
		{
			if (!Object.Alive(clip) || !CanPlay()) return;
			_playing = true;
			_heard = false;
			_time = 0f;
		}

		public void Stop()
		{
			_playing = false;
			_time = 0f;
		}

		public void PlayOneShot(AudioClip clip)
		{
			PlayOneShot(clip, 1f);
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (!Object.Alive(clip) || !CanPlay()) return;
			if (!mute) Engine.RecordSound(clip.name);
		}

		internal void Advance(float realDt, bool objectActive)
		{
			if (!_playing) return;
			if (!objectActive || !Object.Alive(clip))
			{
				Stop();
				return;
			}
			// Heard once it is still playing, unmuted, when the frame's sound goes out.
			if (!_heard && !mute)
			{
				_heard = true;
				Engine.RecordSound(clip.name);
			}
			_time += realDt;
			if (_time >= clip.length)
			{
				if (loop && clip.length > 0f) _time %= clip.length;
				else Stop();
			}
		}

		internal override void CopyFrom(Component original, Dictionary<object, object> map)
		{
			base.CopyFrom(original, map);
			AudioSource a = (AudioSource)original;
			clip = a.clip;
			volume = a.volume;
			pitch = a.pitch;
			mute = a.mute;
			loop = a.loop;
			maxDistance = a.maxDistance;
			playOnAwake = a.playOnAwake;
		}

		internal override void EngineAwake()
		{
			if (playOnAwake) Play();
		}

		internal override void EngineActivated()
		{
			if (playOnAwake) Play();
		}
	}

	/// <summary>Plays on awake (and on each activation) for `duration` seconds; nothing is drawn.</summary>
	public class ParticleSystem : Component
	{
		float _time;
		bool _playing;

		/// <summary>Placeholder play time in seconds.</summary>
		public float duration { get; set; } = 1f;
		public bool playOnAwake { get; set; } = true;

		public bool isPlaying
		{
			get { return _playing; }
		}

		public void Play()
		{
			_playing = true;
			_time = 0f;
		}

		public void Stop()
		{
			_playing = false;
		}

		internal override void EngineAwake()
		{
			if (playOnAwake) Play();
		}

		internal override void EngineActivated()
		{
			if (playOnAwake) Play();
		}

		internal void Advance(float dt)
		{
			if (!_playing) return;
			_time += dt;
			if (_time >= duration) _playing = false;
		}

		internal override void CopyFrom(Component original, Dictionary<object, object> map)
		{
			ParticleSystem p = (ParticleSystem)original;
			duration = p.duration;
			playOnAwake = p.playOnAwake;
		}
	}

	/// <summary>Nothing is drawn; it keeps its settings and maps world points to the screen.</summary>
	public class Camera : Behaviour
	{
		/// <summary>Stand-in for the "MainCamera" tag: Camera.main is the first live, active,
		/// enabled camera with this set.</summary>
		public bool isMain;
		public float orthographicSize { get; set; } = 5f;
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.SceneObjects)
				{
					if (!go.active) continue;
					foreach (Component c in go.components)
					{
						Camera cam = c as Camera;
						if (cam != null && !cam.destroyed && cam.isMain && cam.enabled) return cam;
					}
				}
				return null;
			}
		}

		/// <summary>Pixels from the screen's bottom left for an orthographic view; z is the distance
		/// in front of the camera. The camera looks along its z axis.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float pw = rect.width * Screen.width;
			float ph = rect.height * Screen.height;
			float aspect = ph != 0f ? pw / ph : 1f;
			float vx = local.x / (orthographicSize * aspect) * 0.5f + 0.5f;
			float vy = local.y / orthographicSize * 0.5f + 0.5f;
			return new Vector3(rect.x * Screen.width + vx * pw, rect.y * Screen.height + vy * ph, local.z);
		}

		internal override void CopyFrom(Component original, Dictionary<object, object> map)
		{
			base.CopyFrom(original, map);
			Camera c = (Camera)original;
			isMain = c.isMain;
			orthographicSize = c.orthographicSize;
			rect = c.rect;
		}
	}

	/// <summary>Only marks an object as clickable.</summary>
	public class BoxCollider : Component
	{
	}
}
