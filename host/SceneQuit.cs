using UnityEngine;

/// <summary>Scene 3, moon_quit: quits the program a second after it opens.</summary>
static class SceneQuit
{
	public static void Build()
	{
		B.Obj("quit").AddComponent<quit_behavior>();
	}
}
