using UnityEngine;

/// <summary>
/// Removes its object when its particle system stops playing; an object with no particle system is
/// never removed.
/// </summary>
public class vfx_autodestruct_behavior : MonoBehaviour
{
	ParticleSystem vfx;

	// Use this for initialization
	void Start()
	{
		vfx = gameObject.GetComponent<ParticleSystem>();
	}
	
	// Update is called once per frame
	void Update()
	{
		if (vfx && !vfx.isPlaying)
		{
			Destroy(gameObject);
		}
	}
}
