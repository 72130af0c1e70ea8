/*
 * A click sets PurchaseButton.loading and starts PurchaseButton.Load, and it is ignored while that
 * flag is already set. The button shrinks briefly before the Unibiller purchase of catalogue item
 * 17 starts.
 */
using UnityEngine;
using System.Collections;

public class unlockall : MonoBehaviour {
	
	public GoogleAnalyticsV4 googleAnalytics;
	void OnMouseDown(){
		if(!PurchaseButton.loading){
			StartCoroutine(btn_standup(gameObject));
			StartCoroutine(PurchaseButton.Load());
			PurchaseButton.loading = true;
		}
	}
	IEnumerator btn_standup(GameObject obj){
		Vector3 tempv3 = obj.transform.localScale;
		obj.transform.localScale *= 0.95f;

		yield return new WaitForSeconds(0.05f);

		obj.transform.localScale = tempv3;
		Unibiller.initiatePurchase(Unibiller.AllPurchasableItems[17]);
	}
	
	// Update is called once per frame
	void Update () {
		// Every frame, the fourth sibling's text shows item 17's localized price at size 32, or
		// "NO NETWORK" at size 16 when the price string is null.
		transform.parent.GetChild(3).GetComponent<TextMesh>().text = Unibiller.AllPurchasableItems[17].localizedPriceString;
		if(Unibiller.AllPurchasableItems[17].localizedPriceString != null){
			transform.parent.GetChild(3).GetComponent<TextMesh>().characterSize = 32;
			transform.parent.GetChild(3).GetComponent<TextMesh>().text = Unibiller.AllPurchasableItems[17].localizedPriceString;
		}else{
			transform.parent.GetChild(3).GetComponent<TextMesh>().characterSize = 16;
			transform.parent.GetChild(3).GetComponent<TextMesh>().text = "NO NETWORK";
		}
	}
}
