// Stand-in for the ad script, an ad service that is not rebuilt: it shows no ad and says so.
using UnityEngine;

public class GoogleMobileAdsDemoScript : MonoBehaviour {
	public static GoogleMobileAdsDemoScript instance;

	void Awake(){
		instance = this;
	}

	public void ShowInterstitial(){
		Debug.Log ("interstitial ad asked for; the stand-in shows none");
	}
}
