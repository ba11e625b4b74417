/*
 * Button with an affordability indicator and an item number starting at -1.
 */
using UnityEngine;

[AddComponentMenu("Button/Shop Item Button")]
public class shop_item_button_behavior : button_behavior
{
	public GameObject affordable_indicator;
	internal int number = -1;
}
