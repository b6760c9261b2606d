// A plain stand-in for the Unity engine: the frame loop, trigger contacts, ray casts, mouse input and time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	//What the host calls: the scene's objects and one frame in Unity's order
	public static class Engine {
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<IEnumerator> coroutines = new List<IEnumerator>();
		internal static readonly List<IEnumerator> startedCoroutines = new List<IEnumerator>();
		static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

		//Empties the scene, for a host that builds a new one
		public static void Clear(){
			objects.Clear();
			coroutines.Clear();
			startedCoroutines.Clear();
			contacts.Clear();
			UnityEngine.SceneManagement.SceneManager.requestedScene = null;
		}

		public static void Frame(){
			Triggers();

			List<MonoBehaviour> scripts = Active<MonoBehaviour>();
			foreach(MonoBehaviour script in scripts){
				if(!script.started){
					script.started = true;
					Send(script, "Start");
				}
			}
			foreach(MonoBehaviour script in scripts){
				Send(script, "Update");
			}

			foreach(IEnumerator routine in coroutines.ToArray()){
				if(coroutines.Contains(routine) && !routine.MoveNext()){
					coroutines.Remove(routine);
				}
			}
			coroutines.AddRange(startedCoroutines);
			startedCoroutines.Clear();

			foreach(Animator animator in Active<Animator>()){
				animator.normalizedTime += Time.deltaTime / Animator.clipLength;
			}
		}

		//Components of this type on active objects, enabled ones only
		internal static List<T> Active<T>() where T : Component {
			List<T> found = new List<T>();
			foreach(GameObject gameObject in objects.ToArray()){
				if(gameObject.activeInHierarchy){
					foreach(Component component in gameObject.components){
						if(component is T && (!(component is Behaviour) || ((Behaviour)component).enabled)){
							found.Add((T)component);
						}
					}
				}
			}
			return found;
		}

		//Unity calls a script's message methods by name, private ones too
		static void Send(MonoBehaviour script, string message, params object[] args){
			MethodInfo method = script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if(method != null && method.GetParameters().Length == args.Length){
				method.Invoke(script, args);
			}
		}

		//Overlapping boxes, at least one a trigger and not of one object and its children, enter and leave contact
		static void Triggers(){
			List<BoxCollider> boxes = Active<BoxCollider>();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for(int i = 0; i < boxes.Count; i++){
				for(int j = i + 1; j < boxes.Count; j++){
					if((boxes[i].isTrigger || boxes[j].isTrigger) && Root(boxes[i]) != Root(boxes[j]) && Overlap(boxes[i], boxes[j])){
						now.Add((boxes[i], boxes[j]));
					}
				}
			}
			foreach((Collider a, Collider b) in now){
				if(!contacts.Contains((a, b))){
					Contact(a, b, "OnTriggerEnter");
				}
			}
			foreach((Collider a, Collider b) in contacts){
				if(!now.Contains((a, b))){
					Contact(a, b, "OnTriggerExit");
				}
			}
			contacts = now;
		}

		//Each side's scripts hear of the other's collider
		static void Contact(Collider a, Collider b, string message){
			Contact(a.gameObject, b, message);
			Contact(b.gameObject, a, message);
		}

		static void Contact(GameObject gameObject, Collider other, string message){
			foreach(Component component in gameObject.components.ToArray()){
				if(component is MonoBehaviour){
					Send((MonoBehaviour)component, message, other);
				}
			}
		}

		static Transform Root(Component component){
			Transform root = component.transform;
			while(root.parent != null){
				root = root.parent;
			}
			return root;
		}

		static bool Overlap(BoxCollider a, BoxCollider b){
			a.Bounds(out Vector3 aMin, out Vector3 aMax);
			b.Bounds(out Vector3 bMin, out Vector3 bMax);
			return aMin.x < bMax.x && bMin.x < aMax.x && aMin.y < bMax.y && bMin.y < aMax.y && aMin.z < bMax.z && bMin.z < aMax.z;
		}
	}

	public static class Physics {
		//Hits solid boxes on active objects within maxDistance, never one that holds the ray's start
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance){
			foreach(BoxCollider box in Engine.Active<BoxCollider>()){
				if(box.isTrigger){
					continue;
				}
				box.Bounds(out Vector3 min, out Vector3 max);
				float near = 0, far = maxDistance;
				bool inside = true;
				float[] o = { origin.x, origin.y, origin.z }, d = { direction.x, direction.y, direction.z };
				float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
				for(int axis = 0; axis < 3; axis++){
					inside &= o[axis] > lo[axis] && o[axis] < hi[axis];
					if(Math.Abs(d[axis]) < 1e-6f){
						if(o[axis] < lo[axis] || o[axis] > hi[axis]){
							far = -1;
						}
						continue;
					}
					float t1 = (lo[axis] - o[axis]) / d[axis], t2 = (hi[axis] - o[axis]) / d[axis];
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if(!inside && near <= far){
					return true;
				}
			}
			return false;
		}
	}

	//Mouse buttons held and axes, set by the host for the frames that follow
	public static class Input {
		public static readonly bool[] mouseButtons = new bool[3];
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		public static float GetAxis(string axisName){
			return axes.TryGetValue(axisName, out float value) ? value : 0;
		}

		public static bool GetMouseButton(int button){
			return mouseButtons[button];
		}
	}

	public static class Time {
		public static float deltaTime { get; set; } = 1f / 60;
	}
}
