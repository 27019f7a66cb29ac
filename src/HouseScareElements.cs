/*
 * Runs a VR haunted-house scare sequence. Each frame a ray is cast forward from a hand object, and
 * the name of the object it hits picks a scare to start; most of these checks only act while
 * CameraPathAnimator.abc is true. Scares are coroutines that switch objects, animators and GVR
 * audio sources on and off between timed waits. Many of them set abc true while silencing
 * footsteps, then later set it false and turn footsteps back on. Several sequences chain into one
 * another through colliders, follow-on triggers and fallback timers, and many public methods here
 * are not called from inside this class.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HouseScareElements : MonoBehaviour {

    /// <summary>
    /// Set when the corridor ghost is looked at; ShowGhostInCollidor reads it after its 10-second
    /// wait to decide whether to resume walking itself.
    /// </summary>
    public bool seenGhost = false;
    public Animator football;
    public Animator witchMain, witch,GirlOnStairs,GirlInCollidor,rockingChair,chandelier,FlickerTorch,doorKnock,HandTorchDoorOpen;
    public GameObject GhostGirlonStairs, RaycastOriginHandObject,paintingSpotLight,DeadBodyOnBed,GhostInroom,GhostInroom2,GhostInroom2_whispers,
        GhostInroom2_whispers2,BloodDrop,ghostNearCandle1,ghostNearCandle2,ghostNearCandle3,ghostNearCandle4,BirdAndGlass,Piano,FallenTorch,
        VideoScreen, GhostInCorridorDuplicate,hallLight,DieSong,TorchInHandAfterFalling,lastpaintinglight,panicsound,lastpaintingobject,
        theEndImage, pointer, dustParticle,WitchAtPiano;
    public GvrAudioSource doorclose,GhostGirlOnStairsSound, GhostInCollidorSound, footstepsound, heatbeat,eerineSoundInRoom1,eerineSoundInRoom2,eerineSoundWitch;
    public Texture lastpaintingtexture;
    public GvrAudioRoom corridorToCandleArea,corridorAtCandleArea,corridorAfterCandleArea,mainhall;
    public AudioClip nailSound, heartbeatconstant, shutsound,sadmusicbg,synthSound;
    public GameObject footballpaintinglight;
    /// <summary>
    /// Shared by every raycast, so it holds the most recent hit and is overwritten each frame that
    /// something is struck.
    /// </summary>
    public RaycastHit hit;
    public Sprite restartinred;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        
        // The debug line is drawn 300 units long for the editor view, but the hit test below only
        // reaches 50 units.
        Debug.DrawLine(RaycastOriginHandObject.transform.position,
            RaycastOriginHandObject.transform.position + RaycastOriginHandObject.transform.forward * 300);
        // Each branch below matches the hit object's exact name, so a scene object that is renamed
        // no longer triggers its scare.
        if (Physics.Raycast(RaycastOriginHandObject.transform.position,
            RaycastOriginHandObject.transform.forward, out hit, 50))
        {
            Debug.Log("  : " + hit.transform.name + " dis- " + hit.distance);

            // The corridor ghost stops its animator, hides its first child and loses its collider
            // so this fires once. It then swaps in the duplicate and mutes the main hall room, and
            // seenGhost stops ShowGhostInCollidor from resuming on its own.
            if (hit.transform.name == "GhostInCorridor" && CameraPathAnimator.abc == true )
            {
                GirlInCollidor.enabled = false;
                hit.transform.gameObject.transform.GetChild(0).gameObject.SetActive(false);
                hit.transform.gameObject.GetComponent<BoxCollider>().enabled = false;
                GhostInCorridorDuplicate.SetActive(true);
                mainhall.enabled = false;
                seenGhost = true;
            }

            // The duplicate's collider stays on until corridorduplicategirl turns it off one
            // second later, so every frame of gaze in that second starts another copy, and each
            // copy repeats the same settings.
            if (hit.transform.name == "GhostInCorridorDuplicate" && CameraPathAnimator.abc == true)
            {
                StartCoroutine(corridorduplicategirl());
            }

            if (hit.transform.name == "RoofBloodDrop" && CameraPathAnimator.abc == true)
            {
                StartCoroutine(RoomEffects());
                // Disabled after starting the coroutine so the drop fires once;
                // didntlookatblooddrop also checks this collider so the two paths don't both run.
                hit.transform.gameObject.GetComponent<BoxCollider>().enabled = false;
            }

            // Deactivating the trigger makes it one-shot, and activating the second whisper object
            // sets up the next gaze trigger in the room.
            if (hit.transform.name == "GhostGirlInRoom2-wisperSound" && CameraPathAnimator.abc == true)
            {
                hit.transform.gameObject.SetActive(false);
                VideoScreen.SetActive(false);
                corridorAtCandleArea.gameObject.SetActive(false);
                GhostInroom2_whispers2.SetActive(true);
            }

            // abc is cleared before the later checks in this same frame, so none of the remaining
            // gaze branches can pass in this frame.
            if (hit.transform.name == "2ndGhostGirlInRoom2-wisperSound2" && CameraPathAnimator.abc == true)
            {
                hit.transform.gameObject.SetActive(false);
                CameraPathAnimator.abc = false;
                GhostInroom2.SetActive(true);
                eerineSoundInRoom2.enabled = true;
            }

            if (hit.transform.name == "witch" && CameraPathAnimator.abc == true)
            {
                // Disabling the witch's collider keeps each further frame of gaze from starting
                // another movewitch.
                hit.transform.gameObject.GetComponent<BoxCollider>().enabled = false;
                StartCoroutine(movewitch());
            }

            // The candle ghosts form a chain: looking at one turns off its collider and, 1.5
            // seconds later, shows the next one, running from 1 to 2, 2 to 3 and 3 to 4.
            if (hit.transform.name == "GhostGirlnearandles1" && CameraPathAnimator.abc == true)
            {
                hit.transform.gameObject.GetComponent<BoxCollider>().enabled = false;
                StartCoroutine(ghostincandlearea(ghostNearCandle2));
            }

            if (hit.transform.name == "GhostGirlnearandles2" && CameraPathAnimator.abc == true)
            {
                hit.transform.gameObject.GetComponent<BoxCollider>().enabled = false;
                StartCoroutine(ghostincandlearea(ghostNearCandle3));
            }

            if (hit.transform.name == "GhostGirlnearandles3" && CameraPathAnimator.abc == true)
            {
                hit.transform.gameObject.GetComponent<BoxCollider>().enabled = false;
                StartCoroutine(ghostincandlearea(ghostNearCandle4));

            }

            // The fourth ghost keeps its collider; candleArea hides ghostNearCandle4 and clears
            // abc after its first second, after which this check stops passing.
            if (hit.transform.name == "GhostGirlnearandles4" && CameraPathAnimator.abc == true)
            {
                StartCoroutine(candleArea());
            }

            // Unlike the other checks, replay does not require abc. It sets
            // ScareElements.GameRestarted, turns the sprite red and reloads scene index 0.
            if (hit.transform.name == "replay")
            {
                ScareElements.GameRestarted = true;
                hit.transform.gameObject.GetComponent<SpriteRenderer>().sprite = restartinred;
                Application.LoadLevel(0);
            }

        }

    }

    /// <summary>
    /// Timeline from start: fall trigger at 0, stopAtPaintings at 0.75 s (a 2-second stop, then
    /// footsteps again at 3.25 s), and witchMain shown at 3.75 s.
    /// </summary>
    public IEnumerator hangWitch()
    {
        GhostInroom2.transform.GetChild(0).GetComponent<Animator>().SetTrigger("fall");
        
        yield return new WaitForSeconds(0.75f);
        StartCoroutine(stopAtPaintings());
        yield return new WaitForSeconds(3.0f);
        witchMain.gameObject.SetActive(true);
    }

    /// <summary>
    /// Starts the stairs girl's walk with her sound, and disables her collider.
    /// </summary>
    public void    makegirlwallk()
    {
        GhostGirlOnStairsSound.enabled = true;
        GirlOnStairs.SetTrigger("girlWalk");
        GirlOnStairs.gameObject.GetComponent<BoxCollider>().enabled = false;
    }

    IEnumerator corridorduplicategirl()
    {
        
        yield return new WaitForSeconds(1);
        mainhall.enabled = true;
        GhostInCorridorDuplicate.transform.GetChild(0).gameObject.SetActive(false);
        GhostInCorridorDuplicate.GetComponent<BoxCollider>().enabled = false;
        yield return new WaitForSeconds(1);
        CameraPathAnimator.abc = false;
        footstepsound.enabled = true;
    }

    IEnumerator ghostincandlearea(GameObject ghost)
    {
        yield return new WaitForSeconds(1.5f);
        ghost.SetActive(true);
    }

    /// <summary>
    /// Holds the walk and arms a 7-second fallback that plays the blood-drop room scene if the gaze
    /// trigger has not already done so.
    /// </summary>
    public void StopCameraAnimation()
    {
        CameraPathAnimator.abc = true;
        footstepsound.enabled = false;
        StartCoroutine(didntlookatblooddrop());
    }

    /// <summary>
    /// Runs the same steps and timings as RoomEffects but without its initial 0.5-second delay.
    /// </summary>
    IEnumerator didntlookatblooddrop()
    {
        yield return new WaitForSeconds(7);
        // DeadBodyOnBed still active and the drop's collider still on mean RoomEffects has not run
        // or started, so the same sequence is played here without gaze.
        if (CameraPathAnimator.abc == true && DeadBodyOnBed.activeSelf == true && BloodDrop.GetComponent<BoxCollider>().enabled == true)
        {
            BloodDrop.GetComponent<BoxCollider>().enabled = false;
            DeadBodyOnBed.SetActive(false);
            GhostInroom.SetActive(true);
            GhostInroom.gameObject.transform.GetChild(0).gameObject.GetComponent<Animator>().speed = 0.8f;
            eerineSoundInRoom1.enabled = true;
            yield return new WaitForSeconds(3.5f);
            GhostInroom.SetActive(false);
            eerineSoundInRoom1.clip = synthSound;
            eerineSoundInRoom1.Play();

            CameraPathAnimator.abc = false;
            footstepsound.enabled = true;

            yield return new WaitForSeconds(7.0f);
            
            rockingChair.gameObject.GetComponent<GvrAudioSource>().enabled = true;
        }
    }

    /// <summary>
    /// Timeline: stop at 0, chair stops and falls silent at 2 s, video screen at 5 s, and first
    /// whisper trigger at 7.5 s, which then waits for gaze in Update.
    /// </summary>
    IEnumerator StopRockingChair()
    {
        CameraPathAnimator.abc = true;
        footstepsound.enabled = false;
        yield return new WaitForSeconds(2f);
        rockingChair.SetBool("chairMove", false);
        rockingChair.gameObject.GetComponent<GvrAudioSource>().enabled = false;
        yield return new WaitForSeconds(3f);
        VideoScreen.SetActive(true);
        yield return new WaitForSeconds(2.5f);
        GhostInroom2_whispers.SetActive(true);
    }

    /// <summary>
    /// The knock bool is held for 4 seconds, then cleared so the animator can leave the knocking
    /// state.
    /// </summary>
    IEnumerator doorknockInCorridor()
    {
        doorKnock.SetBool("doorknock", true);
        yield return new WaitForSeconds(4f);
        doorKnock.SetBool("doorknock", false);
    }

    /// <summary>
    /// Timeline: body swapped for the ghost at 0.5 s, with its animator slowed to 0.8 speed; ghost
    /// hidden at 4 s, the room source switched to synthSound and restarted, and walking resumed;
    /// rocking-chair audio enabled at 11 s.
    /// </summary>
    IEnumerator RoomEffects()
    {
        yield return new WaitForSeconds(0.5f);
        DeadBodyOnBed.SetActive(false);
        GhostInroom.SetActive(true);
        GhostInroom.gameObject.transform.GetChild(0).gameObject.GetComponent<Animator>().speed=0.8f;
        eerineSoundInRoom1.enabled = true;
        yield return new WaitForSeconds(3.5f);
        GhostInroom.SetActive(false);
        eerineSoundInRoom1.clip = synthSound;
        eerineSoundInRoom1.Play();

        CameraPathAnimator.abc = false;
        footstepsound.enabled = true;

        yield return new WaitForSeconds(7.0f);

        rockingChair.gameObject.GetComponent<GvrAudioSource>().enabled = true;
    }

    /// <summary>
    /// Timeline: all four audio rooms off at 0, stop at 1 s, witch at piano at 3 s, torch flicker
    /// at 5.5 s, witch replaced by piano at 15.5 s, fourth candle ghost at 19.5 s. At 24.5 s
    /// candleArea is started only if abc is still true, meaning gaze at that ghost has not already
    /// started it.
    /// </summary>
    IEnumerator StopAtcandleArea()
    {
        corridorToCandleArea.gameObject.SetActive(false);
        corridorAtCandleArea.gameObject.SetActive(false);
        corridorAfterCandleArea.gameObject.SetActive(false);
        mainhall.gameObject.SetActive(false);
        yield return new WaitForSeconds(1f);
        CameraPathAnimator.abc = true;
        footstepsound.enabled = false;
        yield return new WaitForSeconds(2.0f);
       
        WitchAtPiano.SetActive(true);
        Debug.Log("witch at piano");

        yield return new WaitForSeconds(2.5f);

        FlickerTorch.SetBool("fliker", true);

        yield return new WaitForSeconds(10f);

        WitchAtPiano.SetActive(false);
        Piano.SetActive(true);

        yield return new WaitForSeconds(4f);

        ghostNearCandle4.SetActive(true);

        yield return new WaitForSeconds(5f);

        if (CameraPathAnimator.abc == true)
        {
            Debug.Log("not triggered with collidor but coroutine");
            StartCoroutine(candleArea());
        }
    }

    /// <summary>
    /// The main hall room is off for the whole 9 seconds, from 1 second before the bird appears
    /// until it is removed 8 seconds later.
    /// </summary>
    IEnumerator BirdBreaksWindow()
    {
        mainhall.gameObject.SetActive(false);
        yield return new WaitForSeconds(1f);
        BirdAndGlass.SetActive(true);
        yield return new WaitForSeconds(8.0f);
        mainhall.gameObject.SetActive(true);
        BirdAndGlass.SetActive(false);
    }

    /// <summary>
    /// Timeline: at 1 s walking resumes with the heartbeat, the candle-area room is turned on and
    /// the fourth ghost is hidden; flicker stops at 2 s; the blood drop's collider is re-enabled at
    /// 6 s so it can be triggered by gaze again.
    /// </summary>
    IEnumerator candleArea()
    {
        yield return new WaitForSeconds(1f);
        CameraPathAnimator.abc = false;
        footstepsound.enabled = true;
        heatbeat.enabled = true;
        corridorAtCandleArea.gameObject.SetActive(true);
        ghostNearCandle4.SetActive(false);
        // The room was activated just above, so this branch only runs if activation did not take.
        if (corridorAtCandleArea.gameObject.activeSelf == false)
        {
            corridorAtCandleArea.gameObject.SetActive(true);
            Debug.Log("carboard room not active");
        }

        yield return new WaitForSeconds(1f);

        FlickerTorch.SetBool("fliker", false);

        yield return new WaitForSeconds(4f);

        BloodDrop.GetComponent<BoxCollider>().enabled = true;
    }

    /// <summary>
    /// The walk stays stopped for a 10-second window. If the ghost was not looked at in that time,
    /// walking resumes here; otherwise corridorduplicategirl resumes it.
    /// </summary>
    IEnumerator ShowGhostInCollidor()
    {
        GhostInCollidorSound.enabled = true;
        GirlInCollidor.enabled = true;
        CameraPathAnimator.abc = true;
        footstepsound.enabled = false;
        yield return new WaitForSeconds(10f);
        if (seenGhost == false)
        {
            CameraPathAnimator.abc = false;
            footstepsound.enabled = true;
        }
    }

    /// <summary>
    /// Fires the chandelier's fall and activates the DieSong object at the same moment.
    /// </summary>
    public void   dropChandelier()
    {
        chandelier.SetTrigger("fall");
        DieSong.SetActive(true);
    }

    public void DropBall()
    {
        football.SetTrigger("stairs");
    }

    /// <summary>
    /// Fires the hit trigger, then bounce 2 seconds later.
    /// </summary>
    public IEnumerator HitBall()
    {
        football.SetTrigger("hit"); yield return new WaitForSeconds(2f);
        football.SetTrigger("bounce");

    }

    /// <summary>
    /// Head rotation and position tracking stay off until shutscene turns them back on. The
    /// footstep source is reused for the nail sound, which from 3.25 s plays once at pitch 2.
    /// </summary>
    public IEnumerator TryOpenDoor()
    {
        CameraPathAnimator.abc = true;
        GvrHead.instance.trackRotation = false;
        GvrHead.instance.trackPosition = false;
        footstepsound.clip = nailSound;
        HandTorchDoorOpen.SetTrigger("dooropen");

        // At 2.25 s walking resumes and the hand torch is hidden; at 3.25 s the fallen torch
        // appears, the flicker torch is turned off and the main hall room is disabled.
        yield return new WaitForSeconds(2.25f);
        CameraPathAnimator.abc = false;

        TorchInHandAfterFalling.SetActive(false);
        yield return new WaitForSeconds(1f);
        FallenTorch.SetActive(true);
        footstepsound.pitch = 2f;
        footstepsound.Play();
        footstepsound.loop = false;
        FlickerTorch.gameObject.SetActive(false);
        mainhall.enabled=false;
        
        // At 4.25 s dust appears and the drag plays at 1.75 speed for 0.75 s before both speed and
        // the bool are reset.
        yield return new WaitForSeconds(1f);
        dustParticle.SetActive(true);
        HandTorchDoorOpen.SetBool("drag", true);
        HandTorchDoorOpen.speed = 1.75f;
        yield return new WaitForSeconds(0.75f);
        HandTorchDoorOpen.speed = 1f;
        HandTorchDoorOpen.SetBool("drag", false);
    }

    /// <summary>
    /// Blacks out the torch and painting light for 1 second, shows the witch with panic audio, and
    /// 2.14 seconds later restores the torch and hides witchMain. It then resumes a faster walk
    /// (footsteps at pitch 1.8, heartbeat at 1.4) with the hall light, piano and all three corridor
    /// rooms back on.
    /// </summary>
    public IEnumerator  movewitch()
    {
        corridorAtCandleArea.transform.GetChild(0).gameObject.GetComponent<GvrAudioSource>().enabled = false;
        FlickerTorch.gameObject.SetActive(false);
        paintingSpotLight.SetActive(false);
        yield return new WaitForSeconds(1f);
        paintingSpotLight.SetActive(true);
        witch.gameObject.SetActive(true);
        panicsound.SetActive(true);
        yield return new WaitForSeconds(2.14f);
        eerineSoundWitch.enabled = true;
        witchMain.gameObject.SetActive(false);
        FlickerTorch.gameObject.SetActive(true);
        CameraPathAnimator.abc = false;
        footstepsound.enabled = true;
        footstepsound.pitch = 1.8f;
        heatbeat.pitch = 1.4f;
        hallLight.SetActive(true);
        Piano.SetActive(true);
        corridorToCandleArea.gameObject.SetActive(true);
        corridorAfterCandleArea.gameObject.SetActive(true);
        corridorAtCandleArea.gameObject.SetActive(true);

    }

    /// <summary>
    /// Silences every audio room and the panic sound so that only the constant heartbeat, played at
    /// 8 dB, is heard, and hides the hand torch.
    /// </summary>
    public  void    endofstory()
    {
        panicsound.SetActive(false);
        corridorToCandleArea.gameObject.SetActive(false);
        corridorAtCandleArea.gameObject.SetActive(false);
        corridorAfterCandleArea.gameObject.SetActive(false);
        mainhall.gameObject.SetActive(false);
        heatbeat.clip = heartbeatconstant;
        heatbeat.gainDb = 8f;
        heatbeat.Play();
        HandTorchDoorOpen.gameObject.SetActive(false);
    }

    /// <summary>
    /// Footsteps come back 0.5 seconds after abc is cleared, 2.5 seconds after the stop began.
    /// </summary>
    public IEnumerator stopAtPaintings()
    {
        CameraPathAnimator.abc = true;
        footstepsound.enabled = false;
        yield return new WaitForSeconds(2.0f);
        CameraPathAnimator.abc = false;
        yield return new WaitForSeconds(.5f);
        footstepsound.enabled = true;

    }

    /// <summary>
    /// Swaps the last painting's texture while the walk is stopped, then lights it 2.5 seconds
    /// later. The shutsound clip is only loaded here; shutscene's first Play uses it when this
    /// coroutine has run before it.
    /// </summary>
    public IEnumerator switchOnPaintinglight()
    {
        CameraPathAnimator.abc = true;
        BloodDrop.SetActive(false);
        lastpaintingobject.GetComponent<MeshRenderer>().material.mainTexture = lastpaintingtexture;
        yield return new WaitForSeconds(2.5f);
        CameraPathAnimator.abc = false;
        lastpaintinglight.SetActive(true);
        heatbeat.clip = shutsound;

    }

    /// <summary>
    /// At 0.5 s ambient light goes black, the lights and piano go off, and the heartbeat source
    /// plays once at 12 dB. At 1.5 s head tracking returns, the end image and pointer appear, and
    /// the same source loops the sad music at 5 dB.
    /// </summary>
    public  IEnumerator shutscene()
    {
        yield return new WaitForSeconds(.5f);
        footballpaintinglight.SetActive(false);
        heatbeat.gainDb = 12f;
        heatbeat.loop = false;
        RenderSettings.ambientLight = new Color(0, 0, 0);
        hallLight.SetActive(false);
        lastpaintinglight.SetActive(false);
        heatbeat.Play();
        Piano.SetActive(false);
        yield return new WaitForSeconds(1f);
        GvrHead.instance.trackRotation = true;
        GvrHead.instance.trackPosition = true;
        theEndImage.SetActive(true);
        pointer.SetActive(true);
        heatbeat.clip = sadmusicbg;
        heatbeat.gainDb = 5f;
        heatbeat.loop = true;
        heatbeat.Play();

    }

    /// <summary>
    /// Plays the door-close sound by enabling its GvrAudioSource.
    /// </summary>
    public void CloseDoorSound()
    {
        Debug.Log("closed");
        doorclose.enabled = true;
    }
    

}
