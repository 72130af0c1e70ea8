// Stand-in for the Unibill store plug-in. There is no store connection: Initialise reads the game's
// product list (products.txt beside the game) and reports ready, prices are unknown (null), every
// purchase fails and restore reports false. Only a test may let the next purchase complete.
using System;
using System.IO;
using System.Linq;

namespace Unibill
{
	public enum UnibillState { SUCCESS, SUCCESS_WITH_ERRORS, CRITICAL_ERROR }

	public class PurchasableItem
	{
		public string name;
		public string localizedPriceString;
	}

	public class PurchaseEvent
	{
		public PurchasableItem PurchasedItem;
	}

	public class PurchaseFailedEvent { }
}

public static class Unibiller
{
	public static event Action<Unibill.UnibillState> onBillerReady;
	public static event Action<Unibill.PurchaseFailedEvent> onPurchaseFailed;
	public static event Action<Unibill.PurchaseEvent> onPurchaseCompleteEvent;
	public static event Action<Unibill.PurchasableItem> onPurchaseDeferred;
	public static event Action<bool> onTransactionsRestored;
	public static Unibill.PurchasableItem[] AllPurchasableItems = new Unibill.PurchasableItem[0];
	static bool approveNext;

	public static void Initialise (object runtimeProducts)
	{
		string file = Path.Combine (AppContext.BaseDirectory, "products.txt");
		AllPurchasableItems = File.ReadAllLines (file).Where (l => l.Trim () != "").Select (l => new Unibill.PurchasableItem { name = l.Trim () }).ToArray ();
		if (onBillerReady != null)
			onBillerReady (Unibill.UnibillState.SUCCESS);
	}

	public static void initiatePurchase (Unibill.PurchasableItem item, string developerPayload = "")
	{
		Console.WriteLine ("store: purchase " + item.name);
		if (approveNext) {
			approveNext = false;
			if (onPurchaseCompleteEvent != null)
				onPurchaseCompleteEvent (new Unibill.PurchaseEvent { PurchasedItem = item });
		} else if (onPurchaseFailed != null) {
			onPurchaseFailed (new Unibill.PurchaseFailedEvent ());
		}
	}

	public static void restoreTransactions ()
	{
		if (onTransactionsRestored != null)
			onTransactionsRestored (false);
	}

	/// <summary>For tests only: the next purchase completes as if paid.</summary>
	public static void ApproveNextPurchaseForTest () { approveNext = true; }
}
