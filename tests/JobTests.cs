/*
 * Xunit tests that drive the game's two scene scripts through Host, the way the example program
 * does. Each test builds a level with Host.Load, sends handler names and gaze actions through
 * Host.Act, and then asserts on the objects, components and static flags that the handlers
 * changed. Host.Load clears the shared Engine.objects list and pending coroutines, so a test can
 * build a level again partway through and start from a clean scene. Debug.Log output goes to a
 * per-test list so that tests can assert on log lines.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Each job of the game played as the example plays it: the example's scenes, frames, gazes and the
/// handlers sent by name. The scripts keep static state, so each test resets it first.
/// </summary>
public class JobTests {

	/// <summary>
	/// Collects every Debug.Log line of the current test. The constructor points Engine.log at this
	/// list, which replaces the previous test's list.
	/// </summary>
	readonly List<string> log = new List<string> ();

	public JobTests(){
		// Engine.time is not reset here. Act measures each wait from the current clock, so the
		// time left over from earlier tests does not change when a wait ends.
		ScareElements.GameRestarted = false;
		ScareElements.PlayHitOnce = false;
		CameraPathAnimator.abc = false;
		Engine.log = log.Add;
	}

	/// <summary>
	/// Runs the actions in order. Each "wait" steps 0.05 s frames, so "wait 0.1" is two frames and
	/// "wait 1.05" is twenty-one, one frame past a full second.
	/// </summary>
	static void Play(params string[] actions){
		foreach (string action in actions) {
			Host.Act (action);
		}
	}

	static ScareElements Level0(){
		// Load ends with a bare "look", so the gaze starts pointing up at no ring target.
		Host.Load (0);
		return Host.scripts.GetComponent<ScareElements> ();
	}

	static HouseScareElements Level1(){
		Host.Load (1);
		return Host.scripts.GetComponent<HouseScareElements> ();
	}

	/// <summary>
	/// First throws if no object has that name. The names used are ones that Load creates, such as
	/// "lightning", the "... body" children and "replay".
	/// </summary>
	static GameObject Find(string name){
		return Engine.objects.First (o => o.name == name);
	}

	[Fact]
	public void InstructionsAndPlayButtonStartTheRide(){
		ScareElements scene = Level0 ();
		// closeInstructionPanel reaches the script by SendMessage, and the assertions expect it to
		// ask the ad script for an interstitial, which logs this line.
		Play ("closeInstructionPanel");
		Assert.False (scene.InstructionCamera.activeSelf || scene.InstructionCanvas.activeSelf);
		Assert.True (scene.playSceneCamera.activeSelf);
		Assert.Contains ("interstitial ad asked for; the stand-in shows none", log);
		// Two frames of gazing at the play target are enough for the assertions to expect the red
		// texture, the loader's single "fill" trigger and head tracking switched off.
		Play ("look play", "wait 0.1");
		Assert.Same (scene.PlayRedTexture, scene.playBtn.GetComponent<MeshRenderer> ().material.mainTexture);
		Assert.Equal (new[] { "fill" }, scene.loader.triggers);
		Assert.False (GvrHead.instance.trackRotation || GvrHead.instance.trackPosition);
		// Together these waits pin the order: about 5.2 s after the gaze both cameras are hidden,
		// and 0.25 s later the ride camera, path and jeep are shown. jeep2sound starts enabled
		// with a 5 s clip, so isPlaying means Play was called within that time.
		Play ("wait 5.1");
		Assert.False (scene.playSceneCamera.activeSelf);
		Assert.False (scene.MainGameCamera.activeSelf);
		Play ("wait 0.25");
		Assert.True (scene.MainGameCamera.activeSelf && scene.cameraPath1.activeSelf && scene.jeep.activeSelf);
		Assert.True (scene.jeep2sound.isPlaying);
		Assert.Contains ("jeep active", log);
	}

	[Fact]
	public void RideAndWalk(){
		ScareElements scene = Level0 ();
		Play ("JeepGo", "playerInjeep");
		Assert.True (scene.JeepPath2.activeSelf && scene.cameraPath3.activeSelf && scene.JeepPath.activeSelf);
		Assert.False (scene.jeep.activeSelf);
		// GvrHead tracks rotation by default, so it is switched off first to show that
		// ActivateCameraRotation turns it back on.
		GvrHead.instance.trackRotation = false;
		// The 9.9 s and 10.1 s checks bracket a pause of about ten seconds in the walk for the
		// dialogue.
		Play ("ActivateCameraRotation", "startDialogues", "WaitForDialogues", "wait 9.9");
		Assert.True (GvrHead.instance.trackRotation && scene.dialogueSound.enabled && CameraPathAnimator.abc);
		Play ("wait 0.2");
		Assert.False (CameraPathAnimator.abc);
		Play ("showHand");
		Assert.Equal (3f, scene.gvrsoundlistener.GetComponent<GvrAudioListener> ().worldScale);
		// StartCoroutine runs thunderStorm up to its first yield at once, so the light is already
		// on. Its three flashes end after 1.2 s, which is well before the later check.
		Assert.True (scene.thunderOnentrance.enabled && Find ("lightning").activeSelf);
		Play ("wait 1.05");
		Animation hands = scene.flashlightAndHand.GetComponent<Animation> ();
		Assert.Equal ("torchanim", hands.playing);
		Assert.Equal (1.5f, hands ["torchanim"].speed);
		Play ("wait 2");
		Assert.Equal ("walkhands", hands.playing);
		Assert.True (scene.torchSpotlight.activeSelf);
		Assert.False (scene.thunderOnentrance.enabled || Find ("lightning").activeSelf);
		Assert.Contains ("showHands", log);
		Play ("JumpSound");
		Assert.True (scene.footSteps.enabled);
		Play ("wait 0.55", "torchRun");
		Assert.False (scene.footSteps.enabled);
		Assert.Same (scene.walk, scene.footSteps.clip);
		Assert.Equal ("runhands", hands.playing);
	}

	[Fact]
	public void GraveyardScares(){
		ScareElements scene = Level0 ();
		GvrAudioListener listener = scene.gvrsoundlistener.GetComponent<GvrAudioListener> ();
		// Load gives the Swings target a disabled collider, so only a gaze at swingsrightside can
		// enable it and make the next gaze at Swings able to hit.
		Play ("SwingsSound", "StopCameraAnimation", "look swingsrightside", "wait 0.1");
		Assert.True (scene.swings.enabled && scene.swingskids.enabled && scene.Swing.GetComponent<BoxCollider> ().enabled);
		Play ("look Swings", "wait 0.1");
		Assert.True (scene.GirlLaughAtSwings.enabled && scene.heartbeat.loop && !CameraPathAnimator.abc);
		Assert.Equal (1.4f, scene.heartbeat.pitch);
		Assert.Equal (1.6f, scene.footSteps.pitch);
		Play ("look", "showSkull", "wait 1.05");
		Assert.True (scene.GhostPng.activeSelf && scene.whispers.enabled && CameraPathAnimator.abc);
		Play ("look chucky rigged", "wait 0.05", "look");
		// GetChild(0) is the hidden "skull flash" child that Load puts under the skull.
		Assert.True (scene.chucky.enabled && scene.skull.transform.GetChild (0).gameObject.activeSelf);
		Assert.False (scene.GhostPng.activeSelf);
		Play ("wait 1.1");
		Assert.False (scene.skull.transform.GetChild (0).gameObject.activeSelf || CameraPathAnimator.abc);
		Play ("StopCameraAnimation", "ShakeGrave");
		Assert.Equal (-10f, listener.globalGainDb);
		Assert.Equal (100f, listener.worldScale);
		Play ("look GraveCat", "wait 0.05", "look", "wait 1");
		Assert.True (scene.ScareCat.activeSelf && !CameraPathAnimator.abc);
		Assert.Equal (0f, listener.globalGainDb);
		Assert.Equal (3f, listener.worldScale);
		// The walk is paused again before each scare, so the false flag afterwards shows that the
		// scare itself resumed it.
		Play ("StopCameraAnimation", "look WellBats", "wait 0.6");
		Assert.True (scene.bats.activeSelf && !CameraPathAnimator.abc);
	}

	[Fact]
	public void MansionDoorLoadsLevel1(){
		ScareElements scene = Level0 ();
		Play ("opendoor", "wait 1.05");
		Assert.True (scene.door.enabled);
		Assert.Equal (new[] { "halfopen", "fullopen" }, scene.MansionDoor.triggers);
		// If the handler asks for a level, Act's LoadAsked rebuilds the scene at once, which
		// replaces Host.scripts with the level 1 script.
		Play ("loadnextlevel");
		Assert.Equal (1, Host.level);
		Assert.NotNull (Host.scripts.GetComponent<HouseScareElements> ());
	}

	[Fact]
	public void CorridorGhost(){
		HouseScareElements scene = Level1 ();
		Play ("ShowGhostInCollidor", "look GhostInCorridor", "wait 0.05");
		Assert.True (scene.GhostInCollidorSound.enabled && scene.GhostInCorridorDuplicate.activeSelf);
		// The "GhostInCorridor body" child is created by Load, and the GirlInCollidor component
		// starts disabled.
		Assert.False (Find ("GhostInCorridor body").activeSelf || scene.mainhall.enabled);
		Play ("look GhostInCorridorDuplicate", "wait 0.05", "look", "wait 1");
		Assert.True (scene.mainhall.enabled && CameraPathAnimator.abc);
		Assert.False (Find ("GhostInCorridorDuplicate body").activeSelf);
		Play ("wait 1");
		Assert.False (CameraPathAnimator.abc);
	}

	[Fact]
	public void BloodDrop(){
		HouseScareElements scene = Level1 ();
		Play ("StopCameraAnimation", "look RoofBloodDrop", "wait 0.6", "look");
		Assert.False (scene.DeadBodyOnBed.activeSelf);
		Assert.True (scene.GhostInroom.activeSelf && scene.eerineSoundInRoom1.enabled);
		// Child 0 of GhostInroom is the "GhostInroom body" object, the one that Load gave an
		// Animator.
		Assert.Equal (0.8f, scene.GhostInroom.transform.GetChild (0).GetComponent<Animator> ().speed);
		Play ("wait 3.5");
		Assert.False (scene.GhostInroom.activeSelf || CameraPathAnimator.abc);
		// isPlaying needs Play after the clip swap; a 5 s clip that is not looping would no longer
		// count as playing once 5 s had passed.
		Assert.True (scene.eerineSoundInRoom1.isPlaying);
		Assert.Same (scene.synthSound, scene.eerineSoundInRoom1.clip);
		Play ("wait 7");
		Assert.True (scene.rockingChair.GetComponent<GvrAudioSource> ().enabled);
	}

	[Fact]
	public void RockingChairWhisperGhostsAndHangingWitch(){
		HouseScareElements scene = Level1 ();
		Play ("StopRockingChair", "wait 7.55");
		// Load sets chairMove to true, so false here shows that StopRockingChair cleared it.
		Assert.False (scene.rockingChair.bools ["chairMove"]);
		Assert.True (scene.VideoScreen.activeSelf && scene.GhostInroom2_whispers.activeSelf);
		Play ("look GhostGirlInRoom2-wisperSound", "wait 0.05", "look 2ndGhostGirlInRoom2-wisperSound2", "wait 0.05");
		Assert.True (scene.GhostInroom2.activeSelf && scene.eerineSoundInRoom2.enabled && !CameraPathAnimator.abc);
		Play ("look", "hangWitch", "wait 0.8");
		Assert.Equal (new[] { "fall" }, scene.GhostInroom2.transform.GetChild (0).GetComponent<Animator> ().triggers);
		Assert.True (CameraPathAnimator.abc);
		Play ("wait 2");
		Assert.False (CameraPathAnimator.abc || scene.witchMain.gameObject.activeSelf);
		Play ("wait 1");
		Assert.True (scene.witchMain.gameObject.activeSelf);
	}

	[Fact]
	public void WitchAndCandleArea(){
		HouseScareElements scene = Level1 ();
		// witchMain is in Load's hidden list, so it is shown by hand to start at the paintings
		// without playing the scenes before them.
		scene.witchMain.gameObject.SetActive (true);
		Play ("stopAtPaintings", "look witch", "wait 1.5");
		// A held gaze starts the witch scene once, so her spotlight stays back on.
		Assert.True (scene.paintingSpotLight.activeSelf);
		Play ("look", "wait 1.7");
		Assert.True (scene.witch.gameObject.activeSelf && scene.corridorAtCandleArea.gameObject.activeSelf && !CameraPathAnimator.abc);
		Assert.Equal (1.8f, scene.footstepsound.pitch);
		Assert.Equal (1.4f, scene.heatbeat.pitch);
		Play ("StopAtcandleArea", "wait 3.05");
		Assert.True (scene.WitchAtPiano.activeSelf && CameraPathAnimator.abc);
		Assert.False (scene.mainhall.gameObject.activeSelf);
		Play ("look GhostGirlnearandles1", "wait 1.55");
		Assert.True (scene.ghostNearCandle2.activeSelf);
		Play ("look GhostGirlnearandles2", "wait 1.55", "look GhostGirlnearandles3", "wait 1.55", "look GhostGirlnearandles4", "wait 1.1", "look");
		Assert.False (scene.ghostNearCandle4.activeSelf || CameraPathAnimator.abc);
		Assert.True (scene.heatbeat.enabled && scene.corridorAtCandleArea.gameObject.activeSelf);
	}

	[Fact]
	public void HouseEvents(){
		HouseScareElements scene = Level1 ();
		Play ("makegirlwallk", "doorknockInCorridor", "BirdBreaksWindow", "DropBall", "HitBall", "dropChandelier", "wait 1.05");
		Assert.Equal (new[] { "girlWalk" }, scene.GirlOnStairs.triggers);
		// Every ring target gets an enabled collider at load, so disabled here shows that
		// makegirlwallk switched off the stairs girl's collider.
		Assert.False (scene.GirlOnStairs.GetComponent<BoxCollider> ().enabled);
		Assert.True (scene.doorKnock.bools ["doorknock"] && scene.BirdAndGlass.activeSelf && scene.DieSong.activeSelf);
		Assert.Equal (new[] { "fall" }, scene.chandelier.triggers);
		Play ("wait 3");
		Assert.False (scene.doorKnock.bools ["doorknock"]);
		Assert.Equal (new[] { "stairs", "hit", "bounce" }, scene.football.triggers);
		Play ("wait 5", "TryOpenDoor", "wait 3.3");
		Assert.True (scene.mainhall.gameObject.activeSelf && scene.FallenTorch.activeSelf && scene.footstepsound.isPlaying);
		Assert.False (scene.BirdAndGlass.activeSelf || scene.footstepsound.loop || GvrHead.instance.trackRotation);
		Assert.Same (scene.nailSound, scene.footstepsound.clip);
		Assert.Equal (2f, scene.footstepsound.pitch);
		Play ("wait 1.05");
		Assert.True (scene.HandTorchDoorOpen.bools ["drag"]);
		Play ("wait 0.75", "CloseDoorSound");
		Assert.False (scene.HandTorchDoorOpen.bools ["drag"]);
		Assert.True (scene.doorclose.enabled);
	}

	[Fact]
	public void EndingAndReplayStartStraightIntoTheRide(){
		HouseScareElements scene = Level1 ();
		Play ("endofstory");
		Assert.Same (scene.heartbeatconstant, scene.heatbeat.clip);
		Assert.Equal (8f, scene.heatbeat.gainDb);
		Play ("switchOnPaintinglight", "wait 2.55", "shutscene", "wait 1.55");
		Assert.Same (scene.lastpaintingtexture, scene.lastpaintingobject.GetComponent<MeshRenderer> ().material.mainTexture);
		// Load sets the level 1 ambient light to grey 0.5, so black here means one of the shutting
		// handlers darkened it. The Color struct compares field by field.
		Assert.Equal (new Color (0, 0, 0), RenderSettings.ambientLight);
		Assert.True (scene.theEndImage.activeSelf && scene.pointer.activeSelf && scene.heatbeat.loop && !CameraPathAnimator.abc);
		Assert.Same (scene.sadmusicbg, scene.heatbeat.clip);
		Assert.Equal (5f, scene.heatbeat.gainDb);
		SpriteRenderer replay = Find ("replay").GetComponent<SpriteRenderer> ();
		Play ("look replay", "wait 0.1");
		Assert.Same (scene.restartinred, replay.sprite);
		// Gazing at replay sets the static GameRestarted flag and loads level 0. The new
		// ScareElements script then starts with the instruction camera and canvas hidden and the
		// ride already shown.
		Assert.True (ScareElements.GameRestarted);
		// The old scene variable still points at the level 1 script, so the new script is fetched
		// from Host.scripts.
		ScareElements ride = Host.scripts.GetComponent<ScareElements> ();
		Assert.False (ride.InstructionCamera.activeSelf || ride.playSceneCamera.activeSelf || ride.InstructionCanvas.activeSelf);
		Assert.True (ride.MainGameCamera.activeSelf && ride.cameraPath1.activeSelf && ride.jeep.activeSelf);
	}

	[Fact]
	public void HarmlessGazesChangeNothing(){
		ScareElements scene = Level0 ();
		// With PlayHitOnce already true, the play-button gaze must leave the texture, the loader
		// triggers and the main camera unchanged.
		ScareElements.PlayHitOnce = true;
		Play ("closeInstructionPanel", "look play", "wait 6");
		Assert.Null (scene.playBtn.GetComponent<MeshRenderer> ().material.mainTexture);
		Assert.Empty (scene.loader.triggers);
		Assert.False (scene.MainGameCamera.activeSelf);
		Play ("SwingsSound", "look swingsrightside", "wait 0.1");
		Assert.False (scene.swings.enabled);
		HouseScareElements house = Level1 ();
		Play ("look GhostInCorridor", "wait 0.1");
		Assert.False (house.GhostInCorridorDuplicate.activeSelf);
		log.Clear ();
		// A bare "look" aims straight up, clear of the ring at 1.6 height. An empty log therefore
		// means no gaze hit and no message without a receiver.
		Play ("StopCameraAnimation", "look", "wait 0.1");
		Assert.Empty (log);
	}

	[Fact]
	public void SwingsPlayBy5sFallbackOnlyWhenNotGazed(){
		ScareElements scene = Level0 ();
		// A glance at swingsrightside that breaks off after one frame arms the 5 s fallback. The
		// 4.9 s and 5.1 s checks bracket when it fires.
		Play ("SwingsSound", "StopCameraAnimation", "look swingsrightside", "wait 0.05", "look", "wait 4.9");
		Assert.False (scene.GirlLaughAtSwings.enabled);
		Play ("wait 0.2");
		Assert.True (scene.GirlLaughAtSwings.enabled && !CameraPathAnimator.abc);
		// Here the Swings target is also gazed at, and the walk is paused again before waiting. A
		// flag that is still true after 5.1 s shows that no fallback resumed the walk.
		Play ("StopCameraAnimation", "look swingsrightside", "wait 0.05", "look Swings", "wait 0.05", "look", "StopCameraAnimation", "wait 5.1");
		Assert.True (CameraPathAnimator.abc);
	}

	[Fact]
	public void BloodDropPlaysBy7sFallbackOnlyWhenNotGazed(){
		HouseScareElements scene = Level1 ();
		Play ("StopCameraAnimation", "wait 7.05");
		Assert.False (scene.DeadBodyOnBed.activeSelf || scene.BloodDrop.GetComponent<BoxCollider> ().enabled);
		Assert.True (scene.GhostInroom.activeSelf);
		// A second Load clears the first scene's coroutines, so its fallback cannot fire in this
		// run.
		scene = Level1 ();
		Play ("StopCameraAnimation", "look RoofBloodDrop", "wait 4.1", "StopCameraAnimation", "wait 3");
		Assert.True (CameraPathAnimator.abc);
		Assert.False (scene.GhostInroom.activeSelf);
	}

	[Fact]
	public void CorridorWalkResumesAfter10sOnlyWhenGhostNotSeen(){
		HouseScareElements scene = Level1 ();
		Play ("ShowGhostInCollidor", "wait 9.9");
		Assert.True (CameraPathAnimator.abc);
		Play ("wait 0.2");
		Assert.True (scene.footstepsound.enabled && !CameraPathAnimator.abc);
		Level1 ();
		// Gazing at the ghost takes away the 10 s fallback, so the walk stays paused.
		Play ("ShowGhostInCollidor", "look GhostInCorridor", "wait 10.1");
		Assert.True (CameraPathAnimator.abc);
	}

	[Fact]
	public void CandleAreaLeftAfter24_5sOnlyWhenGhost4NotGazed(){
		HouseScareElements scene = Level1 ();
		Play ("StopAtcandleArea", "wait 24.45");
		Assert.True (CameraPathAnimator.abc);
		Play ("wait 1.1");
		Assert.Contains ("not triggered with collidor but coroutine", log);
		Assert.True (scene.heatbeat.enabled && !CameraPathAnimator.abc);
		log.Clear ();
		Level1 ();
		// Gazing at the fourth ghost before the 24.5 s mark stops the coroutine's log line from
		// appearing.
		Play ("StopAtcandleArea", "wait 19.55", "look GhostGirlnearandles4", "wait 1.1", "look", "wait 4");
		Assert.DoesNotContain ("not triggered with collidor but coroutine", log);
	}
}
