/*
 * Runs the unlock-all-levels purchase screen, which ShowPurchase loads additively. Start zooms the
 * panel in and then fades in a black backdrop. Close reverses this by fading the backdrop,
 * shrinking the panel and destroying it. Buy and AlreadyBought start a store purchase or a restore
 * through Unibiller and show an animated wait label. The handlers subscribed in OnEnable stop that
 * label, then either set the saved unlock flag and close, or show a localized message for a few
 * seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Cloud.Analytics;

public class Purchase : MonoBehaviour
{
	public SpriteFadeInOut Black;
	public TMPro.TextMeshPro labelPleaseWait;
	
	// Use this for initialization
	void Start ()
	{
		transform.localScale = new Vector3(0,0,0);
		LeanTween.scale(gameObject,Vector3.one,0.5f).setEase(LeanTweenType.easeOutSine).setOnComplete(FadeInBlack);
		// The backdrop starts fully transparent so FadeIn, run after the zoom finishes, fades it
		// up from nothing.
		Black.GetComponent<tk2dSprite>().color = new Color(0,0,0,0);
		UnityAnalytics.CustomEvent("PurchaseScreen", new Dictionary<string, object>
		{
			{"LevelNumber", Main.main.player.Level}
		});
	}

	void FadeInBlack()
	{
		Black.FadeIn();
	}

	/// <summary>
	/// Each handler added here is removed in OnDisable, so the static Unibiller events stop calling
	/// this screen once it is gone.
	/// </summary>
	public void OnEnable() {
		Unibiller.onTransactionsRestored+= onTransactionsRestored;
		Unibiller.onPurchaseFailed		+= onFailed;
		Unibiller.onPurchaseCancelled	+= onFailed;
		Unibiller.onPurchaseCompleteEvent += onPurchased;
		Unibiller.onPurchaseDeferred += onDeferred;
	}

	public void OnDisable() {
		Unibiller.onTransactionsRestored -= onTransactionsRestored;
		Unibiller.onPurchaseFailed		-= onFailed;
		Unibiller.onPurchaseCancelled	-= onFailed;
		Unibiller.onPurchaseCompleteEvent -= onPurchased;
		Unibiller.onPurchaseDeferred -= onDeferred;
	}
	void Update ()
	{
	}

	public void Click(tk2dUIItem item)
	{
	}

	public static void ShowPurchase()
	{
		Application.LoadLevelAdditive("purchase");
	}
	
	public void Close()
	{
		Black.FadeOut(ZoomOut);
	}

	void ZoomOut()
	{
		LeanTween.scale(gameObject,new Vector3(0,0,0),0.5f).setEase(LeanTweenType.easeInSine).setOnComplete(Die);		
	}

	void Die()
	{
		gameObject.SetActive(false);
		Destroy(gameObject);
	}

	public void Buy()
	{
		// A purchase count above zero means the store already records the item, so the game is
		// unlocked directly and a transaction is logged instead of buying again.
		if (Unibiller.GetPurchaseCount("unlockalllevels") <= 0)
		{
			Unibiller.initiatePurchase("unlockalllevels",string.Empty);
			ShowPleaseWait();
		}
		else // its unlocked already so force unlocked
		{
			Main.main.SaveData.UnlockedGame = true;
			UnityAnalytics.Transaction("unlockalllevels",(decimal)4.99,"USD",null,null);
			Close();
		}
	}

	public void AlreadyBought()
	{
		ShowPleaseWait();
		Unibiller.restoreTransactions();
	}
	
	private void onTransactionsRestored( bool success ) {	
		Debug.Log( "Transactions restored." );
		StopPleaseWait();
		if (Unibiller.GetPurchaseCount("unlockalllevels") > 0)
		{
			Main.main.SaveData.UnlockedGame = true;
			Close();
		}
		else
		{
			labelPleaseWait.transform.parent.gameObject.SetActive(true);
			labelPleaseWait.text = I2.Loc.LocalizationManager.GetTermTranslation("nopurchase");
			// The message stays up three seconds; StopPleaseWait then hides its parent panel.
			Invoke("StopPleaseWait",3.0f);
		}
	}
	
	// a purchase was disallowed. This might be forced, same as cancelled by the user
	void onFailed( PurchasableItem item ) {
		StopPleaseWait();
		Debug.Log( "Purchase failed: " + item.Id );
		labelPleaseWait.transform.parent.gameObject.SetActive(true);
		labelPleaseWait.text = I2.Loc.LocalizationManager.GetTermTranslation("purchasefailed");
		Invoke("StopPleaseWait",3.0f);
	}	
	
	// well we made it this far, let's bring in some custom goods and services...yay
	void onPurchased( PurchaseEvent e ) {
		StopPleaseWait();
		Debug.Log( "Purchase OK: " + e.PurchasedItem.Id );
		Debug.Log( "Receipt: " + e.Receipt );
		Debug.Log( string.Format("{0} has now been purchased {1} times.", e.PurchasedItem.name, Unibiller.GetPurchaseCount(e.PurchasedItem)));
		Main.main.SaveData.UnlockedGame = true;
		Close();
	}

	void onDeferred(PurchasableItem item)
	{
		StopPleaseWait();
		Debug.Log( "Purchase deferred blud: " + item.Id );		
		labelPleaseWait.transform.parent.gameObject.SetActive(true);
		labelPleaseWait.text = I2.Loc.LocalizationManager.GetTermTranslation("waitapproval");
		Invoke("StopPleaseWait",2.0f);
	}

	public void  ShowPleaseWait()
	{
		labelPleaseWait.transform.parent.gameObject.SetActive(true);
		StartCoroutine("UpdatePleaseWaitLabel");
	}

	public void StopPleaseWait()
	{
		labelPleaseWait.transform.parent.gameObject.SetActive(false);
		// Stopping by name matches the string-started coroutine in ShowPleaseWait; the panel is
		// hidden even if the coroutine was not running.
		StopCoroutine("UpdatePleaseWaitLabel");
	}

	/// <summary>
	/// Cycles the localized text through zero to three trailing dots, 0.3 seconds each, until
	/// stopped.
	/// </summary>
	public IEnumerator UpdatePleaseWaitLabel()
	{
		string A = I2.Loc.LocalizationManager.GetTermTranslation("pleasewait");
		while (true)
		{
			labelPleaseWait.text = A;
			yield return new WaitForSeconds(0.3f);
			labelPleaseWait.text = A + ".";
			yield return new WaitForSeconds(0.3f);
			labelPleaseWait.text = A + "..";
			yield return new WaitForSeconds(0.3f);
			labelPleaseWait.text = A + "...";
			yield return new WaitForSeconds(0.3f);
		}
	}
}
