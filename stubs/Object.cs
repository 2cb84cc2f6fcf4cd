// Stand-in for the Unity engine, not Unity itself: objects, components, transforms and the
// MonoBehaviour timers, with only the members that the game's scripts call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        /// <summary>
        /// First component of type T on an object of the loaded scene; inactive objects only when
        /// asked.
        /// </summary>
        public static T FindObjectOfType<T>(bool includeInactive = false) where T : Object
        {
            return Engine.objects.Where(o => includeInactive || o.activeInHierarchy)
                .SelectMany(o => o.components).OfType<T>().FirstOrDefault();
        }

        public static void Destroy(GameObject gameObject)
        {
            gameObject.destroyed = true;
            gameObject.components.ForEach(c => c.destroyed = true);
            Engine.objects.Remove(gameObject);
        }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform;
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;

        /// <summary>
        /// A new object belongs to the scene being built or played.
        /// </summary>
        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => activeSelf = value;

        /// <summary>
        /// A RectTransform takes the place of the plain Transform, as on a UI object.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            if (component is Transform newTransform)
            {
                components.Remove(transform);
                transform = newTransform;
            }
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0);

        /// <summary>
        /// Calls the named method after time seconds of game time, then every repeatRate seconds
        /// unless repeatRate is 0.
        /// </summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.timers.Add(new Engine.Timer { target = this, method = methodName, due = Time.time + time, rate = repeatRate });
        }

        public void CancelInvoke(string methodName) => Engine.timers.RemoveAll(t => t.target == this && t.method == methodName);
    }

    /// <summary>
    /// Position and heading; the rotation about y is the only one that moves anything.
    /// </summary>
    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 eulerAngles;
        readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }
        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent)
        {
            parent = newParent;
            newParent.children.Add(this);
        }

        public void Translate(float x, float y, float z)
        {
            double yaw = eulerAngles.y * Math.PI / 180;
            position = new Vector3(position.x + (float)(x * Math.Cos(yaw) + z * Math.Sin(yaw)), position.y + y,
                position.z + (float)(z * Math.Cos(yaw) - x * Math.Sin(yaw)));
        }

        public void Rotate(float x, float y, float z)
        {
            eulerAngles = new Vector3(eulerAngles.x + x, (eulerAngles.y + y + 360) % 360, eulerAngles.z + z);
        }

        public void LookAt(Vector3 target)
        {
            double yaw = Math.Atan2(target.x - position.x, target.z - position.z) * 180 / Math.PI;
            eulerAngles = new Vector3(0, (float)(yaw + 360) % 360, 0);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }
}
