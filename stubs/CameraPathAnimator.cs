// Stand-in for the camera path asset's animator, outside code that is not here: only the flag the
// scripts share with it, true while the walk along the path is paused.
public class CameraPathAnimator {
	public static bool abc;
}
