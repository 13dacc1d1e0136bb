// A stand-in for the Unity engine: objects, components, transforms, coroutine waits and attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Clones come out active even from an inactive prefab, unlike Unity, which keeps the
        /// original's active state. Children are not copied either, and MemberwiseClone leaves
        /// references to them pointing at the prefab's own children.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var prefab = original as GameObject;
            var clone = new GameObject(prefab.name + "(Clone)") { tag = prefab.tag };
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            foreach (var c in prefab.components.Where(c => !(c is Transform)))
                clone.components.Add(c.CloneTo(clone));
            return clone as T;
        }

        public static void Destroy(Object obj, float t = 0) => Engine.destroys.Add((obj as GameObject, Time.time + t));

        public static void DestroyObject(Object obj, float t) => Destroy(obj, t);
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf = true;
        internal bool destroyed;
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value) => activeSelf = value;

        public void SendMessage(string methodName, object value)
        {
            if (!Engine.Send(this, methodName, value))
                Console.Error.WriteLine($"SendMessage {methodName} has no receiver on {name}!");
        }

        public static GameObject FindGameObjectWithTag(string tag) =>
            Engine.objects.FirstOrDefault(g => g.activeSelf && g.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public void SendMessage(string methodName, object value) => gameObject.SendMessage(methodName, value);

        internal Component CloneTo(GameObject owner)
        {
            var c = (Component)MemberwiseClone();
            c.gameObject = owner;
            return c;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component
    {
        Transform parent;
        float angle;
        public Vector3 localPosition;

        /// <summary>
        /// The local position is kept, so the world position can jump; Unity's SetParent keeps the
        /// world position by default.
        /// </summary>
        public void SetParent(Transform p) => parent = p;

        internal bool IsUnder(Transform t) => this == t || (parent != null && parent.IsUnder(t));

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => Quaternion.AngleAxis(angle + (parent == null ? 0 : parent.rotation.angle), Vector3.forward);
            set => angle = value.angle - (parent == null ? 0 : parent.rotation.angle);
        }

        internal Vector3 InverseTransformPoint(Vector3 point) => Quaternion.Euler(-rotation.eulerAngles) * (point - position);

        public Vector3 up => rotation * new Vector3(0, 1, 0);

        public void Rotate(Vector3 eulers) => angle += eulers.z;

        public void Translate(float x, float y, float z) => position += rotation * new Vector3(x, y, z);
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// Fixed at 0.02 s, unlike Unity, where it is the real duration of the last frame.
        /// </summary>
        public static float deltaTime => 0.02f;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }
}
