/*
 * Keeps one music player across scene loads. The first instance registers in globals and persists,
 * and later copies destroy themselves. play_by_name switches to a named clip, or just restores the
 * target volume when that clip is current. Update eases the volume toward the target with
 * SmoothDamp over fade_speed.
 */
using UnityEngine;

public class music_jukebox_behavior : MonoBehaviour {
	public AudioClip[] music;
	
	public float max_volume;
	public float fade_speed;
	private float target_volume;
	
	private float dvolume;
	
	private string current_music;

	void Awake () {
		if (globals.music_jukebox==null) {
			DontDestroyOnLoad(gameObject);
			globals.music_jukebox = this;
		} else {
			Destroy(gameObject);
		}
	}
	
	void Start () {
		dvolume = 0.0f;
		// Starts silent, so the first play_by_name or fade_in fades the music up rather than
		// cutting in.
		audio.volume = 0.0f;
		
		current_music = audio.clip.name;
	}
	
	public void play_by_name (string n) {
		if (current_music == n) {
			target_volume = max_volume;
			return;
		}
		bool found=false;
		for (int i=0; i<music.Length; i++) {
			if (music[i] != null && music[i].name == n) {
				audio.clip = music[i];
				audio.Play();
				target_volume = max_volume;
				found = true;
				current_music = n;
				break;
			}
		}
		if (!found) {
			Debug.Log("no music clip found with name: "+n);
		}
	}
	
	/// <summary>
	/// The default of -1, or any value at or below 0, keeps the current fade_speed. A positive
	/// value replaces it for later fades as well.
	/// </summary>
	public void fade_out (float f=-1) {
		target_volume = 0.0f;
		if (f > 0) {
			fade_speed = f;
		}
	}
	
	public void fade_in (float f=-1) {
		target_volume = max_volume;
		if (f > 0) {
			fade_speed = f;
		}
	}

	void Update () {
		// SmoothDamp keeps its rate in dvolume between frames. Once the volume equals the target
		// exactly, updates stop.
		if (audio.volume != target_volume) {
			audio.volume = Mathf.SmoothDamp(audio.volume, target_volume, ref dvolume, fade_speed);
		}
	}
}
