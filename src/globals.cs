using UnityEngine;
using System.Collections.Generic;

// Shared objects, game data, tuning constants and small helpers used across the game's scripts.
// World units are about a moon diameter; distance is how far the planets' holder has scrolled down.



public static class globals
{
	//// shared objects
	public static maingame						main_game;
	public static music_jukebox_behavior		music_jukebox;
	public static button_highlight_behavior		button_highlight;
	public static game_mode_enum				game_mode	= game_mode_enum.normal;
	public static platform_enum					platform	= platform_enum.android_amazon;
	public static bool							mute_sfx;
	public static bool							mute_music;

	/// <summary>
	/// Only the controller console is driven by a joystick; it moves the button highlight.
	/// </summary>
	public static bool using_joystick
	{
		get{ return platform == platform_enum.android_ouya; }
	}

	//// store and version
	public static string	bundle_id					= "com.example.game";
	public const string		ANDROID_PLAY_IAP_SUFFIX		= ".play";
	public const float		VERSION						= 1.0f;
	public static bool		reset_resets_achievements	= false;
	public static bool		use_gamecenter				= true;
	public static float		max_aspect_ratio			= 1.78f;
	public static string[]	iap_pids					= { "crab_spray", "star_doubler", "stars1k", "stars5k", "stars50k" };

	//// world
	public const float	MOON_DIAMETER			= 1f;
	public const float	MAXDIST					= 20f;		// spawn and cull horizon around the moon
	public const float	SPACE_BETWEEN_PLANETS	= 1f;
	public const float	NEW_PLANET_POS_VARIANCE	= 60f;		// degrees either side of straight ahead
	public const float	PLANET_TILT_VARIANCE	= 30f;		// degrees either side of upright
	public const float	NORMAL_MODE_GOAL_DISTANCE	= 2000f;	// where mother earth waits
	public const float	WALL_FREQUENCY			= 400f;		// distance between ice walls
	public const int	MIN_RECORD_PLANET_DISTANCE	= 100;
	public const float	DUST_IN_CLUSTERS_END_DISTANCE	= 1000f;

	//// moon
	public const float	MOON_MIN_SPEED			= 3f;		// units per second
	public const float	MOON_MAX_SPEED			= 24f;
	public const float	JUMP_INITIAL_ZSPEED		= -6f;		// negative z is up, toward the camera
	public const float	MOON_MIN_ZSPEED			= -1f;		// a smaller rebound than this comes to rest
	public const float	MOON_SPIN_SPEED			= 300f;		// degrees per second while aiming
	public const float	SNEEZE_TIMER_MAX		= 720f;		// degrees of spin before the sneeze is forced
	public const float	OMEGA_SNEEZE_ANGLE		= 45f;
	public const float	ORBIT_SPRING_DURATION	= 0.25f;
	public const float	ICE_VELOCITY_MULT		= 0.5f;		// a frozen moon drifts at half speed
	public const int	STARTING_FREEZE_STRENGTH	= 5;	// taps to break the ice
	public const float	AHH_TIME_DILATION		= 0.25f;
	public const float	BLACK_HOLE_TIME_SCALE	= 0.5f;
	public const float	BOUNCE_TIME_SCALE		= 0.2f;		// extra game speed per free bounce left
	public const float	FLAME_FREQUENCY			= 0.1f;		// seconds between flames after a sun burn

	//// planets
	public const float	GAS_GIANT_HAT_RANGE		= 30f;		// degrees from the hat that still count
	public const float	GAS_GIANT_SPEED_BOOST	= 8f;
	public const int	COMET_COUNTDOWN_START	= 5;		// hops before the comet runs out of gas
	public const float	COMET_FLY_SPEED			= 2f;
	public const float	COMET_MAX_Z				= -2f;
	public const float	COMET_SMOKE_FREQUENCY	= 0.15f;

	//// pickups and combos
	public const int	STARTING_PICKUPS		= 80;
	public const float	STAR_COLLECT_SPEED		= 10f;
	public const float	STARDUST_STAR_ROT_SPEED	= 90f;
	public const int	STAR_SFX_FREQUENCY		= 10;
	public const float	MIN_TIME_BETWEEN_STAR_PICKUP_SFX	= 0.05f;
	public const int	STAR_HINT_AT_STARS_COLLECTED	= 10;
	public const int	SNEEZE_REFILL_COMBO		= 10;
	public const int	TIME_REFILL_COMBO		= 5;

	//// crab, frolic and flow
	public const int	CRAB_START_STARS_PER_LIFETIME_RUN	= 10;
	public const float	FROLIC_START_TIME		= 60f;
	public const int	SECONDS_PER_FROLIC_TOKEN	= 5;
	public const float	FINAL_COUNTDOWN_TIME	= 5f;
	public const float	FROLIC_FAR_BG_SPEED		= 10f;		// distance per degree of background turn
	public const int	STARTING_CONTINUES		= 1;
	public const int	MAX_CURRENT_GOALS		= 3;
	public const int	SHOW_SHOP_HINT_AT_RUNS	= 5;
	public const int	AD_FREQUENCY			= 3;
	public const float	CLICK_GRACE				= 0.3f;
	public const int	MAX_HINT_TEXT_LINES		= 4;

	//// camera (negative z is toward the viewer)
	public const float	CAMERA_MIN_DEFAULT_ZOOM	= -10f;
	public const float	CAMERA_MAX_DEFAULT_ZOOM	= -14f;
	public const float	CAMERA_ZOOM_OUT			= -4f;



	/// <summary>
	/// One entry per item_enum, in enum order: the upgrades, then the premium items, whose single
	/// price is in whole dollars and whose increment is what one purchase gives.
	/// </summary>
	public static Dictionary<item_enum, item_data_class> item_data = new Dictionary<item_enum, item_data_class>
	{
		// type, zero description, hint sprite, base value, increment, exponential, premium, prices.
		// Values: sneezes at a run's start, drag in flight, gravity of a jump, pickup radius, free
		// bounces, extra catch margin on the butterfly's planet, drag on fast planets (negative
		// speeds up), stars on rich planets, (levels decide the walls after which gas, smokey and
		// comet planets come), distance from which black holes appear, aimed sneeze speed.
		{ item_enum.max_sneezes,	new item_data_class( item_enum.max_sneezes,		true,	"item hint max_sneezes",	0f,		1f,		false,	false,	new int[]{ 25, 250, 750, 2000, 5000 } ) },
		{ item_enum.wax,			new item_data_class( item_enum.wax,				false,	"item hint wax",			1.5f,	0.8f,	true,	false,	new int[]{ 50, 150, 400, 1000, 2500 } ) },
		{ item_enum.jump,			new item_data_class( item_enum.jump,			false,	"item hint jump",			12f,	0.85f,	true,	false,	new int[]{ 75, 200, 500, 1200, 3000 } ) },
		{ item_enum.magnet,			new item_data_class( item_enum.magnet,			false,	"item hint magnet",			0.6f,	0.4f,	false,	false,	new int[]{ 40, 120, 350, 900, 2200 } ) },
		{ item_enum.bounce,			new item_data_class( item_enum.bounce,			true,	"item hint bounce",			0f,		1f,		false,	false,	new int[]{ 100, 300, 700, 1500, 3500 } ) },
		{ item_enum.basic_planet,	new item_data_class( item_enum.basic_planet,	false,	"item hint basic_planet",	0.2f,	0.3f,	false,	false,	new int[]{ 60, 180, 450, 1100, 2600 } ) },
		{ item_enum.fast_planet,	new item_data_class( item_enum.fast_planet,		false,	"item hint fast_planet",	-2f,	-1.5f,	false,	false,	new int[]{ 120, 350, 800, 1800, 4000 } ) },
		{ item_enum.rich_planet,	new item_data_class( item_enum.rich_planet,		false,	"item hint rich_planet",	12f,	6f,		false,	false,	new int[]{ 150, 400, 900, 2000, 4500 } ) },
		{ item_enum.gas_planet,		new item_data_class( item_enum.gas_planet,		true,	"item hint gas_planet",		0f,		1f,		false,	false,	new int[]{ 250, 600, 1400, 3000, 6000 } ) },
		{ item_enum.smokey_planet,	new item_data_class( item_enum.smokey_planet,	true,	"item hint smokey_planet",	0f,		1f,		false,	false,	new int[]{ 300, 700, 1600, 3500, 7000 } ) },
		{ item_enum.comet,			new item_data_class( item_enum.comet,			true,	"item hint comet",			0f,		1f,		false,	false,	new int[]{ 400, 900, 2000, 4000, 8000 } ) },
		{ item_enum.black_hole,		new item_data_class( item_enum.black_hole,		false,	"item hint black_hole",		300f,	150f,	false,	false,	new int[]{ 200, 500, 1200, 2800, 6000 } ) },
		{ item_enum.aimed,			new item_data_class( item_enum.aimed,			true,	"item hint aimed",			10f,	2f,		false,	false,	new int[]{ 500, 1200, 2500, 5000, 10000 } ) },
		{ item_enum.crab_spray,		new item_data_class( item_enum.crab_spray,		false,	"item hint crab_spray",		0f,		3f,		false,	true,	new int[]{ 1 } ) },
		{ item_enum.star_doubler,	new item_data_class( item_enum.star_doubler,	false,	"item hint star_doubler",	0f,		1f,		false,	true,	new int[]{ 3 } ) },
		{ item_enum.stars1k,		new item_data_class( item_enum.stars1k,			false,	"item hint stars1k",		0f,		1000f,	false,	true,	new int[]{ 1 } ) },
		{ item_enum.stars5k,		new item_data_class( item_enum.stars5k,			false,	"item hint stars5k",		0f,		5000f,	false,	true,	new int[]{ 3 } ) },
		{ item_enum.stars50k,		new item_data_class( item_enum.stars50k,		false,	"item hint stars50k",		0f,		50000f,	false,	true,	new int[]{ 10 } ) }
	};



	/// <summary>
	/// Goals in the order they are dealt; one of each type is tracked at a time, so the types are
	/// interleaved by rising difficulty. A record goal's value is set when it is dealt.
	/// </summary>
	public static List<goal_data_class> goal_data = new List<goal_data_class>
	{
		new goal_data_class( goal_type_enum.distance,	100,	10 ),
		new goal_data_class( goal_type_enum.stars,		25,		10 ),
		new goal_data_class( goal_type_enum.jump,		1,		10 ),
		new goal_data_class( goal_type_enum.combo,		3,		15 ),
		new goal_data_class( goal_type_enum.sun,		1,		15 ),
		new goal_data_class( goal_type_enum.distance,	250,	20 ),
		new goal_data_class( goal_type_enum.stars,		75,		20 ),
		new goal_data_class( goal_type_enum.sneezes,	1,		20 ),
		new goal_data_class( goal_type_enum.fast,		3,		25 ),
		new goal_data_class( goal_type_enum.rich,		10,		25 ),
		new goal_data_class( goal_type_enum.jump,		3,		30 ),
		new goal_data_class( goal_type_enum.combo,		5,		30 ),
		new goal_data_class( goal_type_enum.distance,	500,	40 ),
		new goal_data_class( goal_type_enum.frozen,		1,		40 ),
		new goal_data_class( goal_type_enum.record,		0,		50 ),
		new goal_data_class( goal_type_enum.stars,		150,	50 ),
		new goal_data_class( goal_type_enum.sun,		3,		50 ),
		new goal_data_class( goal_type_enum.sneezes,	3,		60 ),
		new goal_data_class( goal_type_enum.fast,		10,		60 ),
		new goal_data_class( goal_type_enum.gas,		1,		75 ),
		new goal_data_class( goal_type_enum.rich,		30,		75 ),
		new goal_data_class( goal_type_enum.combo,		10,		80 ),
		new goal_data_class( goal_type_enum.jump,		6,		80 ),
		new goal_data_class( goal_type_enum.distance,	800,	100 ),
		new goal_data_class( goal_type_enum.smokey,		1,		100 ),
		new goal_data_class( goal_type_enum.frozen,		3,		100 ),
		new goal_data_class( goal_type_enum.comet,		1,		120 ),
		new goal_data_class( goal_type_enum.stars,		300,	120 ),
		new goal_data_class( goal_type_enum.record,		0,		150 ),
		new goal_data_class( goal_type_enum.gas,		3,		150 ),
		new goal_data_class( goal_type_enum.sneezes,	6,		150 ),
		new goal_data_class( goal_type_enum.fast,		20,		150 ),
		new goal_data_class( goal_type_enum.sun,		5,		150 ),
		new goal_data_class( goal_type_enum.combo,		15,		200 ),
		new goal_data_class( goal_type_enum.rich,		60,		200 ),
		new goal_data_class( goal_type_enum.distance,	1200,	250 ),
		new goal_data_class( goal_type_enum.smokey,		3,		200 ),
		new goal_data_class( goal_type_enum.comet,		2,		250 ),
		new goal_data_class( goal_type_enum.jump,		10,		250 ),
		new goal_data_class( goal_type_enum.frozen,		5,		250 ),
		new goal_data_class( goal_type_enum.stars,		600,	300 ),
		new goal_data_class( goal_type_enum.gas,		5,		300 ),
		new goal_data_class( goal_type_enum.distance,	1600,	400 ),
		new goal_data_class( goal_type_enum.combo,		25,		400 ),
		new goal_data_class( goal_type_enum.comet,		3,		400 ),
		new goal_data_class( goal_type_enum.record,		0,		500 ),
		new goal_data_class( goal_type_enum.stars,		1000,	500 ),
		new goal_data_class( goal_type_enum.distance,	2000,	1000 )
	};



	/// <summary>
	/// One hint per hint_enum, indexed by its value. Built at each get so the text is in the
	/// current language; key "hint <name>", image "hint <name>".
	/// </summary>
	public static hint_data_class[] hint
	{
		get {
			string[] names = System.Enum.GetNames( typeof(hint_enum) );
			hint_data_class[] h = new hint_data_class[names.Length];
			for( int i = 0; i < names.Length; i++ )
				h[i] = new hint_data_class( localize( "hint " + names[i] ), "hint " + names[i] );
			return h;
		}
	}

	/// <summary>
	/// A few words per planet_type_enum, indexed by its value; key "impact <type>" holds them split
	/// by '|', in the current language.
	/// </summary>
	public static string_collection_class[] planet_impact_text
	{
		get {
			string[] names = System.Enum.GetNames( typeof(planet_type_enum) );
			string_collection_class[] t = new string_collection_class[names.Length];
			for( int i = 0; i < names.Length; i++ )
				t[i] = new string_collection_class( localize( "impact " + names[i] ).Split( '|' ) );
			return t;
		}
	}



	//// functions

	public static string localize( string key )
	{
		return Localization.instance.Get( key );
	}

	/// <summary>
	/// Key "goal <type>" with {0} for the value; a value of 1 uses "goal <type> one".
	/// </summary>
	public static string goal_description( int n )
	{
		goal_data_class g = goal_data[n];
		string key = "goal " + g.type.ToString();
		if( g.value == 1 )
			key += " one";
		return string.Format( localize( key ), g.value.ToString( "#,###,##0" ) );
	}

	/// <summary>
	/// NGUI's colour tag, e.g. "[ff00ff]" for magenta.
	/// </summary>
	public static string color_to_rgb( Color c )
	{
		return "[" + color_byte( c.r ) + color_byte( c.g ) + color_byte( c.b ) + "]";
	}

	static string color_byte( float f )
	{
		int n = (int)( f * 255f + 0.5f );
		if( n < 0 )
			n = 0;
		else if( n > 255 )
			n = 255;
		return n.ToString( "x2" );
	}

	public static string full_path( Transform t )
	{
		string path = t.name;
		while( t.parent != null )
		{
			t = t.parent;
			path = t.name + "/" + path;
		}
		return path;
	}

	public static Vector2 yz( Vector3 v )
	{
		return new Vector2( v.y, v.z );
	}

	public static void load_scene( string name )
	{
		Application.LoadLevel( name );
	}

	/// <summary>
	/// Levels are saved as one comma-separated list in enum order; missing entries load as 0.
	/// The crab spray's level is its stock.
	/// </summary>
	public static void load_item_levels()
	{
		string[] s = PlayerPrefs.GetString( "upgrade" ).Split( ',' );
		for( int i = 0; i < item_data.Count; i++ )
		{
			int level = 0;
			if( i < s.Length )
				int.TryParse( s[i], out level );
			item_data[(item_enum)i].current_level = level;
		}
	}

	public static void save_item_levels()
	{
		string s = string.Empty;
		for( int i = 0; i < item_data.Count; i++ )
		{
			if( i > 0 )
				s += ",";
			s += item_data[(item_enum)i].current_level.ToString();
		}
		PlayerPrefs.SetString( "upgrade", s );
	}

	public static void load_mutes()
	{
		mute_sfx	= PlayerPrefs.GetInt( "mute_sfx" ) > 0;
		mute_music	= PlayerPrefs.GetInt( "mute_music" ) > 0;
	}

	public static void save_mutes()
	{
		PlayerPrefs.SetInt( "mute_sfx", mute_sfx ? 1 : 0 );
		PlayerPrefs.SetInt( "mute_music", mute_music ? 1 : 0 );
	}

	public static int total_upgrades_bought()
	{
		int n = 0;
		foreach( item_data_class item in item_data.Values )
		{
			if( !item.premium )
				n += item.current_level;
		}
		return n;
	}

	public static int total_upgrades_available()
	{
		int n = 0;
		foreach( item_data_class item in item_data.Values )
		{
			if( !item.premium )
				n += item.max_level;
		}
		return n;
	}

	public static bool can_afford_cheapest_upgrade( int stars )
	{
		foreach( item_data_class item in item_data.Values )
		{
			if( !item.premium && item.current_price > -1 && item.current_price <= stars )
				return true;
		}
		return false;
	}
}
