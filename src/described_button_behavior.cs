/*
 * Button that adds only a description string.
 */
using UnityEngine;

[AddComponentMenu("Button/Described Button")]
public class described_button_behavior : button_behavior
{
	public string description;
}
