/*
 * Runs a scripted VR scare sequence driven by gaze raycasts. Each frame, Update casts one ray from
 * the play camera to find the object named "play" and another from the hand object to find named
 * scare targets. Each hit starts coroutines that toggle GameObjects, GvrAudioSource components and
 * Animator triggers after fixed delays. The static flag CameraPathAnimator.abc is shared state:
 * every hand-ray scare reacts only while it is true, and handlers set it back to false once their
 * effect is under way. The static instance exposes this component to other scripts, and the static
 * GameRestarted and PlayHitOnce keep their values across scene loads.
 */
using System.Collections;
using UnityEngine;

public class ScareElements : MonoBehaviour {

	public GameObject gvrsoundlistener;
	public GameObject skull;
	public GameObject torchSpotlight;
	public GameObject flashlightAndHand;
	public GameObject GhostPng;
	public GameObject bats;
	public GameObject Swing;
	public GameObject FogParticleEffect;
	public GameObject ScareCat;
	public GameObject RaycastOriginHandObject;
	public GameObject Raycastplaycamera;
	public GameObject playBtn;
	public GameObject MainGameCamera;
	public GameObject playSceneCamera;
	public GameObject cameraPath1;
	public GameObject jeep;
	public GameObject swingsRightSide;
	public GameObject InstructionCanvas;
	public GameObject InstructionCamera;
	public GameObject cameraPath3;
	public GameObject JeepPath;
	public GameObject JeepPath2;
	public Animator grave1;
	public Animator Jeep;
	public Animator handTorch;
	public Animator MansionDoor;
	public Animator loader;
	/// <summary>
	/// hit holds the last hand-ray result and hit1 the last play-camera result; Update overwrites
	/// each on every frame its ray hits something.
	/// </summary>
	public RaycastHit hit;
	public RaycastHit hit1;
	public AudioClip jump;
	public AudioClip walk;
	public AudioClip dialogues;
	public AudioClip heartbeatsound;
	public GvrAudioSource footSteps;
	public GvrAudioSource treeOwl;
	public GvrAudioSource whispers;
	public GvrAudioSource swings;
	public GvrAudioSource swingskids;
	public GvrAudioSource door;
	public GvrAudioSource chucky;
	public GvrAudioSource thunderOnentrance;
	public GvrAudioSource graveSound;
	public GvrAudioSource gravewispersSound;
	public GvrAudioSource GirlLaughAtSwings;
	public GvrAudioSource heartbeat;
	public GvrAudioSource dialogueSound;
	public GvrAudioSource jeep2sound;
	public Texture PlayRedTexture;
	/// <summary>
	/// Assigned in Awake, so other scripts can reach public members and coroutines through
	/// ScareElements.instance once this object has awoken.
	/// </summary>
	public static  ScareElements instance;
	/// <summary>
	/// When true, Start skips the instruction and play-button views and goes straight to the main
	/// camera path.
	/// </summary>
	public static bool GameRestarted;
	/// <summary>
	/// Latches the play-button gaze so StartTheGame is started only once; being static, it stays
	/// set after a level reload.
	/// </summary>
	public static bool PlayHitOnce;
	public float timmer = 1f;
	
	void Awake(){
		instance = this;
	}

	void Start () {
		// Reaches the same end state as StartTheGame, but at once and without starting jeep2sound.
		if (GameRestarted) {
			InstructionCamera.SetActive (false);
			playSceneCamera.SetActive (false);
			InstructionCanvas.SetActive (false);
			MainGameCamera.SetActive (true);
			cameraPath1.SetActive (true);
			jeep.SetActive (true);
		}
	}

	/// <summary>
	/// Started from Update on the first gaze at "play"; the 5 s wait lets the loader's "fill"
	/// trigger play first, and the 0.25 s gap separates switching the play-scene camera off from
	/// switching the main camera on.
	/// </summary>
	IEnumerator StartTheGame(){
		yield return new WaitForSeconds (5f);
		playSceneCamera.SetActive (false);
		yield return new WaitForSeconds (0.25f);
		MainGameCamera.SetActive (true);
		cameraPath1.SetActive (true);
		jeep.SetActive(true);
		jeep2sound.Play();
		Debug.Log ("jeep active");
	}

	/// <summary>
	/// Switches from the instruction view to the play-scene camera, whose gaze ray Update checks.
	/// It then calls GoogleMobileAdsDemoScript.instance, which must already exist.
	/// </summary>
	public void closeInstructionPanel(){
		InstructionCamera.SetActive (false);
		playSceneCamera.SetActive (true);
		InstructionCanvas.SetActive (false);
		GoogleMobileAdsDemoScript.instance.ShowInterstitial();
	}

	/// <summary>
	/// The wait before the walk loop is the torch clip length at normal speed minus one second. For
	/// example, a 3 s clip waits 2 s, and at speed 1.5 that clip itself also ends after 2 s.
	/// </summary>
	IEnumerator showHand(){
		gvrsoundlistener.GetComponent<GvrAudioListener> ().worldScale = 3f;
		thunderOnentrance.enabled = true;
        StartCoroutine(lightningStorm.instance.thunderStorm());
		yield return new WaitForSeconds (1f);
		flashlightAndHand.gameObject.SetActive (true);
		flashlightAndHand.GetComponent<Animation>()["torchanim"].speed = 1.5f;
		flashlightAndHand.GetComponent<Animation>().Play("torchanim");
		yield return new WaitForSeconds (flashlightAndHand.GetComponent<Animation> ().GetClip ("torchanim").length - 1f);
		flashlightAndHand.GetComponent<Animation>()["walkhands"].speed = 0.75f;
		flashlightAndHand.GetComponent<Animation>().Play("walkhands");
		torchSpotlight.SetActive (true);
		thunderOnentrance.enabled = false;
		Debug.Log ("showHands");
	
	}

	/// <summary>
	/// Setting abc arms the hand-ray reactions such as "chucky rigged"; the ghost and whispers
	/// appear 1 s later.
	/// </summary>
	public void showSkull(){
		footSteps.enabled = false; 
		CameraPathAnimator.abc = true;
		StartCoroutine (showGhostOnoff ());
	}

	IEnumerator showGhostOnoff(){
		yield return new WaitForSeconds (1f);
		whispers.enabled = true;
		GhostPng.SetActive (true);
	}

	/// <summary>
	/// Shows the skull's first child for 0.85 s. After another 0.15 s it clears abc and resumes
	/// footsteps and the running-hands animation.
	/// </summary>
	IEnumerator SkullAfterEffects(){
		treeOwl.enabled = false;
		skull.transform.GetChild (0).gameObject.SetActive (true);
		Debug.Log ("skull");
		yield return new WaitForSeconds (0.85f);
		skull.transform.GetChild (0).gameObject.SetActive (false);
		yield return new WaitForSeconds (0.15f);
		CameraPathAnimator.abc = false;
		footsteps ();
		torchRun ();
	}

	/// <summary>
	/// Clears abc at once, so no further gated hits react; the bats appear 0.5 s later.
	/// </summary>
	IEnumerator SetBatsFree(){
		CameraPathAnimator.abc = false;
		yield return new WaitForSeconds (0.5f);
		bats.SetActive (true);
	}

	/// <summary>
	/// After 1 s, restores the listener gain (0 dB) and world scale (3) that ShakeGrave lowered and
	/// widened, then resumes footsteps.
	/// </summary>
	IEnumerator GraveCatJump(){
		ScareCat.SetActive (true);
		heartbeat.enabled = true;
		yield return new WaitForSeconds (1f);
		CameraPathAnimator.abc = false;
		gravewispersSound.enabled = false;
		gvrsoundlistener.GetComponent<GvrAudioListener> ().globalGainDb = 0f;
		gvrsoundlistener.GetComponent<GvrAudioListener> ().worldScale = 3f;
		footsteps ();
		heartbeat.clip = heartbeatsound;
	}

	/// <summary>
	/// Re-arms the gated hand-ray hits by setting abc and silences footsteps.
	/// </summary>
	public void StopCameraAnimation(){
		CameraPathAnimator.abc = true;
		Debug.Log ("foot");
		footSteps.enabled = false;
	}

	/// <summary>
	/// Turns the listener down and widens its world scale while the grave shakes; GraveCatJump
	/// later restores both.
	/// </summary>
	IEnumerator ShakeGrave(){
		gvrsoundlistener.GetComponent<GvrAudioListener> ().globalGainDb = -10f;
		gvrsoundlistener.GetComponent<GvrAudioListener> ().worldScale = 100f;
		grave1.SetTrigger ("shakegrave");
		graveSound.enabled = true;
		gravewispersSound.enabled = true;
		// After 4.15 s the grave sound stops and the torch "Fliker" trigger fires.
		yield return new WaitForSeconds (4.15f);
		graveSound.enabled = false;
		handTorch.SetTrigger ("Fliker");
	}

	public void torchRun(){
		flashlightAndHand.GetComponent<Animation>().Play("runhands");
	}

	public void JeepGo(){
		JeepPath2.SetActive (true);
	}

	public void ActivateCameraRotation(){
		GvrHead.instance.trackRotation = true;
		GvrHead.instance.trackPosition = true;
	}

	public void loadnextlevel(){
		// Loads the scene at build index 1.
		Application.LoadLevel (1);
	}

	void Update () {
		Debug.DrawLine (RaycastOriginHandObject.transform.position, RaycastOriginHandObject.transform.position+RaycastOriginHandObject.transform.forward*300);
		Debug.DrawLine (Raycastplaycamera.transform.position, Raycastplaycamera.transform.position+Raycastplaycamera.transform.forward*300);
		// This ray has no length limit. The first gaze at "play" turns the button red and freezes
		// head tracking; ActivateCameraRotation or startDialogues turns tracking back on.
		if (Physics.Raycast (Raycastplaycamera.transform.position, Raycastplaycamera.transform.forward, out hit1)) {
			Debug.Log ("  : " + hit1.transform.name + " dis- " + hit1.distance);
			if (hit1.transform.name == "play" && !PlayHitOnce) {
				playBtn.GetComponent<MeshRenderer> ().material.mainTexture = PlayRedTexture;
				loader.SetTrigger ("fill");
				GvrHead.instance.trackRotation = false;
				GvrHead.instance.trackPosition = false;
				PlayHitOnce = true;
				StartCoroutine(StartTheGame());
			}
		}
		// This ray reaches 50 units. Targets are matched by exact GameObject name, and each branch
		// is ignored while abc is false.
		if (Physics.Raycast (RaycastOriginHandObject.transform.position, RaycastOriginHandObject.transform.forward, out hit,50.0f)) {
			Debug.Log ("  : " + hit.transform.name + " dis- " + hit.distance);
			// Starts the swing sounds and a 5 s cudntlookatswings timer; if "Swings" is hit first,
			// the branch below runs the same stop sequence.
			if (hit.transform.name == "swingsrightside" && CameraPathAnimator.abc) {
				
				swings.gameObject.transform.GetComponentInParent<BoxCollider> ().enabled = true;
				FogParticleEffect.SetActive (false);
				swings.enabled = true;
				swingskids.enabled = true;
				StartCoroutine(cudntlookatswings());
			}
			if (hit.transform.name == "chucky rigged" && CameraPathAnimator.abc) {
				GhostPng.SetActive (false);
				whispers.enabled = false;
				chucky.enabled = true;
				treeOwl.enabled = true;
				StartCoroutine (SkullAfterEffects ());
		
			}

			if (hit.transform.name == "GraveCat" && CameraPathAnimator.abc) {
				StartCoroutine (GraveCatJump ());

			}
			if (hit.transform.name == "WellBats" && CameraPathAnimator.abc) {
				StartCoroutine (SetBatsFree ());
				footsteps ();
			}

			// Stops the swings, starts the girl's laugh and a looping heartbeat at pitch 1.4, and
			// sends the player running. Clearing abc ends all gated hits.
			if(hit.transform.name == "Swings" && CameraPathAnimator.abc) {
				gvrsoundlistener.GetComponent<GvrAudioListener>().globalGainDb = 0f;
				gvrsoundlistener.GetComponent<GvrAudioListener> ().worldScale = 1f;
				swings.enabled = false;
				swingskids.enabled = false;
				GirlLaughAtSwings.enabled = true;
				Swing.GetComponent<Animation> ().Stop ();
				FogParticleEffect.SetActive (true);
				CameraPathAnimator.abc = false;
				footSteps.pitch = 1.6f;
				footsteps();
				heartbeat.pitch = 1.4f;
				heartbeat.loop = true;
				heartbeat.Play ();
				handTorch.SetTrigger("torchRun");
			}

		}
	
	}

	/// <summary>
	/// Sets the door's "halfopen" trigger, then "fullopen" one second later.
	/// </summary>
	public IEnumerator opendoor(){
		footSteps.enabled = false;
		door.enabled = true;
		MansionDoor.SetTrigger ("halfopen");
		yield return new WaitForSeconds (1f);
		MansionDoor.SetTrigger ("fullopen");
	}

	public void footsteps(){
		footSteps.enabled = true;
	}

	/// <summary>
	/// Plays footSteps for 0.5 s and then swaps its clip to walk, so the next enable plays the
	/// walking sound.
	/// </summary>
	IEnumerator JumpSound(){
		footSteps.enabled = true;
		yield return new WaitForSeconds (0.5f);
		footSteps.enabled = false;
		footSteps.clip= walk;
	
	}

	public void startDialogues(){
		GvrHead.instance.trackRotation = true;
		GvrHead.instance.trackPosition = true;
		dialogueSound.enabled = true;
	}

	/// <summary>
	/// Holds abc true for the dialogue clip length minus 30 s; a 90 s clip keeps it set for 60 s.
	/// </summary>
	public IEnumerator WaitForDialogues(){
		CameraPathAnimator.abc = true;
		yield return new WaitForSeconds (dialogues.length - 30f);
		CameraPathAnimator.abc = false;
	}

	/// <summary>
	/// After 5 s it checks whether abc and swings are still enabled, which means the "Swings" hit
	/// has not run yet. If so, it applies the same sequence in its place.
	/// </summary>
	IEnumerator cudntlookatswings(){
		yield return new WaitForSeconds (5f);
		if (CameraPathAnimator.abc && swings.enabled) {
			gvrsoundlistener.GetComponent<GvrAudioListener>().globalGainDb = 0f;
			gvrsoundlistener.GetComponent<GvrAudioListener> ().worldScale = 1f;
			swings.enabled = false;
			swingskids.enabled = false;
			GirlLaughAtSwings.enabled = true;
			Swing.GetComponent<Animation> ().Stop ();
			FogParticleEffect.SetActive (true);
			CameraPathAnimator.abc = false;
			footSteps.pitch = 1.6f;
			footsteps();
			heartbeat.pitch = 1.4f;
			heartbeat.loop = true;
			heartbeat.Play ();
			handTorch.SetTrigger("torchRun");
		}
	}

	/// <summary>
	/// Hides the jeep object and enables the third camera path and JeepPath.
	/// </summary>
	public void playerInjeep(){
		jeep.SetActive (false);
		cameraPath3.SetActive (true);
		JeepPath.SetActive (true);
	}

	public void SwingsSound(){
		swingsRightSide.SetActive (true);
	}
}
