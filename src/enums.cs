/// <summary>
/// Named constants for game modes, game and title screen states, goals, hints, shop items, jump
/// phases, pickups, planet pool slots, planet types, platforms, purchase outcomes and sneeze
/// phases; none sets explicit values, so each member takes its position, starting at zero.
/// </summary>
public enum game_mode_enum
{
	normal,
	frolic,
	credits
}
public enum gamestate_enum
{
	play,
	game_over,
	show_goals,
	show_results,
	shop,
	show_hint,
	show_continue,
	new_game,
	pause,
	confirm_restart,
	confirm_quit_to_shop,
	opening_comic,
	ending_comic,
	credits,
	frolic_comic,
	frolic_over,
	crab_comic
}
public enum goal_type_enum
{
	distance,
	stars,
	sneezes,
	jump,
	sun,
	combo,
	frozen,
	fast,
	gas,
	rich,
	smokey,
	comet,
	record
}
public enum hint_enum
{
	start,
	crab,
	jump,
	precise_sneeze,
	star,
	refill,
	orbit,
	sun,
	combo,
	combo_refill,
	frozen,
	fast,
	gas,
	rich,
	smokey,
	comet,
	record,
	black_hole,
	shop,
	frolic_unlocked,
	frolic_start,
	time_token
}
public enum item_enum
{
	max_sneezes,
	wax,
	jump,
	magnet,
	bounce,
	basic_planet,
	fast_planet,
	rich_planet,
	gas_planet,
	smokey_planet,
	comet,
	black_hole,
	aimed,
	crab_spray,
	star_doubler,
	stars1k,
	stars5k,
	stars50k
}
public enum jump_state_enum
{
	none,
	rising,
	falling
}
public enum pickup_type_enum
{
	none,
	star,
	dust,
	time
}
public enum planet_pool_state_enum
{
	inactive,
	spent,
	active
}
public enum planet_type_enum
{
	basic,
	fast,
	sun,
	gas,
	rich,
	star_cluster,
	black_hole,
	comet,
	smokey,
	record,
	friend
}
public enum platform_enum
{
	ios,
	android_play,
	android_amazon,
	android_nook,
	android_ouya,
	desktop
}
public enum purchase_result_enum
{
	none,
	waiting,
	success,
	failed,
	cancelled
}
public enum sneeze_enum
{
	none,
	ahh,
	spinning,
	choo,
	forced,
	omega_ahh,
	omega_choo
}
/// <summary>
/// The title screen starts in init, and its Update switches to main once the placard, panels and
/// UFO have settled; start_game, show_reset and show_info are then entered through the state
/// setter, which plays each one's tween, highlight move and sound.
/// </summary>
public enum title_state_enum
{
	init,
	main,
	start_game,
	show_reset,
	show_info,
	options
}
