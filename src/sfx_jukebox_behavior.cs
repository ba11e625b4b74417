/*
 * Plays sound clips on this object's AudioSource by name. play_by_name uses the first clip in sfx
 * whose name matches exactly, and play_from_set plays a random clip from the first set with a
 * matching name. With one_at_a_time on, the new clip replaces the source's clip and restarts it,
 * cutting off the previous sound; otherwise PlayOneShot layers sounds on top of each other.
 */
using UnityEngine;

[System.Serializable]
public class sfx_set_class
{
	public string name;
	public AudioClip[] sfx;
	
	public sfx_set_class()
	{
	}
	
	public AudioClip random_sfx()
	{
		// A null or empty set returns null, and play_from_set then plays nothing.
		if(sfx == null || sfx.Length < 1)
		{
			Debug.Log ("empty sfx set referenced: " + name);
			return null;
		}
		else return sfx[Random.Range(0, sfx.Length)];
	}
}

public class sfx_jukebox_behavior : MonoBehaviour 
{
	public AudioClip[] sfx;
	public sfx_set_class[] sfx_set;
	
	public bool one_at_a_time = false;
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// call by name to play any sfx available for reference by name/containing the reference string
	public void play_by_name(string n)
	{
		bool found = false;
		for(int i=0; i<sfx.Length; i++)
		{
			if(sfx[i] != null && sfx[i].name == n)
			{
				if(one_at_a_time)
				{
					audio.clip = sfx[i];
					audio.Play();
				}
				else
				{
					audio.PlayOneShot(sfx[i]);
				}
				found = true;
				break;
			}
		}
		
		if(!found)
		{
			Debug.Log ("no audioclip found with name: " + n);
		}
	}
	
	// call by set name to play a random one of that set
	public void play_from_set(string n)
	{
		bool found = false;
		for(int i=0; i<sfx_set.Length; i++)
		{
			if(sfx_set[i] != null && sfx_set[i].name == n)
			{
				AudioClip clip = sfx_set[i].random_sfx();
				if(clip != null)
				{
					if(one_at_a_time)
					{
						audio.clip = clip;
						audio.Play();
					}
					else
					{
						audio.PlayOneShot(clip);
					}
				}
				// Marked found even when the clip is null, so only the empty-set message is
				// logged.
				found = true;
				break;
			}
		}
		
		if(!found)
		{
			Debug.Log ("no sfx set found with name: " + n);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
