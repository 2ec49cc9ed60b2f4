// Stand-in for 2D Toolkit: sprites, text mesh, camera, animator and the UI items and controls.
using System;
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteDefinition
{
    public string name;
}

[RequireComponent(typeof(MeshRenderer))]
public class tk2dBaseSprite : MonoBehaviour
{
    readonly tk2dSpriteDefinition current = new tk2dSpriteDefinition { name = "" };
    /// <summary>
    /// This is a plain field, so setting it or its alpha rebuilds nothing, whereas in 2D Toolkit
    /// color is a property whose setter updates the sprite.
    /// </summary>
    public Color color = Color.white;
    public Vector3 scale = Vector3.one;
    public int SortingOrder;

    public tk2dSpriteDefinition CurrentSprite { get { return current; } }

    /// <summary>
    /// Only the name is recorded and any string is accepted, whereas 2D Toolkit looks the name up
    /// in the sprite collection.
    /// </summary>
    public void SetSprite(string spriteName) { current.name = spriteName; }
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dClippedSprite : tk2dBaseSprite
{
    public Rect ClipRect = new Rect(0, 0, 1, 1);
}

public class tk2dSlicedSprite : tk2dBaseSprite
{
    public Vector2 dimensions = new Vector2(50, 50);
}

public class tk2dRadialSprite : tk2dBaseSprite
{
    public void SetValue(float value) { }
}

[RequireComponent(typeof(MeshRenderer))]
public class tk2dTextMesh : MonoBehaviour
{
    public string text = "";
    public Color color = Color.white;
}

public class tk2dCamera : MonoBehaviour { }

public class tk2dSpriteAnimator : MonoBehaviour
{
    string clip;
    public tk2dBaseSprite Sprite { get { return GetComponent<tk2dBaseSprite>(); } }
    /// <summary>
    /// This stays true from Play until another clip is played, since no clip ever ends here,
    /// whereas in 2D Toolkit IsPlaying turns false once a clip that does not loop finishes.
    /// </summary>
    public bool IsPlaying(string name) { return clip == name; }
    public void Play(string name) { clip = name; }
}

public class tk2dUIManager
{
    static tk2dUIManager instance;
    public bool InputEnabled = true;
    /// <summary>
    /// A plain object made on first use, not the scene MonoBehaviour that 2D Toolkit uses.
    /// </summary>
    public static tk2dUIManager Instance { get { return instance ?? (instance = new tk2dUIManager()); } }
    internal static void ResetForHost() { instance = null; }
}

public class tk2dUIItem : MonoBehaviour
{
    public GameObject sendMessageTarget;
    public string SendMessageOnDownMethodName = "";
    public string SendMessageOnClickMethodName = "";
    public string SendMessageOnReleaseMethodName = "";
    public event Action OnDown, OnClick, OnRelease, OnHoverOver, OnHoverOut;
    public event Action<tk2dUIItem> OnClickUIItem, OnReleaseUIItem;
    bool pressed;

    bool Accepts { get { return enabled && tk2dUIManager.Instance.InputEnabled; } }

    void Send(string methodName)
    {
        if (sendMessageTarget != null && methodName != "") sendMessageTarget.SendMessage(methodName, this, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Presses, releases and hovers come only from these Simulate calls, whereas 2D Toolkit's UI
    /// manager reads touch and mouse input.
    /// </summary>
    public void SimulateDown()
    {
        if (!Accepts) return;
        pressed = true;
        if (OnDown != null) OnDown();
        Send(SendMessageOnDownMethodName);
    }

    public void SimulateUp(bool releasedOver)
    {
        if (!Accepts || !pressed) return;
        pressed = false;
        if (releasedOver)
        {
            if (OnClick != null) OnClick();
            if (OnClickUIItem != null) OnClickUIItem(this);
            Send(SendMessageOnClickMethodName);
        }
        if (OnRelease != null) OnRelease();
        if (OnReleaseUIItem != null) OnReleaseUIItem(this);
        Send(SendMessageOnReleaseMethodName);
    }

    public void SimulateHoverOver() { if (Accepts && OnHoverOver != null) OnHoverOver(); }
    public void SimulateHoverOut() { if (Accepts && OnHoverOut != null) OnHoverOut(); }
}

public class tk2dUIBaseItemControl : MonoBehaviour
{
    public tk2dUIItem uiItem;

    protected void DoSendMessage(string methodName, object param)
    {
        if (uiItem != null && uiItem.sendMessageTarget != null && !string.IsNullOrEmpty(methodName))
            uiItem.sendMessageTarget.SendMessage(methodName, param, SendMessageOptions.DontRequireReceiver);
    }

    public static void ChangeGameObjectActiveStateWithNullCheck(GameObject go, bool isActive)
    {
        if (go != null && go.activeSelf != isActive) go.SetActive(isActive);
    }
}

public class tk2dUIToggleButton : tk2dUIBaseItemControl
{
    public GameObject offStateGO;
    public GameObject onStateGO;
    public string SendMessageOnToggleMethodName = "";
    public event Action<tk2dUIToggleButton> OnToggle;
    [SerializeField] bool isOn;
    internal bool IsInToggleGroup;

    public bool IsOn
    {
        get { return isOn; }
        set
        {
            if (isOn == value) return;
            isOn = value;
            SetState();
            if (OnToggle != null) OnToggle(this);
            DoSendMessage(SendMessageOnToggleMethodName, this);
        }
    }

    void Awake() { SetState(); }
    void OnEnable() { if (uiItem) uiItem.OnClick += ButtonClick; }
    void OnDisable() { if (uiItem) uiItem.OnClick -= ButtonClick; }
    void ButtonClick() { if (!IsInToggleGroup || !isOn) IsOn = !isOn; }

    void SetState()
    {
        ChangeGameObjectActiveStateWithNullCheck(offStateGO, !isOn);
        ChangeGameObjectActiveStateWithNullCheck(onStateGO, isOn);
    }
}

public class tk2dUIToggleControl : tk2dUIToggleButton { }

public class tk2dUIToggleButtonGroup : MonoBehaviour
{
    public tk2dUIToggleButton[] ToggleBtns;
    public GameObject sendMessageTarget;
    public string SendMessageOnChangeMethodName = "";
    public event Action<tk2dUIToggleButtonGroup> OnChange;
    [SerializeField] int selectedIndex;
    bool applying;

    public tk2dUIToggleButton SelectedToggleButton
    {
        get { return ToggleBtns != null && selectedIndex >= 0 && selectedIndex < ToggleBtns.Length ? ToggleBtns[selectedIndex] : null; }
    }

    public int SelectedIndex
    {
        get { return selectedIndex; }
        set { if (selectedIndex != value) { selectedIndex = value; Apply(); Changed(); } }
    }

    void Awake()
    {
        foreach (var b in ToggleBtns) { b.IsInToggleGroup = true; b.OnToggle += ButtonToggle; }
        Apply();
    }

    void Apply()
    {
        if (ToggleBtns == null) return;
        applying = true;
        for (int i = 0; i < ToggleBtns.Length; i++) ToggleBtns[i].IsOn = i == selectedIndex;
        applying = false;
    }

    void ButtonToggle(tk2dUIToggleButton button)
    {
        if (applying || !button.IsOn) return;
        SelectedIndex = Array.IndexOf(ToggleBtns, button);
    }

    void Changed()
    {
        if (OnChange != null) OnChange(this);
        if (sendMessageTarget != null && SendMessageOnChangeMethodName != "")
            sendMessageTarget.SendMessage(SendMessageOnChangeMethodName, this, SendMessageOptions.DontRequireReceiver);
    }
}

public class tk2dUIScrollbar : MonoBehaviour
{
    float percent;
    public event Action<tk2dUIScrollbar> OnScroll;

    public float Value
    {
        get { return percent; }
        set { percent = Mathf.Clamp(value, 0f, 1f); if (OnScroll != null) OnScroll(this); }
    }
}

public class tk2dUITextInput : MonoBehaviour
{
    public GameObject sendMessageTarget;
    public string SendMessageOnTextChangeMethodName = "";
    public event Action<tk2dUITextInput> OnTextChange;
    public string Text = "";
    public bool IsFocus { get; private set; }

    public void SetFocus() { IsFocus = true; }

    public void SimulateType(string text)
    {
        Text = text;
        if (OnTextChange != null) OnTextChange(this);
        if (sendMessageTarget != null && SendMessageOnTextChangeMethodName != "")
            sendMessageTarget.SendMessage(SendMessageOnTextChangeMethodName, this, SendMessageOptions.DontRequireReceiver);
    }
}
