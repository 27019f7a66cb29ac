using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The host's part, played here in Unity's place: lays out the two scenes as their scene files would,
/// steps frames, aims the gaze and sends the handlers that the scenes' camera path, animation events
/// and UI button call by name.
/// </summary>
public static class Host {

	public const float frameStep = 0.05f;
	public static int level;
	/// <summary>
	/// The object holding the scene's script, which the path's messages go to.
	/// </summary>
	public static GameObject scripts;
	public static event Action Loading, Loaded;

	// What the scene files set beside the fields: the objects that start hidden, the sources that
	// start on, the names of field objects that are gaze targets, and all the gaze targets.
	static readonly string[][] hidden = {
		new[] { "torchSpotlight", "flashlightAndHand", "GhostPng", "bats", "ScareCat", "MainGameCamera", "playSceneCamera",
			"cameraPath1", "jeep", "cameraPath3", "JeepPath", "JeepPath2", "swingsRightSide" },
		new[] { "GhostInroom", "GhostInroom2", "GhostInroom2_whispers", "GhostInroom2_whispers2", "ghostNearCandle2", "ghostNearCandle3",
			"ghostNearCandle4", "BirdAndGlass", "Piano", "FallenTorch", "VideoScreen", "GhostInCorridorDuplicate", "hallLight", "DieSong",
			"lastpaintinglight", "panicsound", "theEndImage", "pointer", "dustParticle", "WitchAtPiano", "witch", "witchMain" }
	};
	static readonly string[] sourcesOn = { "jeep2sound", "footstepsound", "candle area sound" };
	static readonly Dictionary<string, string> gazeNames = new Dictionary<string, string> {
		{ "playBtn", "play" }, { "swingsRightSide", "swingsrightside" }, { "Swing", "Swings" }, { "GirlInCollidor", "GhostInCorridor" },
		{ "BloodDrop", "RoofBloodDrop" }, { "GhostInroom2_whispers", "GhostGirlInRoom2-wisperSound" },
		{ "GhostInroom2_whispers2", "2ndGhostGirlInRoom2-wisperSound2" }, { "witchMain", "witch" }, { "witch", "witch running" },
		{ "ghostNearCandle1", "GhostGirlnearandles1" }, { "ghostNearCandle2", "GhostGirlnearandles2" },
		{ "ghostNearCandle3", "GhostGirlnearandles3" }, { "ghostNearCandle4", "GhostGirlnearandles4" }
	};
	static readonly string[][] targets = {
		new[] { "play", "swingsrightside", "Swings", "chucky rigged", "GraveCat", "WellBats" },
		new[] { "GhostInCorridor", "GhostInCorridorDuplicate", "RoofBloodDrop", "GhostGirlInRoom2-wisperSound",
			"2ndGhostGirlInRoom2-wisperSound2", "witch", "GhostGirlnearandles1", "GhostGirlnearandles2", "GhostGirlnearandles3",
			"GhostGirlnearandles4", "replay", "GirlOnStairs" }
	};

	/// <summary>
	/// Builds the level's scene in place of the one before: its script, with every public field given
	/// an object of its type, and the children, clips and components that the script reaches.
	/// </summary>
	public static void Load(int index){
		if (Loading != null) {
			Loading ();
		}
		Engine.NewScene ();
		level = index;
		scripts = new GameObject (index == 0 ? "ScareElements" : "HouseScareElements");
		MonoBehaviour script = (MonoBehaviour)scripts.AddComponent (index == 0 ? typeof(ScareElements) : typeof(HouseScareElements));
		new GameObject ("GvrHead").AddComponent<GvrHead> ();
		foreach (FieldInfo field in script.GetType ().GetFields (BindingFlags.Public | BindingFlags.Instance)) {
			string name = gazeNames.ContainsKey (field.Name) ? gazeNames [field.Name] : field.Name;
			object value = null;
			if (field.FieldType == typeof(AudioClip)) {
				value = new AudioClip { name = name, length = name == "dialogues" ? 40f : 5f };
			} else if (field.FieldType == typeof(Texture) || field.FieldType == typeof(Sprite)) {
				value = Activator.CreateInstance (field.FieldType);
				((UnityEngine.Object)value).name = name;
			} else if (field.FieldType == typeof(GameObject) || field.FieldType.IsSubclassOf (typeof(Component))) {
				GameObject gameObject = new GameObject (name);
				gameObject.SetActive (!hidden [index].Contains (field.Name));
				value = field.FieldType == typeof(GameObject) ? gameObject : Add (gameObject, field.FieldType);
			}
			if (value != null) {
				field.SetValue (script, value);
			}
		}
		if (index == 0) {
			ScareElements scene = (ScareElements)script;
			Child (scene.skull, "skull flash").SetActive (false);
			scene.swings.transform.SetParent (scene.Swing.transform);
			scene.Swing.AddComponent<Animation> ();
			Animation hands = scene.flashlightAndHand.AddComponent<Animation> ();
			hands.AddClip (new AnimationClip { name = "torchanim", length = 3f }, "torchanim");
			hands.AddClip (new AnimationClip { name = "walkhands", length = 1f }, "walkhands");
			hands.AddClip (new AnimationClip { name = "runhands", length = 0.6f }, "runhands");
			scene.playBtn.AddComponent<MeshRenderer> ();
			scene.gvrsoundlistener.AddComponent<GvrAudioListener> ();
			scene.footSteps.clip = scene.jump;
			scene.dialogueSound.clip = scene.dialogues;
			GameObject lightning = new GameObject ("lightning");
			lightning.SetActive (false);
			new GameObject ("lightningStorm").AddComponent<lightningStorm> ().stormLight = lightning;
			new GameObject ("GoogleMobileAdsDemoScript").AddComponent<GoogleMobileAdsDemoScript> ();
			new GameObject ("chucky rigged");
			new GameObject ("GraveCat");
			new GameObject ("WellBats");
		} else {
			HouseScareElements scene = (HouseScareElements)script;
			Child (scene.GhostInroom, "GhostInroom body").AddComponent<Animator> ();
			Child (scene.GhostInroom2, "GhostInroom2 body").AddComponent<Animator> ();
			Add (Child (scene.corridorAtCandleArea.gameObject, "candle area sound"), typeof(GvrAudioSource));
			Child (scene.GirlInCollidor.gameObject, "GhostInCorridor body");
			scene.GirlInCollidor.enabled = false;
			Child (scene.GhostInCorridorDuplicate, "GhostInCorridorDuplicate body");
			scene.lastpaintingobject.AddComponent<MeshRenderer> ();
			Child (scene.theEndImage, "replay").AddComponent<SpriteRenderer> ();
			Add (scene.rockingChair.gameObject, typeof(GvrAudioSource));
			scene.rockingChair.SetBool ("chairMove", true);
			RenderSettings.ambientLight = new Color (0.5f, 0.5f, 0.5f);
		}
		// The gaze targets stand in a ring 10 units around the gaze origins, at their height.
		for (int i = 0; i < targets [index].Length; i++) {
			GameObject target = Engine.objects.First (o => o.name == targets [index] [i]);
			double angle = 2 * Math.PI * i / targets [index].Length;
			target.transform.position = new Vector3 (10f * (float)Math.Cos (angle), 1.6f, 10f * (float)Math.Sin (angle));
			target.AddComponent<BoxCollider> ().enabled = target.name != "Swings";
		}
		foreach (GameObject origin in Origins ()) {
			origin.transform.position = new Vector3 (0f, 1.6f, 0f);
		}
		// The player starts looking at none of them.
		Act ("look");
		if (Loaded != null) {
			Loaded ();
		}
	}

	static Component Add(GameObject gameObject, Type type){
		Component component = gameObject.AddComponent (type);
		GvrAudioSource source = component as GvrAudioSource;
		if (source != null) {
			source.enabled = sourcesOn.Contains (gameObject.name);
			source.clip = new AudioClip { name = gameObject.name, length = 5f };
		}
		return component;
	}

	static GameObject Child(GameObject parent, string name){
		GameObject child = new GameObject (name);
		child.transform.SetParent (parent.transform);
		return child;
	}

	static IEnumerable<GameObject> Origins(){
		return Engine.objects.Where (o => o.name.StartsWith ("Raycast")).ToList ();
	}

	/// <summary>
	/// One action: "wait SECONDS" steps frames, "look NAME" aims the gaze at that object and "look"
	/// alone at empty space, any other word is sent to the scene's script as the path would.
	/// </summary>
	public static void Act(string line){
		string[] words = line.Trim ().Split (new[] { ' ' }, 2);
		if (words [0] == "wait") {
			for (double end = Engine.time + double.Parse (words [1], CultureInfo.InvariantCulture) - 1e-6; Engine.time < end;) {
				Engine.Step (frameStep);
				LoadAsked ();
			}
		} else if (words [0] == "look") {
			GameObject target = words.Length > 1 ? Engine.objects.FirstOrDefault (o => o.name == words [1]) : null;
			if (words.Length > 1 && target == null) {
				Debug.Log ("nothing here is named " + words [1]);
			}
			foreach (GameObject origin in Origins ()) {
				origin.transform.forward = target == null ? new Vector3 (0f, 1f, 0f) : (target.transform.position - origin.transform.position).normalized;
			}
		} else if (words [0] != "") {
			scripts.SendMessage (words [0]);
			LoadAsked ();
		}
	}

	static void LoadAsked(){
		if (Engine.levelToLoad >= 0) {
			Load (Engine.levelToLoad);
		}
	}
}
