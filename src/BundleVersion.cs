using UnityEngine;

// The version string shown on the title screen.



public static class BundleVersion
{
	public static string get()
	{
		return "1.0";
	}
}
