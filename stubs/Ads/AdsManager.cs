// Stands in for the ad service's behaviour on the object tagged "ads_obj": each call prints one
// line and shows no ad.
using UnityEngine;

public class AdsManager : MonoBehaviour {
	void start_ad () {
		Debug.Log ("Ad: start_ad");
	}
	void ShowAdmobInterstitial () {
		Debug.Log ("Ad: ShowAdmobInterstitial");
	}
}
