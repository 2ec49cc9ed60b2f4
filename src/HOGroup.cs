/*
 * Collects hidden-object items that share a group name, together with one HUD objective label. The
 * constructor registers the first item and claims a label. FixedUpdate counts the still-active
 * items and shows the singular or plural text with that count. Completed and ItemHint read the
 * result of that count.
 */
using UnityEngine;
using System.Collections.Generic;
using I2.Loc;

public class HOGroup
{
    public List<HOItem> Items = new List<HOItem>();
    public HOObjective Label;

    public string PluralTag;

    public string SingularTag;

    public int ToFound;

    public HOGroup(HOItem hoItem, Transform parent)
    {
        // add first group item
        Items.Add(hoItem);
        hoItem.HOGroup = this;

        // The label slot is HOHud.instance.Groups.Count, so the group takes the next slot after
        // the groups already in that list. HudObjectives needs more entries than there are groups.
        Label = HOHud.instance.HudObjectives[HOHud.instance.Groups.Count];
        Label.gameObject.SetActive(true);
        Label.Group = hoItem.Group;

        SingularTag = LocalizationManager.GetTermTranslation(Label.Group + "_singular");
        PluralTag = LocalizationManager.GetTermTranslation(Label.Group + "_plural");
    }

    public void UpdateToFound()
    {
        ToFound = 0;

        // An item that is still active counts as not yet found.
        for (int i = 0; i < Items.Count; i++)
        {
            var item = Items[i];
            if (item.gameObject.activeSelf)
                ToFound++;
        }
    }

    public void Glow()
    {
        LeanTween.scale(Label.gameObject, new Vector3(1.2f, 1.2f, 1.2f), 0.2f).setLoopPingPong().setRepeat(4);
    }

    public void FixedUpdate()
    {
        UpdateToFound();

        // set this group name in the group label in the objective ...
        if (ToFound > 1)
            Label.label.SetText(PluralTag, ToFound);
        else
            Label.label.SetText(SingularTag, ToFound);

    }

    public bool Completed()
    {
        return (ToFound <= 0);
    }

    /// <summary>
    /// Returns the first active item in insertion order, or null when all are found.
    /// </summary>
    public HOItem ItemHint()
    {
        for (int i = 0; i < Items.Count; i++)
        {
            var item = Items[i];
            if (item.gameObject.activeSelf)
                return item;
        }

        return null;
    }
}
