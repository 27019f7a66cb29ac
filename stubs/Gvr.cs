// Stand-in for the Google VR SDK's spatial audio and head tracking, a device that is not here:
// the members the scripts set, kept as they were set, and a source that knows how long it plays.
using UnityEngine;

public class GvrAudioSource : MonoBehaviour {
	public AudioClip clip;
	public float pitch = 1f;
	public bool loop;
	public float gainDb;
	double playedAt = -1;

	public void Play(){
		playedAt = Engine.time;
	}

	/// <summary>
	/// Played, switched on, and looping or not yet through its clip at its pitch.
	/// </summary>
	public bool isPlaying { get { return playedAt >= 0 && enabled && clip != null && (loop || (Engine.time - playedAt) * pitch < clip.length); } }
}

public class GvrAudioListener : MonoBehaviour {
	public float worldScale = 1f;
	public float globalGainDb;
}

public class GvrAudioRoom : MonoBehaviour {
}

public class GvrHead : MonoBehaviour {
	public static GvrHead instance;
	public bool trackRotation = true;
	public bool trackPosition = true;

	void Awake(){
		instance = this;
	}
}
