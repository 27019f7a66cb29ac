using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays the game from standard input, one action a line (see Host.Act), starting at level 0. Prints
/// the Debug.Log lines as they come and, after each action, what changed in the scene.
/// </summary>
static class Program {

	static Dictionary<string, string> before;
	static string lastLog;
	static int repeats;

	static void Main(){
		Engine.log = Log;
		Host.Loading += Changes;
		Host.Loaded += () => {
			Console.WriteLine ("  level " + Host.level + " loaded");
			before = State ();
		};
		Host.Load (0);
		string line;
		while ((line = Console.ReadLine ()) != null) {
			Console.WriteLine ("> " + line);
			Host.Act (line);
			Changes ();
		}
	}

	/// <summary>
	/// Prints what changed in the scene since the last call, or since it was loaded.
	/// </summary>
	static void Changes(){
		Log (null);
		Dictionary<string, string> now = State ();
		foreach (KeyValuePair<string, string> entry in now.Where (e => before != null && (!before.ContainsKey (e.Key) || before [e.Key] != e.Value))) {
			Console.WriteLine ("  " + entry.Key + ": " + (before.ContainsKey (entry.Key) ? before [entry.Key] + " -> " : "") + entry.Value);
		}
		before = now;
	}

	/// <summary>
	/// Prints a log line, and counts a line that repeats the one before (the gaze logs its hit every
	/// frame) instead of printing it again; null ends such a run.
	/// </summary>
	static void Log(string message){
		if (message != null && message == lastLog) {
			repeats++;
			return;
		}
		if (repeats > 0) {
			Console.WriteLine ("  log: (" + repeats + " more times)");
		}
		if (message != null) {
			Console.WriteLine ("  log: " + message);
		}
		lastLog = message;
		repeats = 0;
	}

	static Dictionary<string, string> State(){
		Dictionary<string, string> state = new Dictionary<string, string> {
			{ "walk paused (CameraPathAnimator.abc)", CameraPathAnimator.abc.ToString () },
			{ "ambient light", RenderSettings.ambientLight.ToString () }
		};
		foreach (GameObject gameObject in Engine.objects) {
			state [gameObject.name] = gameObject.activeSelf ? "shown" : "hidden";
			foreach (Component component in gameObject.components.Where (c => !(c is Transform))) {
				state [gameObject.name + " " + component.GetType ().Name] = Describe (component);
			}
		}
		return state;
	}

	static string Describe(Component component){
		string on = component is Behaviour && ((Behaviour)component).enabled ? "on" : "off";
		GvrAudioSource source = component as GvrAudioSource;
		GvrAudioListener listener = component as GvrAudioListener;
		GvrHead head = component as GvrHead;
		Animator animator = component as Animator;
		Animation animation = component as Animation;
		if (source != null) {
			return on + ", clip " + source.clip.name + ", pitch " + source.pitch + ", loop " + source.loop + ", gain " + source.gainDb + " dB" + (source.isPlaying ? ", playing" : "");
		} else if (listener != null) {
			return "gain " + listener.globalGainDb + " dB, world scale " + listener.worldScale;
		} else if (head != null) {
			return "head tracking: rotation " + head.trackRotation + ", position " + head.trackPosition;
		} else if (animator != null) {
			return on + ", speed " + animator.speed + ", triggers set: " + string.Join (" ", animator.triggers) + "; bools: " + string.Join (" ", animator.bools.Select (b => b.Key + "=" + b.Value));
		} else if (animation != null) {
			return animation.playing == null ? "stopped" : "playing " + animation.playing + " at speed " + animation [animation.playing].speed;
		} else if (component is MeshRenderer) {
			return "texture " + ((MeshRenderer)component).material.mainTexture?.name;
		} else if (component is SpriteRenderer) {
			return "sprite " + ((SpriteRenderer)component).sprite?.name;
		}
		return on;
	}
}
