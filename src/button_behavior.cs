/*
 * Turns mouse, touch and joystick input on one button into flags that clear when read. Presses
 * arrive through OnPress and OnClick, or from the global joystick highlight when it sits on this
 * button. The disabled and highlighted states restyle the label and outline, and enabling restores
 * the colors captured in Awake. next_button lists neighbors for arrow-key navigation.
 */
using UnityEngine;

[AddComponentMenu("Button/Button")]
[RequireComponent(typeof(BoxCollider))]
public class button_behavior : MonoBehaviour
{
	public button_behavior[] next_button;
	
	// Public variables
	private bool _pressed = false;
	/// <summary>
	/// With joystick input and the highlight on this button, the held state comes from the
	/// highlight's key rather than from OnPress.
	/// </summary>
	public bool pressed
	{
		get
		{
			if(globals.using_joystick && (globals.button_highlight.current_button == this))
				return globals.button_highlight.button_pressed;
			else
			{
				return _pressed;
			}
		}
	}
	
	private bool _clicked = false;
	
	private bool _hit = false;
	/// <summary>
	/// Reading returns the flag and clears it, so only the first reader after a press sees true.
	/// Assigning any value, even false, marks both hit and clicked.
	/// </summary>
	public bool hit
	{
		get
		{
			bool temp = _hit;
			_hit = false;
			return temp;
		}
		
		set
		{
			_hit = true;
			_clicked = true;
		}
	}
	
	/// <summary>
	/// Clears on read like hit; set by OnClick or by assigning hit.
	/// </summary>
	public bool clicked
	{
		get
		{
			bool temp = _clicked;
			_clicked = false;
			return temp;
		}
	}
	
	public bool active
	{
		get { return gameObject.active; }
		set { gameObject.SetActiveRecursively(value); }
	}

	public bool highlighted
	{
		set
		{
			// Repeated assignments with the same value are skipped, so Update can assign every
			// frame without restarting the tween.
			if (_highlighted == value)
				return;
			
			if(!outline)
			{
				Debug.LogWarning("button has no outline: " + globals.full_path(transform));
				return;
			}
			
			// Yellow while highlighted; otherwise the grey disabled color, or the outline color
			// captured in Awake.
			outline.color = value ? Color.yellow : _disabled ? _disabled_outline_color : _outline_color;
			outline.GetComponent<TweenScale>().enabled = value;
			
			// Disabling the tween leaves the outline at its last scale, so it is snapped back to
			// the tween's start scale.
			if (!value)
				outline.transform.localScale = outline.GetComponent<TweenScale>().from;
			
			_highlighted = value;
		}
	}

	// private variables
	private UIButton uibutton;
	
	// Public variables
	public UILabel label;
	public UISprite background;
	public UISprite outline;
	
	public bool disabled
	{
		set
		{
			enabled = !value;
			
			if(value)
				disable_label();
			else
				enable_label();
				
			_disabled = value;
		}
	}
	
	/// <summary>
	/// Greys the label and outline as disabled does, but keeps the component and the UIButton
	/// enabled, with the tween target tinted in the UIButton's disabled color.
	/// </summary>
	public void disabled_but_clickable()
	{
		if(uibutton)
		{
			uibutton.isEnabled = true;
			uibutton.tweenTarget.GetComponent<UISlicedSprite>().color = uibutton.disabledColor;
		}
		disable_label();
		_disabled = true;
	}
	
	public bool ignore_highlight = false;
	
	// Private variables
	private Color label_color;
	private Color label_effectcolor;
	
	private Color background_color = Color.white;
	
	private Color _outline_color = Color.blue;
	private Color _disabled_outline_color = new Color(.5f, .5f, .5f);
	
	private bool _initialized = false;
	private bool _disabled = false;
	private bool _highlighted = false;

	void Awake()
	{
		_pressed = false;
		_clicked = false;
		
		uibutton = GetComponent<UIButton>();
		
		label = GetComponentInChildren<UILabel>();
		// Label and background are overwritten here with the first matching component found on
		// this object or its children.
		background = GetComponentInChildren<UISprite>();
		
		
		if(label)
		{
			label_color = label.color;
			label_effectcolor = label.effectColor;
		}
		if(background)
		{
			background_color = background.color;
		}
		// outline comes from the inspector and needs a TweenScale; the pulse runs from its current
		// scale to 10% larger.
		if(outline)
		{
			TweenScale outline_tween = outline.GetComponent<TweenScale>();
			outline_tween.from = outline.transform.localScale;
			outline_tween.to = outline.transform.localScale * 1.1f;
			
			outline_tween.enabled = false;
			_outline_color = outline.color;
		}
		
		_initialized = true;
	}
	
	private void disable_label()
	{
		if(label)
		{
			label.color = new Color(137.0f / 255f, 137.0f / 255f, 137.0f / 255f);
			label.effectColor = new Color(80f / 255f, 80f / 255f, 80f / 255f);
		}
		
		if(outline)
		{
			outline.color = _disabled_outline_color;
		}
	}
	
	private void enable_label()
	{
		if(label)
		{
			label.color = label_color;
			label.effectColor = label_effectcolor;
		}
		
		if(outline)
		{
			outline.color = _outline_color;
		}
	}
	
	public void tint_background(Color c)
	{
		if(background == null)
		{
			return;
		}
		background.color = c;
	}
	
	public void reset_background_color()
	{
		if(background == null)
		{
			return;
		}
		
		background.color = background_color;
	}
	
	public void tint_label(Color c)
	{
		if(label == null)
		{
			return;
		}
		
		label.color = c;
	}
	
	public void tint_label(Color c, Color c2)
	{
		if(label == null)
		{
			return;
		}
		
		label.color = c;
		label.effectColor = c2;
	}
	
	/// <summary>
	/// hit is marked as soon as the press starts, while clicked waits for OnClick.
	/// </summary>
	void OnPress(bool isDown)
	{
		if(isDown)
			_hit = true;
		
		_pressed = isDown;
	}
	
	void OnClick()
	{
		_clicked = true; 
	}
	
	void Update ()
	{
		if(!_initialized)
			return;
		
		// The highlight follows whether the global highlight points at this button, unless
		// ignore_highlight is set.
		if(globals.button_highlight && !ignore_highlight)
		{
			highlighted = (globals.button_highlight.current_button == this);
		}
	}
}
