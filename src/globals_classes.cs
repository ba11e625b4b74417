/*
 * Plain data holders: an int range, upgrade item definitions whose value and price depend on
 * level, goal and hint records, and a set of strings that yields a random entry.
 */
using UnityEngine;

// Varius defines and classes to help more easily transfer and categorize data. Primarily for globals.cs.



[System.Serializable]
public class int_range
{
	public int min;
	public int max;
}



public class item_data_class
{
	public item_enum type;
	public bool zero_description;
	public string hint_sprite;
	public bool premium;
	public int current_level;
	
	private float _base_value;
	private float _increment;
	private bool  _exponential;
	private int[] _price;
	
	public item_data_class( item_enum t, bool zd, string hs, float bv, float inc, bool exp, bool prem, int[] p )
	{
		type 				= t;
		zero_description	= zd;
		hint_sprite			= hs;
		_base_value 		= bv;
		_increment  		= inc;
		_exponential 		= exp;
		premium 			= prem;
		_price 				= p;
	}
	public float increment
	{
		get{ return _increment; }
	}

	/// <summary>
	/// The price array length is the level count. Any level at or beyond it has no price, and
	/// price_at_level returns -1 for it.
	/// </summary>
	public int max_level
	{
		get{ return _price.Length; }
	}

	public float maximum_possible_value
	{
		get { return value_at_level(max_level); }
	}

	public float current_value
	{
		get { return value_at_level(current_level); }
	}

	public int current_price
	{
		get { 
			// crab_spray always reports its level-0 price, whatever its current level.
			if( type == item_enum.crab_spray )
				return price_at_level(0);
			else
				return price_at_level(current_level);
		}
	}

	public float value_at_level( int n )
	{
		// With base 2 and increment 1.5, level 2 gives 2 × 1.5² = 4.5 when exponential, and 2 +
		// 1.5 × 2 = 5 when linear.
		if( _exponential )
			return _base_value * Mathf.Pow( _increment, n );
		else
			return _base_value + _increment * n;
	}

	public int price_at_level( int n )
	{
		if( n >= _price.Length )
			return -1;
		else
			return _price[n];
	}
}



public class goal_data_class
{
	public goal_type_enum type;
	public int   value;
	public int   reward;
	
	public goal_data_class( goal_type_enum t, int v, int r )
	{
		type   = t;
		value  = v;
		reward = r;
	}
}



public class hint_data_class
{
	public string text;
	public string image;
	
	public hint_data_class( string t, string i )
	{
		text = t;
		image = i;
	}
}



public class string_collection_class
{
	public string[] text;
	
	public string_collection_class( string[] t )
	{
		text = t;
	}

	public string random
	{
		get {
			if( text == null || text.Length < 1 )
				return string.Empty;
			else
				return text[Random.Range(0,text.Length)];
		}
	}


}
