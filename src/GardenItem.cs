/*
 * Clicking the garden object calls MoveRight or MoveLeft without animation until the first visible
 * index equals BuyButton.Index - 1. It then refreshes the strip's visibility and opens that
 * button's item list.
 */
using UnityEngine;
using System;

public class GardenItem : MonoBehaviour
{
    public BuyItemButton BuyButton;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnMouseDown()
    {
        while (BuyItemButtons.instance.FirstIndexVisible < BuyButton.Index - 1)
            BuyItemButtons.instance.MoveRight(false);

        while (BuyItemButtons.instance.FirstIndexVisible > BuyButton.Index - 1)
            BuyItemButtons.instance.MoveLeft(false);

        BuyItemButtons.instance.ShowHideButtons();
        BuyButton.ShowItems();
    }
}
