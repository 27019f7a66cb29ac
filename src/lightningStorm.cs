using System.Collections;
using UnityEngine;

/// <summary>
/// The lightning of the thunder at the graveyard entrance; ScareElements.showHand runs thunderStorm
/// through the static instance set in Awake.
/// </summary>
public class lightningStorm : MonoBehaviour {

	public GameObject stormLight;
	public static lightningStorm instance;

	void Awake(){
		instance = this;
	}

	/// <summary>
	/// Flashes the storm's light three times, each flash 0.1 s with 0.3 s of dark after it.
	/// </summary>
	public IEnumerator thunderStorm(){
		for (int i = 0; i < 3; i++) {
			stormLight.SetActive (true);
			yield return new WaitForSeconds (0.1f);
			stormLight.SetActive (false);
			yield return new WaitForSeconds (0.3f);
		}
	}
}
