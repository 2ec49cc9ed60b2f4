// The garden's scrolling strip of shop spots.
using System.Collections.Generic;
using UnityEngine;

public class BuyItemButtons : MonoBehaviour
{
    public static BuyItemButtons instance;
    public List<BuyItemButton> Buttons = new List<BuyItemButton>();
    public int FirstIndexVisible;
    public int VisibleButtons = 3;
    public float StartX;
    public float Spacing = 150;
    public GameObject btLeft;
    public GameObject btRight;

    void Awake()
    {
        instance = this;
        // Index is the 1-based place in the strip; GardenItem scrolls to Index - 1.
        for (int i = 0; i < Buttons.Count; i++)
            Buttons[i].Index = i + 1;
    }

    void Start()
    {
        if (btLeft)
            btLeft.GetComponent<tk2dUIItem>().OnClick += () => MoveLeft(true);
        if (btRight)
            btRight.GetComponent<tk2dUIItem>().OnClick += () => MoveRight(true);
        ShowHideButtons();
    }

    /// <summary>
    /// Scrolls by one spot. With _show false, the caller must call ShowHideButtons itself before
    /// the buttons move.
    /// </summary>
    public void MoveLeft(bool _show)
    {
        if (FirstIndexVisible > 0)
            FirstIndexVisible--;
        if (_show)
            ShowHideButtons();
    }

    public void MoveRight(bool _show)
    {
        // Stops at the last index rather than at the last full window; the right arrow hides
        // earlier, once the window reaches the end (see ShowHideButtons).
        if (FirstIndexVisible < Buttons.Count - 1)
            FirstIndexVisible++;
        if (_show)
            ShowHideButtons();
    }

    /// <summary>
    /// Places the strip from FirstIndexVisible on and shows only the buttons inside the window.
    /// </summary>
    public void ShowHideButtons()
    {
        for (int i = 0; i < Buttons.Count; i++)
        {
            Transform t = Buttons[i].transform;
            // Positions are relative to the first visible spot. With FirstIndexVisible 2 and
            // Spacing 150, button 2 sits at StartX, button 4 at StartX + 300, and button 0 at
            // StartX - 300, hidden.
            t.localPosition = new Vector3(StartX + (i - FirstIndexVisible) * Spacing, t.localPosition.y, t.localPosition.z);
            Buttons[i].gameObject.SetActive(i >= FirstIndexVisible && i < FirstIndexVisible + VisibleButtons);
        }
        if (btLeft)
            btLeft.SetActive(FirstIndexVisible > 0);
        // The right arrow shows only while buttons remain past the window: with 5 buttons and a
        // window of 3, it shows at FirstIndexVisible 0 and 1.
        if (btRight)
            btRight.SetActive(FirstIndexVisible + VisibleButtons < Buttons.Count);
    }

    /// <summary>
    /// Counts the spots with nothing bought, whether they are locked or not.
    /// </summary>
    public int QtdeFaltaComprar()
    {
        int total = 0;
        foreach (BuyItemButton btn in Buttons)
            if (btn.BoughtItemIndex == -1)
                total++;
        return total;
    }
}
