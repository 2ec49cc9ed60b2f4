// Stand-in for the Unibill billing library: nothing is paid here, so purchases fail and restores find nothing.
using System;
using System.Collections.Generic;

public class PurchasableItem
{
    public string Id { get; private set; }
    public string name { get { return Id; } }
    internal PurchasableItem(string id) { Id = id; }
}

public class PurchaseEvent
{
    public PurchasableItem PurchasedItem { get; private set; }
    public string Receipt { get; private set; }
    internal PurchaseEvent(PurchasableItem item, string receipt) { PurchasedItem = item; Receipt = receipt; }
}

public static class Unibiller
{
    static readonly Dictionary<string, int> counts = new Dictionary<string, int>();
    static readonly List<Action> pending = new List<Action>();
    static bool subscribed;

    public static event Action<bool> onTransactionsRestored;
    public static event Action<PurchasableItem> onPurchaseFailed;
    public static event Action<PurchasableItem> onPurchaseCancelled;
    public static event Action<PurchaseEvent> onPurchaseCompleteEvent;
    public static event Action<PurchasableItem> onPurchaseDeferred;

    internal static void ResetForHost() { counts.Clear(); pending.Clear(); subscribed = false; }

    public static void SetPurchaseCountForTest(string itemId, int count) { counts[itemId] = count; }

    public static int GetPurchaseCount(string itemId) { int n; return counts.TryGetValue(itemId, out n) ? n : 0; }
    public static int GetPurchaseCount(PurchasableItem item) { return GetPurchaseCount(item.Id); }

    public static void initiatePurchase(string itemId, string developerPayload)
    {
        var item = new PurchasableItem(itemId);
        // No store is asked: an item whose count is above zero completes with an empty receipt and
        // any other item fails, and neither outcome changes the count, whereas Unibill raises the
        // count when a purchase completes.
        if (GetPurchaseCount(itemId) > 0) Later(() => { if (onPurchaseCompleteEvent != null) onPurchaseCompleteEvent(new PurchaseEvent(item, "")); });
        else Later(() => { if (onPurchaseFailed != null) onPurchaseFailed(item); });
    }

    public static void restoreTransactions()
    {
        Later(() => { if (onTransactionsRestored != null) onTransactionsRestored(true); });
    }

    // The store answers on a later frame, as a real store does.
    static void Later(Action answer)
    {
        if (!subscribed) { EngineHost.Engine.OnFrame += Answer; subscribed = true; }
        pending.Add(answer);
    }

    static void Answer()
    {
        var answers = pending.ToArray();
        pending.Clear();
        foreach (var a in answers) a();
    }
}
