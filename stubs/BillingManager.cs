// Stand-in for the billing service. Every purchase answers unpaid and says so on the screen; only
// a test's own call may set paid, and then the no-ads purchase takes effect.
using UnityEngine;

public class BillingManager : MonoBehaviour {
	private bool paid;

	/// <summary>For tests only: the next purchases are paid.</summary>
	public void SetPaidForTest(bool p) {
		paid = p;
	}

	/// <summary>Купить товар</summary>
	public void MakePurchase(string productId) {
		if(!paid) {
			GetComponent<GameControll>().ShowTextMsg("purchase " + productId + ": unpaid");
		}else if(productId == "no_ad_droplet") {
			GetComponent<GameControll>().ChangeUseBanner();
		}
	}
}
