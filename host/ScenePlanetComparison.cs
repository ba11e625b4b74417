using UnityEngine;

/// <summary>
/// Scene 4, planet_comparison: the developers' scene for judging planet sizes against the moon.
/// The Horizontal/Vertical axes move the moon, RstickH/RstickV the row of planets; an eye on the
/// big planet turns toward the moon.
/// </summary>
static class ScenePlanetComparison
{
	public static void Build()
	{
		GameObject cam = B.Obj("main camera", null, 0, 0, -15);
		cam.AddComponent<Camera>().isMain = true;

		GameObject moon = B.Obj("moon", null, 0, -4);
		moon.AddComponent<test_moon_behavior>();
		B.Sprite(moon, "moon face", "moon");
		B.Label(moon, "moon name", "moon", 0, -1f).transform.localScale = new Vector3(0.4f, 0.4f, 1);

		GameObject holder = B.Obj("planet holder");
		string[] names = { "basic", "fast", "sun", "gas", "rich", "black_hole" };
		float[] sizes = { 3, 2.5f, 4, 5, 2.5f, 2.5f };
		float x = -14;
		GameObject gas = null;
		for (int i = 0; i < names.Length; i++)
		{
			x += sizes[i] / 2 + 1;
			GameObject planet = B.Obj("planet " + names[i], holder, x, 2);
			GameObject model = B.Obj("model", planet);
			model.transform.localScale = new Vector3(sizes[i] * 0.75f, sizes[i] * 0.75f, sizes[i] * 0.75f);
			B.Sprite(model, "surface", "planet " + names[i]);
			B.Label(planet, "name", names[i], 0, -sizes[i] / 2 - 0.5f).transform.localScale = new Vector3(0.4f, 0.4f, 1);
			if (names[i] == "gas")
			{
				gas = planet;
			}
			x += sizes[i] / 2 + 1;
		}

		planet_comparison c = B.Obj("planet comparison").AddComponent<planet_comparison>();
		c.moon = moon;
		c.planet_holder = holder;

		// an eye on the gas giant, looking at the moon
		GameObject eye = B.Obj("eye", gas, 0, 0.3f, -2f);
		eye.AddComponent<test_eye_behavior>().moon_obj = moon;
		B.Sprite(eye, "pupil", "pupil", 0, 0.1f);
	}
}
