// Stand-in for the Unity engine (UnityEngine), which does not run here: only the members that the
// scripts in src/ and the example's host part call. It keeps a scene of objects, steps frames
// (Awake, Start, Update, coroutines on its own clock), casts rays against box colliders and records
// what the scripts set; it renders, plays and loads nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public virtual string name { get; set; }
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z){
			this.x = x; this.y = y; this.z = z;
		}

		public float magnitude { get { return (float)Math.Sqrt (x * x + y * y + z * z); } }
		public Vector3 normalized { get { return this * (1f / magnitude); } }

		public static Vector3 operator + (Vector3 a, Vector3 b){ return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b){ return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d){ return new Vector3 (a.x * d, a.y * d, a.z * d); }
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b){
			this.r = r; this.g = g; this.b = b; a = 1f;
		}

		public override string ToString(){ return "RGBA(" + r + ", " + g + ", " + b + ", " + a + ")"; }
	}

	public class GameObject : Object {
		public readonly Transform transform;
		public readonly List<Component> components = new List<Component> ();
		bool active = true;

		public GameObject(string name){
			this.name = name;
			transform = AddComponent<Transform> ();
			Engine.objects.Add (this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value){
			active = value;
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent (typeof(T));
		}

		/// <summary>
		/// As in the engine, a behaviour added to an active object is woken at once.
		/// </summary>
		public Component AddComponent(Type type){
			Component component = (Component)Activator.CreateInstance (type);
			component.gameObject = this;
			components.Add (component);
			if (component is MonoBehaviour && activeInHierarchy) {
				((MonoBehaviour)component).Call ("Awake");
			}
			return component;
		}

		public T GetComponent<T>(){
			return components.OfType<T> ().FirstOrDefault ();
		}

		/// <summary>
		/// Calls the named method of every script on this object, private ones too; one that returns
		/// IEnumerator runs as a coroutine of its script.
		/// </summary>
		public void SendMessage(string methodName){
			bool received = false;
			foreach (MonoBehaviour script in components.OfType<MonoBehaviour> ().ToList ()) {
				MethodInfo method = script.Method (methodName);
				if (method == null) {
					continue;
				}
				received = true;
				IEnumerator routine = method.Invoke (script, null) as IEnumerator;
				if (routine != null) {
					script.StartCoroutine (routine);
				}
			}
			if (!received) {
				Debug.Log ("SendMessage " + methodName + " has no receiver!");
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>(){
			return gameObject.GetComponent<T> ();
		}

		public T GetComponentInParent<T>(){
			for (Transform t = transform; t != null; t = t.parent) {
				T found = t.gameObject.GetComponent<T> ();
				if (found != null) {
					return found;
				}
			}
			return default(T);
		}
	}

	public class Transform : Component {
		public Vector3 position;
		public Vector3 forward = new Vector3 (0f, 0f, 1f);
		public Transform parent;
		readonly List<Transform> children = new List<Transform> ();

		public Transform GetChild(int index){
			return children [index];
		}

		public void SetParent(Transform newParent){
			parent = newParent;
			newParent.children.Add (this);
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		/// <summary>
		/// The script's method of that name with no parameters, private ones too, or null.
		/// </summary>
		internal MethodInfo Method(string methodName){
			return GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
		}

		internal void Call(string methodName){
			MethodInfo method = Method (methodName);
			if (method != null) {
				method.Invoke (this, null);
			}
		}

		/// <summary>
		/// Runs the routine up to its first yield now, and the rest on later frames.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine){
			Coroutine coroutine = new Coroutine (routine);
			coroutine.Resume ();
			return coroutine;
		}
	}

	public class Coroutine {
		readonly IEnumerator routine;
		internal double resumeAt;
		internal int frame;

		internal Coroutine(IEnumerator routine){
			this.routine = routine;
		}

		/// <summary>
		/// A WaitForSeconds holds the routine until the clock reaches its end; anything else, until the
		/// next frame.
		/// </summary>
		internal void Resume(){
			if (!routine.MoveNext () || Engine.levelToLoad >= 0) {
				return;
			}
			WaitForSeconds wait = routine.Current as WaitForSeconds;
			resumeAt = Engine.time + (wait == null ? 0 : wait.seconds);
			frame = Engine.frame;
			Engine.coroutines.Add (this);
		}
	}

	public class WaitForSeconds {
		public readonly float seconds;

		public WaitForSeconds(float seconds){
			this.seconds = seconds;
		}
	}

	/// <summary>
	/// The host's side of the stand-in: the objects of the scene being played, its clock, the frame
	/// loop and the level that the scripts asked for.
	/// </summary>
	public static class Engine {
		public static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine> ();
		public static double time;
		public static int frame;
		public static int levelToLoad = -1;
		public static Action<string> log = Console.WriteLine;

		public static void NewScene(){
			objects.Clear ();
			coroutines.Clear ();
			levelToLoad = -1;
		}

		/// <summary>
		/// One frame: Start once, then Update, on the enabled scripts of active objects, then the
		/// coroutines whose wait is over. A level asked for ends the scene's frame.
		/// </summary>
		public static void Step(float deltaTime){
			time += deltaTime;
			frame++;
			foreach (GameObject gameObject in objects.Where (o => o.activeInHierarchy).ToList ()) {
				foreach (MonoBehaviour script in gameObject.components.OfType<MonoBehaviour> ().Where (s => s.enabled).ToList ()) {
					if (!script.started) {
						script.started = true;
						script.Call ("Start");
					}
					script.Call ("Update");
					if (levelToLoad >= 0) {
						return;
					}
				}
			}
			foreach (Coroutine coroutine in coroutines.Where (c => c.frame < frame && c.resumeAt <= time).ToList ()) {
				coroutines.Remove (coroutine);
				coroutine.Resume ();
				if (levelToLoad >= 0) {
					return;
				}
			}
		}
	}

	public static class Application {
		/// <summary>
		/// Ends the current scene: no more updates or coroutines run in it, and the host builds the
		/// level asked for.
		/// </summary>
		public static void LoadLevel(int index){
			Engine.levelToLoad = index;
			Engine.coroutines.Clear ();
		}
	}

	public static class Debug {
		public static void Log(object message){
			Engine.log (message.ToString ());
		}

		/// <summary>
		/// Draws in the editor's scene view only, so nothing here.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end){
		}
	}

	public struct RaycastHit {
		public Transform transform;
		public float distance;
	}

	public static class Physics {
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo){
			return Raycast (origin, direction, out hitInfo, float.PositiveInfinity);
		}

		/// <summary>
		/// The nearest enabled box collider of an active object that the ray enters within the
		/// distance; a box around the origin is not hit.
		/// </summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance){
			hitInfo = new RaycastHit ();
			hitInfo.distance = maxDistance;
			Vector3 d = direction.normalized;
			foreach (GameObject gameObject in Engine.objects.Where (o => o.activeInHierarchy)) {
				BoxCollider box = gameObject.GetComponent<BoxCollider> ();
				float enter = box != null && box.enabled ? box.Enter (origin, d) : -1f;
				if (enter >= 0f && enter <= hitInfo.distance) {
					hitInfo.transform = gameObject.transform;
					hitInfo.distance = enter;
				}
			}
			return hitInfo.transform != null;
		}
	}

	public class BoxCollider : Behaviour {
		public Vector3 size = new Vector3 (1f, 1f, 1f);

		/// <summary>
		/// Distance along the ray to where it enters the box centred on the object, or -1.
		/// </summary>
		internal float Enter(Vector3 origin, Vector3 d){
			float[] o = { origin.x, origin.y, origin.z }, dir = { d.x, d.y, d.z };
			float[] c = { transform.position.x, transform.position.y, transform.position.z }, half = { size.x / 2, size.y / 2, size.z / 2 };
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			for (int i = 0; i < 3; i++) {
				if (dir [i] == 0f) {
					if (Math.Abs (o [i] - c [i]) > half [i]) {
						return -1f;
					}
					continue;
				}
				float t1 = (c [i] - half [i] - o [i]) / dir [i], t2 = (c [i] + half [i] - o [i]) / dir [i];
				near = Math.Max (near, Math.Min (t1, t2));
				far = Math.Min (far, Math.Max (t1, t2));
			}
			return near <= far && near >= 0f ? near : -1f;
		}
	}

	public class Animator : Behaviour {
		public float speed = 1f;
		public readonly List<string> triggers = new List<string> ();
		public readonly SortedDictionary<string, bool> bools = new SortedDictionary<string, bool> ();

		public void SetTrigger(string name){
			triggers.Add (name);
		}

		public void SetBool(string name, bool value){
			bools [name] = value;
		}
	}

	public class AnimationClip : Object {
		public float length;
	}

	public class AnimationState {
		public AnimationClip clip;
		public float speed = 1f;
	}

	public class Animation : Behaviour {
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState> ();
		public string playing;

		public AnimationState this [string name] { get { return states [name]; } }

		public void AddClip(AnimationClip clip, string newName){
			states [newName] = new AnimationState { clip = clip };
		}

		public AnimationClip GetClip(string name){
			return states [name].clip;
		}

		public void Play(string name){
			playing = name;
		}

		public void Stop(){
			playing = null;
		}
	}

	public class AudioClip : Object {
		public float length;
	}

	public class Texture : Object {
	}

	public class Sprite : Object {
	}

	public class Material : Object {
		public Texture mainTexture;
	}

	public class MeshRenderer : Component {
		public Material material = new Material ();
	}

	public class SpriteRenderer : Component {
		public Sprite sprite;
	}

	public static class RenderSettings {
		public static Color ambientLight;
	}
}

// HouseScareElements names this namespace and uses nothing in it; a namespace exists in an assembly
// only through a type, so it holds this one, which nothing else uses.
namespace UnityEngine.UI {
	static class Namespace {
	}
}
