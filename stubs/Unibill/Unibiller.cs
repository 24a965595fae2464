// Stand-in for the Unibill billing plug-in (a billing service, not rebuilt): items come from the inventory resource, and
// every purchase answers unpaid (failed) on the next frame. Only a test's own call can make it answer paid.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

public enum UnibillState
{
    SUCCESS
}

public class PurchasableItem
{
    public string Id;
    public string name;
}

public class PurchaseEvent
{
    public PurchasableItem PurchasedItem;
}

public static class Unibiller
{
    private static List<PurchasableItem> items = new List<PurchasableItem>();
    private static readonly Dictionary<string, int> purchases = new Dictionary<string, int>();

    // Seen by the test assembly alone.
    internal static bool AnswerPaid;

    public static event Action<UnibillState> onBillerReady;
    public static event Action<bool> onTransactionsRestored;
    public static event Action<PurchasableItem> onPurchaseCancelled;
    public static event Action<PurchasableItem> onPurchaseFailed;
    public static event Action<PurchaseEvent> onPurchaseCompleteEvent;

    public static void Initialise()
    {
        TextAsset inventory = (TextAsset)Resources.Load("unibillInventory.json");
        using (JsonDocument json = JsonDocument.Parse(inventory.text))
            items = json.RootElement.GetProperty("items").EnumerateArray()
                .Select(i => new PurchasableItem { Id = i.GetProperty("id").GetString(), name = i.GetProperty("name").GetString() }).ToList();
        if (onBillerReady != null)
            onBillerReady(UnibillState.SUCCESS);
    }

    public static void initiatePurchase(string id, string developerPayload)
    {
        PurchasableItem item = items.Find(i => i.Id == id);
        if (item == null)
        {
            Debug.LogError("Unibill: unknown item " + id);
            return;
        }
        Host.Later(() =>
        {
            // Unless AnswerPaid is set, every purchase fails here without any store being asked;
            // the real Unibill completes or fails a purchase according to the store's answer.
            if (!AnswerPaid)
            {
                if (onPurchaseFailed != null)
                    onPurchaseFailed(item);
                return;
            }
            purchases[item.Id] = GetPurchaseCount(item) + 1;
            if (onPurchaseCompleteEvent != null)
                onPurchaseCompleteEvent(new PurchaseEvent { PurchasedItem = item });
        });
    }

    public static int GetPurchaseCount(PurchasableItem item)
    {
        int count;
        return purchases.TryGetValue(item.Id, out count) ? count : 0;
    }
}
