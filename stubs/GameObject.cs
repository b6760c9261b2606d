// A plain stand-in for the Unity engine: game objects, their components and transforms.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

	public class GameObject {
		public string name;
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();
		bool activeSelf = true;

		//Makes a named object in the scene, with its transform
		public GameObject(string name){
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		//Activating an object starts its animators again from the beginning
		public void SetActive(bool value){
			if(value && !activeSelf){
				foreach(Animator animator in components.FindAll(c => c is Animator)){
					animator.normalizedTime = 0;
				}
			}
			activeSelf = value;
		}

		public T AddComponent<T>() where T : Component, new(){
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component {
			return (T)components.Find(c => c is T);
		}
	}

	public class Component {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }

		public bool CompareTag(string value){
			return gameObject.tag == value;
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		public static void print(object message){
			Console.WriteLine(message);
		}

		//Runs the routine to its first yield; it goes on once a frame after Update
		public void StartCoroutine(IEnumerator routine){
			if(routine.MoveNext()){
				Engine.startedCoroutines.Add(routine);
			}
		}

		//Stops that very routine; a fresh one stops nothing
		public void StopCoroutine(IEnumerator routine){
			Engine.coroutines.Remove(routine);
			Engine.startedCoroutines.Remove(routine);
		}
	}

	//Position, Euler angles and scale, each relative to the parent
	public class Transform : Component {
		public Transform parent;
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		Vector3 angles;

		public Vector3 localEulerAngles {
			get { return angles; }
			set { angles = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z)); }
		}

		//World position and angles; set only on objects without a parent
		public Vector3 position {
			get { return parent == null ? localPosition : parent.TransformPoint(localPosition); }
			set { localPosition = value; }
		}

		public Vector3 eulerAngles {
			get { return localEulerAngles; }
			set { localEulerAngles = value; }
		}

		public Quaternion rotation {
			get { return new Quaternion { eulerAngles = eulerAngles }; }
			set { eulerAngles = value.eulerAngles; }
		}

		public Vector3 TransformDirection(Vector3 direction){
			Vector3 turned = angles.Turn(direction);
			return parent == null ? turned : parent.TransformDirection(turned);
		}

		public Vector3 TransformPoint(Vector3 point){
			Vector3 local = localPosition + angles.Turn(new Vector3(point.x * localScale.x, point.y * localScale.y, point.z * localScale.z));
			return parent == null ? local : parent.TransformPoint(local);
		}

		public void Translate(Vector3 translation){
			Translate(translation, Space.Self);
		}

		public void Translate(float x, float y, float z, Space relativeTo){
			Translate(new Vector3(x, y, z), relativeTo);
		}

		public void Translate(Vector3 translation, Space relativeTo){
			position += relativeTo == Space.Self ? TransformDirection(translation) : translation;
		}

		//Adds the Euler degrees: exact for a turn about one axis, as the scripts make
		public void Rotate(Vector3 eulers, Space relativeTo){
			localEulerAngles = angles + eulers;
		}

		static float Wrap(float degrees){
			degrees %= 360;
			return degrees < 0 ? degrees + 360 : degrees;
		}
	}

	public class Collider : Component {
		public bool isTrigger;
	}

	//A box, axis-aligned in the world around its turned corners
	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal void Bounds(out Vector3 min, out Vector3 max){
			min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
			max = min * -1;
			for(int i = 0; i < 8; i++){
				Vector3 corner = transform.TransformPoint(center + new Vector3(((i & 1) - 0.5f) * size.x, ((i >> 1 & 1) - 0.5f) * size.y, ((i >> 2) - 0.5f) * size.z));
				min = new Vector3(Math.Min(min.x, corner.x), Math.Min(min.y, corner.y), Math.Min(min.z, corner.z));
				max = new Vector3(Math.Max(max.x, corner.x), Math.Max(max.y, corner.y), Math.Max(max.z, corner.z));
			}
		}
	}

	public struct AnimatorStateInfo {
		public float normalizedTime;
	}

	//Every state plays one clip of clipLength seconds
	public class Animator : Behaviour {
		public static float clipLength = 1;
		internal float normalizedTime;
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

		public void SetBool(string name, bool value){
			bools[name] = value;
		}

		public bool GetBool(string name){
			return bools.TryGetValue(name, out bool value) && value;
		}

		public void Play(string stateName, int layer, float normalizedTime){
			this.normalizedTime = normalizedTime;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex){
			return new AnimatorStateInfo { normalizedTime = normalizedTime };
		}

		public bool IsInTransition(int layerIndex){
			return false;
		}
	}
}
