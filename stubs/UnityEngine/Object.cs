// Stand-in for Unity's engine (UnityEngine 4.x): objects, components and transforms, kept in one
// plain scene list that Engine runs frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Object {
		public virtual string name { get; set; }
		internal bool destroyed;
		internal virtual bool alive { get { return !destroyed; } }
		/// <summary>False for null and, as in the engine, once destroyed.</summary>
		public static implicit operator bool (Object o) { return o != null && o.alive; }
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			// Unity also clones a component passed here; this stub casts to GameObject, so any
			// other original throws an InvalidCastException.
			return Engine.Clone((GameObject)original, position, rotation);
		}
		public static void Destroy (Object obj) { Engine.Destroy(obj, 0); }
		public static void Destroy (Object obj, float t) { Engine.Destroy(obj, t); }
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		public string tag = "Untagged";
		bool active = true;
		public GameObject (string name) {
			this.name = name;
			components.Add(new Transform { gameObject = this });
			Engine.scene.Add(this);
		}
		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy {
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		public void SetActive (bool value) { active = value; }
		public T GetComponent<T> () where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent (Type type) {
			foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public Component AddComponent (Type type) {
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			return c;
		}
		public T AddComponent<T> () where T : Component { return (T)AddComponent(typeof(T)); }
		public void SendMessage (string methodName, object value, SendMessageOptions options) {
			// The options are ignored: Unity logs an error when RequireReceiver finds no receiver,
			// while here nothing reports a missing method.
			Engine.Send(this, methodName, value);
		}
		/// <summary>
		/// Unity also takes a slash-separated path here; this stub matches only the whole name of
		/// an active object.
		/// </summary>
		public static GameObject Find (string name) { return Engine.Active(g => g.name == name); }
		public static GameObject FindGameObjectWithTag (string tag) { return Engine.Active(g => g.tag == tag); }
		public static GameObject FindWithTag (string tag) { return FindGameObjectWithTag(tag); }
		public static GameObject[] FindGameObjectsWithTag (string tag) {
			return Engine.scene.FindAll(g => g.activeInHierarchy && g.tag == tag).ToArray();
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		internal override bool alive { get { return !destroyed && gameObject.alive; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public T GetComponent<T> () where T : Component { return gameObject.GetComponent<T>(); }
		public Component GetComponent (Type type) { return gameObject.GetComponent(type); }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		internal virtual Component Copy (GameObject owner) {
			Component c = (Component)MemberwiseClone();
			c.gameObject = owner;
			return c;
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;
		/// <summary>
		/// Unity returns a Coroutine that can be yielded on or stopped; this stub returns nothing.
		/// </summary>
		public void StartCoroutine (IEnumerator routine) { Engine.StartCoroutine(this, routine); }
		public void StartCoroutine (string methodName) {
			StartCoroutine((IEnumerator)Engine.Method(GetType(), methodName).Invoke(this, null));
		}
		internal override Component Copy (GameObject owner) {
			MonoBehaviour m = (MonoBehaviour)base.Copy(owner);
			m.started = false;
			return m;
		}
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public enum Space { World, Self }

	/// <summary>World pose comes from the parent chain (scale stays local).</summary>
	public class Transform : Component {
		Vector3 lp;
		Quaternion lr = Quaternion.identity;
		Transform par;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Quaternion localRotation { get { return lr; } set { lr = Quaternion.Norm(value); } }
		/// <summary>Setting it keeps the world pose.</summary>
		public Transform parent {
			get { return par; }
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				SetParent(value);
				position = p;
				rotation = r;
			}
		}
		internal void SetParent (Transform value) {
			if (par != null) par.children.Remove(this);
			par = value;
			if (value != null) value.children.Add(this);
		}
		public Vector3 position {
			get { return par == null ? lp : par.position + par.rotation * lp; }
			set { lp = par == null ? value : Quaternion.Inverse(par.rotation) * (value - par.position); }
		}
		public Quaternion rotation {
			get { return par == null ? lr : par.rotation * lr; }
			set { localRotation = par == null ? value : Quaternion.Inverse(par.rotation) * value; }
		}
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public void Rotate (Vector3 axis, float degrees) { localRotation = lr * Quaternion.AngleAxis(degrees, axis); }
		public void Rotate (float x, float y, float z) { localRotation = lr * Quaternion.Euler(x, y, z); }
		public void RotateAround (Vector3 point, Vector3 axis, float degrees) {
			Quaternion q = Quaternion.AngleAxis(degrees, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
		public void RotateAroundLocal (Vector3 axis, float radians) { Rotate(axis, radians * 180f / Mathf.PI); }
		public void LookAt (Vector3 point, Vector3 up) {
			if ((point - position).magnitude > 0) rotation = Quaternion.LookRotation(point - position, up);
		}
		public void LookAt (Vector3 point) { LookAt(point, Vector3.up); }
		public void LookAt (Transform target, Vector3 up) { LookAt(target.position, up); }
		public void Translate (float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }
		public void Translate (Vector3 v, Space space) { position = position + (space == Space.World ? v : rotation * v); }
	}
}
