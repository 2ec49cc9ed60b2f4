using UnityEngine;

[AddComponentMenu("2D Toolkit/UI/tk2dUIHoverDisabledItem")]
/// <summary>
/// Enhanced hover-over UI element
/// </summary>
public class tk2dUIHoverDisabledItem : tk2dUIBaseItemControl
{
	[SerializeField]
	bool _enabled = true;
	public bool Enabled {
		get
		{
			return _enabled;
		}
		set
		{
			_enabled = value;
			// Turning the collider off stops mouse events, so a disabled item gets neither hover
			// nor clicks.
			collider.enabled = _enabled;
			SetState();
		}
	}

	/// <summary>
	/// Gets called when entering hover area
	/// </summary>
	public void OnMouseEnter()
	{
		// The hover sound plays only while the item is enabled, even though the item still reacts
		// to the pointer.
		if(Enabled) SoundManager.PlaySFX(SoundManager.Load("sfx-mouse-hover"));
	}

	public GameObject outStateGO;
	public GameObject overStateGO;
	public GameObject disabledStateGO;

	private bool isOver = false;
	/// <summary>
	/// Is the hover over this item
	/// </summary>
	public bool IsOver {
		get { return isOver; }
		set
		{
			// The event and message are sent only when the value actually changes, so repeated
			// hover events do not fire twice.
			if (isOver != value)
			{
				isOver = value;
				SetState();
				if (OnToggleHover != null)
				{
					OnToggleHover(this);
				}
				DoSendMessage(SendMessageOnToggleHoverMethodName, this);
			}
		}
	}

	/// <summary>
	/// Fired when the hover state of the button changes. Call <see cref="IsOver"/> for current state.
	/// </summary>
	public event System.Action<tk2dUIHoverDisabledItem> OnToggleHover;

	/// <summary>
	/// Message to send
	/// </summary>
	public string SendMessageOnToggleHoverMethodName = string.Empty;

	private void Start()
	{
		SetState();
	}
	
	void OnEnable()
	{
		if (uiItem)
		{
			uiItem.OnHoverOver += HoverOver;
			uiItem.OnHoverOut += HoverOut;
		}
		SetState();
	}
	void OnDisable()
	{
		if (uiItem)
		{
			uiItem.OnHoverOver -= HoverOver;
			uiItem.OnHoverOut -= HoverOut;
		}
		// The state resets quietly, with no event, so the item shows "out" when it is enabled
		// again.
		isOver = false;
	}
	
	void HoverOver()
	{
		IsOver = true;
	}
	void HoverOut()
	{
		IsOver = false;
	}
	
	public void SetState()
	{
		ChangeGameObjectActiveStateWithNullCheck(overStateGO, Enabled && isOver);
		ChangeGameObjectActiveStateWithNullCheck(outStateGO, Enabled && !isOver);
		ChangeGameObjectActiveStateWithNullCheck(disabledStateGO, !Enabled);
	}
}
