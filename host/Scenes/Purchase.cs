// Builder for the purchase scene, loaded on top of the scene below it.
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Registers the purchase scene. It makes the main object and a PurchaseBlack fader at the
        /// root, but no camera, then a Purchase root whose Buy, AlreadyBought and Close buttons all
        /// send to that root. The PleaseWait group, with its label, is built hidden under that
        /// root.
        /// </summary>
        static partial void RegisterPurchase()
        {
            Scene("purchase", () =>
            {
                MainObject();
                var black = Fader("PurchaseBlack", null, false);
                var root = Go("Purchase");
                var p = Add<Purchase>(root);
                p.Black = black;
                Sprite("bk_purchase", root);
                Button("btBuy", root, root, "Buy", -150, -200);
                Button("btAlreadyBought", root, root, "AlreadyBought", 0, -200);
                Button("btClose", root, root, "Close", 150, -200);
                var wait = Go("PleaseWait", root, 0, 0, false);
                Sprite("bk_pleasewait", wait);
                p.labelPleaseWait = Text("labelPleaseWait", wait);
            });
        }
    }
}
