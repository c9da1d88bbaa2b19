// A stand-in for the Unity engine: objects, components and the transform tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public enum Space { World, Self }

    /// <summary>Compares equal to null, and tests false, once destroyed.</summary>
    public class Object
    {
        internal bool itsDestroyed;

        public virtual string name { get; set; }

        public static implicit operator bool(Object theObject) => !IsNull(theObject);

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>
        /// This stub uses plain reference equality, so a destroyed object's Equals(null) gives
        /// false; in Unity it gives true, the same as the == operator.
        /// </summary>
        public override bool Equals(object other) => ReferenceEquals(this, other);

        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

        private static bool IsNull(Object theObject) => (object)theObject == null || theObject.itsDestroyed;

        internal Object CloneMembers() => (Object)MemberwiseClone();

        /// <summary>Copies the object with its children and components, at the root, and wakes the copy.</summary>
        public static GameObject Instantiate(GameObject original)
        {
            return Engine.Copy(original, null, original.transform.localPosition, original.transform.localRotation);
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
        {
            return Engine.Copy(original, parent, position, rotation);
        }

        /// <summary>Destroys the object or component at the end of the frame.</summary>
        public static void Destroy(Object theObject) => Engine.Destroy(theObject);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> itsComponents = new List<Component>();
        internal bool itsActive = true;
        internal bool itsPrefab;

        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            itsComponents.Add(transform);
            Engine.Register(this);
        }

        public Transform transform { get; }

        public bool activeSelf => itsActive;

        /// <summary>False for a prefab and everything under it.</summary>
        public bool activeInHierarchy =>
            itsActive && !itsDestroyed && (transform.parent == null ? !itsPrefab : transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (itsActive == value) return;
            itsActive = value;
            if (value) Engine.Wake(this);
        }

        public T GetComponent<T>() => itsComponents.OfType<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> theList = new List<T>();
            Collect(theList, includeInactive);
            return theList.ToArray();
        }

        private void Collect<T>(List<T> theList, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            theList.AddRange(itsComponents.OfType<T>());
            foreach (Transform theChild in transform.itsChildren) theChild.gameObject.Collect(theList, includeInactive);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T theComponent = new T();
            theComponent.gameObject = this;
            itsComponents.Add(theComponent);
            Engine.Wake(this);
            return theComponent;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This stub keeps a plain flag, and setting it sends nothing; in Unity, switching a
        /// MonoBehaviour off or on sends OnDisable or OnEnable.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    /// <summary>The frame loop calls Awake, Start, Update, OnTriggerEnter2D and OnDestroy by name.</summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool itsAwoken, itsStarted;

        public static void print(object message) => Debug.Log(message);

        /// <summary>Runs the coroutine at once up to its first yield.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);

        public Coroutine StartCoroutine(string methodName)
        {
            IEnumerator theRoutine = (IEnumerator)Engine.FindMethod(GetType(), methodName).Invoke(this, null);
            return Engine.StartCoroutine(this, theRoutine, methodName);
        }

        public void StopCoroutine(string methodName) => Engine.StopCoroutines(this, methodName);

        public void StopAllCoroutines() => Engine.StopCoroutines(this, null);
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour itsOwner;
        internal string itsName;
        internal readonly Stack<IEnumerator> itsStack = new Stack<IEnumerator>();
        internal float itsResumeTime;
        internal int itsLastFrame = -1;
        internal bool itsStopped;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float itsSeconds;

        public WaitForSeconds(float seconds) { itsSeconds = seconds; }
    }

    /// <summary>Runs as a nested coroutine that ends when the predicate turns false.</summary>
    public sealed class WaitWhile : IEnumerator
    {
        private readonly Func<bool> itsPredicate;

        public WaitWhile(Func<bool> predicate) { itsPredicate = predicate; }

        public object Current => null;

        public bool MoveNext() => itsPredicate();

        public void Reset() { }
    }

    /// <summary>Positions and rotations through the parents; there is no scale.</summary>
    public sealed class Transform : Component
    {
        internal readonly List<Transform> itsChildren = new List<Transform>();
        private Transform itsParent;

        public Vector3 localPosition { get; set; }

        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Transform parent => itsParent;

        public Transform root => itsParent == null ? this : itsParent.root;

        public void SetParent(Transform theParent, bool worldPositionStays = true)
        {
            Vector3 thePosition = position;
            Quaternion theRotation = rotation;
            itsParent?.itsChildren.Remove(this);
            itsParent = theParent;
            theParent?.itsChildren.Add(this);
            if (worldPositionStays)
            {
                position = thePosition;
                rotation = theRotation;
            }
        }

        public Vector3 position
        {
            get => itsParent == null ? localPosition : itsParent.rotation * localPosition + itsParent.position;
            set => localPosition = itsParent == null ? value : Quaternion.Inverse(itsParent.rotation) * (value - itsParent.position);
        }

        public Quaternion rotation
        {
            get => itsParent == null ? localRotation : itsParent.rotation * localRotation;
            set => localRotation = itsParent == null ? value : Quaternion.Inverse(itsParent.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        public Vector3 localEulerAngles
        {
            get => localRotation.eulerAngles;
            set => localRotation = Quaternion.Euler(value);
        }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += relativeTo == Space.Self ? rotation * translation : translation;
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
        }

        public Vector3 TransformVector(Vector3 vector) => rotation * vector;

        public Vector3 InverseTransformPoint(Vector3 point) => Quaternion.Inverse(rotation) * (point - position);

        /// <summary>A direct child by name, inactive ones too, or a path such as "Fill Area/Fill".</summary>
        public Transform Find(string path)
        {
            Transform theFound = this;
            foreach (string theName in path.Split('/'))
            {
                theFound = theFound.itsChildren.FirstOrDefault(c => c.gameObject.name == theName);
                if (theFound == null) return null;
            }
            return theFound;
        }
    }
}
