// Stand-in for the game engine's object model (UnityEngine: Object, Component, MonoBehaviour,
// GameObject, Transform). The engine is a host that is not rebuilt: this holds only what the game's
// scripts call and what the host's part needs to drive them; Engine.cs runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool mDestroyed;
        string mName;

        public virtual string name { get { return mName; } set { mName = value; } }

        // A destroyed object tests false and equals null, as in the engine.
        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.mDestroyed; }
        public static bool operator ==(Object a, Object b) { return (!a || !b) ? (!a && !b) : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }

        internal Object Clone() { return (Object)MemberwiseClone(); }

        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static void Destroy(Object o) { Engine.Destroy(o); }
        public static Object Instantiate(Object original) { return Engine.Instantiate(original); }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object copy = Instantiate(original);
            Transform t = copy is GameObject ? ((GameObject)copy).transform : ((Component)copy).transform;
            t.position = position;
            // Sets the local rotation, while Unity's Instantiate sets the world rotation; the two
            // differ only when the copy has a parent.
            t.localRotation = rotation;
            return copy;
        }

        public static void DontDestroyOnLoad(Object o)
        {
            (o is GameObject ? (GameObject)o : ((Component)o).gameObject).mKept = true;
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in Engine.LiveObjects())
                if (go.GetComponent(type)) return go.GetComponent(type);
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject mGameObject;

        public GameObject gameObject { get { return mGameObject; } }
        public Transform transform { get { return mGameObject.transform; } }
        public override string name { get { return mGameObject.name; } set { mGameObject.name = value; } }

        public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }

        public T GetComponent<T>() where T : Component { return mGameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return mGameObject.GetComponent(type); }

        /// <summary>
        /// includeInactive is ignored and every object in the hierarchy is searched, unlike Unity,
        /// which skips inactive objects when it is false.
        /// </summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
        {
            List<T> found = new List<T>();
            Collect(transform, found);
            return found.ToArray();
        }

        static void Collect<T>(Transform t, List<T> found) where T : Component
        {
            foreach (Component c in t.gameObject.mComponents)
                if (c is T) found.Add((T)c);
            foreach (Transform child in t.mChildren) Collect(child, found);
        }

        public void SendMessage(string methodName) { Engine.SendMessage(mGameObject, methodName, true); }

        public void SendMessageUpwards(string methodName)
        {
            bool received = false;
            for (Transform t = transform; t; t = t.parent)
                received |= Engine.SendMessage(t.gameObject, methodName, false);
            // Logged with Debug.Log, where Unity reports a missing receiver as an error.
            if (!received) Debug.Log("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool mStarted;

        public static void print(object message) { Debug.Log(message); }
        public void StartCoroutine(IEnumerator routine) { Engine.StartCoroutine(this, routine); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.InvokeRepeating(this, methodName, time, repeatRate); }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> mComponents = new List<Component>();
        internal bool mLive;
        internal bool mKept;

        // Made while the host builds a level, the object is live; otherwise it is a prefab.
        public GameObject(string name)
        {
            this.name = name;
            Engine.Register(this);
            AddComponent<Transform>();
        }

        public Transform transform { get { return (Transform)mComponents[0]; } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }

        public Component AddComponent(string className) { return AddComponent(typeof(GameObject).Assembly.GetType("UnityEngine." + className)); }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.mGameObject = this;
            mComponents.Add(c);
            Engine.Awake(c);
            return c;
        }

        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in mComponents)
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public void SendMessage(string methodName) { Engine.SendMessage(this, methodName, true); }

        /// <summary>
        /// Matches the whole name only, unlike Unity, where a name containing slashes is read as a
        /// path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) { return Engine.LiveObjects().Find(go => go.name == name); }
    }

    public sealed class Transform : Component, IEnumerable
    {
        internal Transform mParent;
        internal List<Transform> mChildren = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        // Setting the parent keeps the local values.
        public Transform parent
        {
            get { return mParent; }
            // Unity's parent setter instead keeps the world position and adjusts the local values.
            set
            {
                if (mParent) mParent.mChildren.Remove(this);
                mParent = value;
                if (value) value.mChildren.Add(this);
            }
        }

        public Vector3 position
        {
            get { return mParent ? mParent.TransformPoint(localPosition) : localPosition; }
            set { localPosition = mParent ? mParent.InverseTransformPoint(value) : value; }
        }

        public Quaternion rotation { get { return mParent ? mParent.rotation * localRotation : localRotation; } }
        public Vector3 forward { get { return rotation * new Vector3(0, 0, 1); } }

        public Transform GetChild(int index) { return mChildren[index]; }
        public IEnumerator GetEnumerator() { return new List<Transform>(mChildren).GetEnumerator(); }

        public void Rotate(Vector3 eulerAngles) { localRotation = localRotation * Quaternion.Euler(eulerAngles); }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = localPosition + localRotation * new Vector3(localScale.x * point.x, localScale.y * point.y, localScale.z * point.z);
            return mParent ? mParent.TransformPoint(p) : p;
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = Quaternion.Inverse(localRotation) * ((mParent ? mParent.InverseTransformPoint(point) : point) - localPosition);
            return new Vector3(p.x / localScale.x, p.y / localScale.y, p.z / localScale.z);
        }
    }
}
