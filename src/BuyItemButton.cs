// One garden spot and the items it can hold.
using System;
using UnityEngine;

public class BuyItemButton : MonoBehaviour
{
    public int Index;
    public bool Locked = true;
    public int BoughtItemIndex = -1;
    // One entry per option, same order: the garden object shown once bought, its price, the
    // option's button in ItemsPanel (send-message "Buy" to this object) and its price label.
    public GardenItem[] Items;
    public int[] Prices;
    public tk2dUIItem[] Options;
    public TMPro.TextMeshPro[] PriceLabels;
    public GameObject ItemsPanel;
    public GameObject LockedSprite;

    /// <summary>
    /// Counts the options the player can afford now, leaving out the one already bought; a locked
    /// spot counts 0. With prices 100, 200 and 300, gold 250 and item 0 bought, the result is 1.
    /// </summary>
    public int TotalButtonsCanBuy
    {
        get
        {
            if (Locked)
                return 0;
            int total = 0;
            for (int i = 0; i < Prices.Length; i++)
                if (i != BoughtItemIndex && Prices[i] <= Main.main.player.Gold)
                    total++;
            return total;
        }
    }

    void Start()
    {
        Loaded();
    }

    /// <summary>
    /// Checked every frame, so the lock icon follows Locked when another spot unlocks this one.
    /// </summary>
    void Update()
    {
        if (LockedSprite)
            LockedSprite.SetActive(Locked);
    }

    /// <summary>
    /// Shows only the bought item's object; a BoughtItemIndex of -1 hides them all.
    /// </summary>
    public void Loaded()
    {
        for (int i = 0; i < Items.Length; i++)
            Items[i].gameObject.SetActive(i == BoughtItemIndex);
    }

    public void ShowItems()
    {
        if (Locked)
            return;
        for (int i = 0; i < PriceLabels.Length; i++)
            PriceLabels[i].text = Prices[i].ToString();
        Utils.ShowDialog(ItemsPanel, 0);
    }

    public void Buy(tk2dUIItem _option)
    {
        // Options and Prices share indices. An option not in the list, the item already owned, or
        // one that costs too much is ignored.
        int i = Array.IndexOf(Options, _option);
        if (i < 0 || i == BoughtItemIndex || Prices[i] > Main.main.player.Gold)
            return;

        Main.main.player.Gold -= Prices[i];
        BoughtItemIndex = i;
        Loaded();

        // Buying unlocks the next spot in BuyItemButtons.Buttons order, so the spots open one at a
        // time; the last spot has nothing to open.
        int next = BuyItemButtons.instance.Buttons.IndexOf(this) + 1;
        if (next < BuyItemButtons.instance.Buttons.Count)
        {
            BuyItemButtons.instance.Buttons[next].Locked = false;
            BuyItemButtons.instance.Buttons[next].Loaded();
        }

        Utils.CloseDialog(ItemsPanel);
        Garden.instance.Save();
        Main.main.Save();
        Log.instance.LogBuyItem(Items[i].name);
    }
}
