using UnityEngine;

/// <summary>
/// Small helpers the scene builders share: what a designer would drag together in the editor.
/// Art is placeholder (blank sprites, silent clips).
/// </summary>
static class B
{
	public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.transform.parent = parent.transform;
		}
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	/// <summary>A new child object holding one component of type T.</summary>
	public static T Add<T>(GameObject parent, string name, float x = 0, float y = 0, float z = 0) where T : Component
	{
		return Obj(name, parent, x, y, z).AddComponent<T>();
	}

	/// <summary>A label showing its text in the current language: a key of the language files
	/// reads as its value, any other text as it is.</summary>
	public static UILabel Label(GameObject parent, string name, string text = "", float x = 0, float y = 0)
	{
		UILabel l = Add<UILabel>(parent, name, x, y);
		l.text = Localization.instance.Get(text);
		return l;
	}

	public static UISprite Sprite(GameObject parent, string name, string sprite = "", float x = 0, float y = 0)
	{
		UISprite s = Add<UISprite>(parent, name, x, y);
		s.spriteName = sprite;
		return s;
	}

	/// <summary>
	/// A button as the prefabs hold it: a collider, a UIButton tinting its sliced background, a
	/// label and a pulsing outline (created after the background, which Awake looks up first).
	/// </summary>
	public static T Button<T>(GameObject parent, string name, string text = "", float x = 0, float y = 0) where T : button_behavior
	{
		GameObject go = Obj(name, parent, x, y);
		go.AddComponent<BoxCollider>();
		UIButton ui = go.AddComponent<UIButton>();
		UISlicedSprite background = Add<UISlicedSprite>(go, "background");
		ui.tweenTarget = background.gameObject;
		ui.disabledColor = Color.gray;
		Label(go, "label", text);
		UISprite outline = Sprite(go, "outline", "button outline");
		outline.gameObject.AddComponent<TweenScale>();
		T b = go.AddComponent<T>();
		b.outline = outline;
		b.next_button = new button_behavior[4];
		return b;
	}

	public static check_button_behavior Check(GameObject parent, string name, string description, float x = 0, float y = 0)
	{
		check_button_behavior c = Button<check_button_behavior>(parent, name, "", x, y);
		c.toggle_sprite = Sprite(c.gameObject, "toggle");
		c.on_name = "check on";
		c.off_name = "check off";
		c.description = description;
		return c;
	}

	public static T Described<T>(GameObject parent, string name, string text, string description, float x = 0, float y = 0) where T : described_button_behavior
	{
		T b = Button<T>(parent, name, text, x, y);
		b.description = description;
		return b;
	}

	/// <summary>
	/// A position tween from one local position to another; a disabled one waits at its start.
	/// </summary>
	public static TweenPosition TweenPos(GameObject go, Vector3 from, Vector3 to, bool enabled = false, float duration = 1f)
	{
		TweenPosition t = go.AddComponent<TweenPosition>();
		t.from = from;
		t.to = to;
		t.duration = duration;
		t.enabled = enabled;
		go.transform.localPosition = from;
		return t;
	}

	/// <summary>The colour and scale flash that counters and tokens play.</summary>
	public static void Flash(GameObject go)
	{
		TweenColor c = go.AddComponent<TweenColor>();
		c.from = Color.yellow;
		c.duration = 0.5f;
		c.enabled = false;
		TweenScale s = go.AddComponent<TweenScale>();
		s.from = new Vector3(1.5f, 1.5f, 1f);
		s.duration = 0.5f;
		s.enabled = false;
	}

	public static AudioClip Clip(string name, float length = 1f)
	{
		return new AudioClip(name, length);
	}

	public static AudioClip[] Clips(params string[] names)
	{
		AudioClip[] clips = new AudioClip[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			clips[i] = Clip(names[i]);
		}
		return clips;
	}

	public static AudioSource Audio(GameObject go, string clip = null, float length = 1f)
	{
		AudioSource a = go.AddComponent<AudioSource>();
		if (clip != null)
		{
			a.clip = Clip(clip, length);
		}
		return a;
	}

	/// <summary>A looping sound that plays whenever its object is on; the game mutes it or sets its
	/// volume.</summary>
	public static AudioSource Loop(GameObject go, string clip, float length)
	{
		AudioSource a = Audio(go, clip, length);
		a.loop = true;
		a.playOnAwake = true;
		return a;
	}

	public static sfx_set_class Set(string name, params string[] clips)
	{
		sfx_set_class s = new sfx_set_class();
		s.name = name;
		s.sfx = Clips(clips);
		return s;
	}

	/// <summary>A jukebox with its audio source, clips by name and named random sets.</summary>
	public static sfx_jukebox_behavior Jukebox(GameObject parent, string name, string[] clips, params sfx_set_class[] sets)
	{
		GameObject go = Obj(name, parent);
		Audio(go);
		sfx_jukebox_behavior j = go.AddComponent<sfx_jukebox_behavior>();
		j.sfx = Clips(clips);
		j.sfx_set = sets;
		return j;
	}

	public static AnimationClip AnimClip(string name, float length, bool loop = false)
	{
		return new AnimationClip(name, length, loop);
	}

	/// <summary>An Animation holding the clips; the first is its default clip.</summary>
	public static Animation Anim(GameObject go, params AnimationClip[] clips)
	{
		Animation a = go.AddComponent<Animation>();
		foreach (AnimationClip c in clips)
		{
			a.AddClip(c, c.name);
		}
		if (clips.Length > 0)
		{
			a.clip = clips[0];
		}
		return a;
	}

	public static ParticleSystem Particles(GameObject parent, string name, float duration = 1f)
	{
		ParticleSystem p = Add<ParticleSystem>(parent, name);
		p.duration = duration;
		return p;
	}

	/// <summary>next_button slots: 0 up, 1 right, 2 down, 3 left.</summary>
	public static void Link(button_behavior b, button_behavior up, button_behavior right, button_behavior down, button_behavior left)
	{
		b.next_button = new button_behavior[] { up, right, down, left };
	}

	/// <summary>Two halves closed at the start of their tweens, open (offscreen) at the end.</summary>
	public static curtains_behavior Curtains(GameObject parent, string name, bool open_at_start)
	{
		GameObject go = Obj(name, parent, 0, 0, -20);
		curtains_behavior c = go.AddComponent<curtains_behavior>();
		c.curtain = new TweenPosition[2];
		for (int i = 0; i < 2; i++)
		{
			float side = i == 0 ? -1 : 1;
			GameObject half = Sprite(go, name + (i == 0 ? " left" : " right"), "curtain").gameObject;
			c.curtain[i] = TweenPos(half, new Vector3(side * 240, 0, 0), new Vector3(side * 720, 0, 0), open_at_start, 0.6f);
		}
		return c;
	}

	/// <summary>A burst that grows and fades; hidden until reset() shows it where it's needed.</summary>
	public static explosion_behavior Explosion(GameObject parent, string name, string sprite, float start, float grow, float fade, bool real_time)
	{
		explosion_behavior e = Sprite(parent, name, sprite).gameObject.AddComponent<explosion_behavior>();
		e.starting_scale = start;
		e.scale_speed = grow;
		e.fade_speed = fade;
		e.ignore_timescale = real_time;
		e.gameObject.SetActiveRecursively(false);
		return e;
	}

	public static GameObject Prefab(GameObject go)
	{
		Engine.MarkPrefab(go);
		return go;
	}
}
