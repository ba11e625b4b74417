using UnityEngine;

// Plane maths for headings. Angles are in degrees, counter-clockwise from +y, as z rotations.



public static class MathP
{
	const float DEG2RAD = System.MathF.PI / 180f;
	const float RAD2DEG = 180f / System.MathF.PI;

	/// <summary>
	/// r·(sin, −cos) of the angle: the way the world moves for a moon heading that angle, e.g.
	/// angle 0 gives (0, −r).
	/// </summary>
	public static Vector2 pol2cart( float angle, float r )
	{
		float a = angle * DEG2RAD;
		return new Vector2( r * System.MathF.Sin( a ), -r * System.MathF.Cos( a ) );
	}

	public static float dist_sqr( Vector2 a, Vector2 b )
	{
		float dx = b.x - a.x;
		float dy = b.y - a.y;
		return dx * dx + dy * dy;
	}

	/// <summary>
	/// Heading from a toward b, e.g. b straight above a gives 0 and b to the left gives 90.
	/// </summary>
	public static float get_angle( Vector2 a, Vector2 b )
	{
		return System.MathF.Atan2( a.x - b.x, b.y - a.y ) * RAD2DEG;
	}

	public static float get_angle( Transform a, Transform b )
	{
		return get_angle( (Vector2)a.position, (Vector2)b.position );
	}
}
