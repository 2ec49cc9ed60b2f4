/*
 * Holds one saved garden item's bought index and lock flag, and Loaded copies them onto the
 * BuyItemButtons button whose object name equals GardenSaveName, then reloads that button.
 */
using UnityEngine;

[System.Serializable]
public class GardenSave
{
    public string GardenSaveName = null;
    public int BoughtItemIndex = -1;
    public bool Locked = true;

    public void Loaded()
    {
        foreach ( BuyItemButton button in BuyItemButtons.instance.Buttons )
        {
            if ( button.name == GardenSaveName )
            {
                Debug.Log( GardenSaveName );
                button.BoughtItemIndex = BoughtItemIndex;
                button.Locked = Locked;
                button.Loaded();
                break;
            }
        }
    }
}
