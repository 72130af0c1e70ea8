/*
 * Runs a shop purchase button. A tap briefly shrinks the button, shows the platform activity
 * indicator and starts buying the item for the selected car. The billing callbacks then clear the
 * shared loading flag, stop the indicator and record unlocks in PlayerPrefs. A completed purchase
 * also resets the shop materials, logs an analytics event and plays the bought particles. Every
 * frame, the parent's fourth child shows the item's localized price, or NO NETWORK while no price
 * is known.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Unibill;

public class PurchaseButton : MonoBehaviour {
	private PurchasableItem[] items;
	public GoogleAnalyticsV4 googleAnalytics;
	// Use this for initialization
	
	void Start() {
		Unibiller.onBillerReady += onBillerReady;
		Unibiller.onPurchaseFailed += onFailed;
		Unibiller.onPurchaseCompleteEvent += onPurchased;
		Unibiller.onPurchaseDeferred += onDeferred;
		Unibiller.Initialise(null);
		
	}
	
	/// <summary>
	/// Static, so every button instance shares it. A tap sets it, and only the three billing
	/// callbacks clear it, which blocks a second tap until a purchase completes, fails or is
	/// deferred.
	/// </summary>
	public static bool loading=false;

	void onDeferred(PurchasableItem item){
		loading=false;
		UnityEngine.Handheld.StopActivityIndicator();
	}
	
	void onBillerReady(UnibillState state) {
		
	}
	
	void onPurchased(PurchaseEvent e){
		loading=false;
		UnityEngine.Handheld.StopActivityIndicator();
		// Unlock_All sets keys Unlock_1 through Unlock_17. Any other item except noads unlocks
		// only the currently selected car.
		if(e.PurchasedItem.name == "Unlock_All"){
			for(int i=1;i<18;i++){
				PlayerPrefs.SetInt("Unlock_" + i, 1);
			}
			_shop_sys.mat_reset();
			googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("onPurchased").SetEventAction("Unlock_All"));
			GameObject.Find("bought").particleSystem.Play();
		}else if(e.PurchasedItem.name == "noads"){
			PlayerPrefs.SetInt("noads", 1);
			googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("onPurchased").SetEventAction("noads"));
		}else{
			PlayerPrefs.SetInt("Unlock_" + _shop_sys.SelectedPlayer, 1);
			_shop_sys.mat_reset();
			googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("onPurchased").SetEventAction("Unlocked_car_"+_shop_sys.SelectedPlayer+_car_data.car_name));
			GameObject.Find("bought").particleSystem.Play();
		}
	}
	
	void onFailed(PurchaseFailedEvent e) {
		loading=false;
		UnityEngine.Handheld.StopActivityIndicator();
	}
	
	void OnMouseDown(){
		if(!loading){
			StartCoroutine(btn_standup(gameObject));
			StartCoroutine(Load());
			loading=true;
		}
	}
	
	IEnumerator btn_standup(GameObject obj) {
		Vector3 tempv3 = obj.transform.localScale;
		obj.transform.localScale *= 0.95f;
		yield return new WaitForSeconds(0.05f);
		obj.transform.localScale = tempv3;
		// Items are indexed from SelectedPlayer minus 2, so selection 2 buys item 0. The purchase
		// starts only after the 0.05 s press animation.
		Unibiller.initiatePurchase(Unibiller.AllPurchasableItems[_shop_sys.SelectedPlayer-2], string.Empty);
	}
	
	void Update(){
		if(_shop_sys.SelectedPlayer>=2){
			if(Unibiller.AllPurchasableItems[_shop_sys.SelectedPlayer-2].localizedPriceString!=null){
				transform.parent.GetChild(3).GetComponent<TextMesh>().characterSize=32;
				transform.parent.GetChild(3).GetComponent<TextMesh>().text=Unibiller.AllPurchasableItems[_shop_sys.SelectedPlayer-2].localizedPriceString;
			}else{
				transform.parent.GetChild(3).GetComponent<TextMesh>().characterSize=16;
				transform.parent.GetChild(3).GetComponent<TextMesh>().text="NO NETWORK";
			}
		}
	}
	
	public static IEnumerator Load(){
		Handheld.SetActivityIndicatorStyle (AndroidActivityIndicatorStyle.Large);
		Handheld.StartActivityIndicator();
		yield return new WaitForSeconds(0);
	}
}
