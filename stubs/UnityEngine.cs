// Stand-in for the Unity engine's objects (Unity can't be had here and is not rebuilt): GameObject,
// Transform, Component, MonoBehaviour and ScriptableObject with only the members that src/ and the
// Player call, as shared/UNITY.md says.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        public virtual string name { get => objectName; set => objectName = value; }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            // Only a GameObject or a Component can be cloned here. For any other Object, such as a
            // ScriptableObject, which Unity's Instantiate copies, source stays null and the clone
            // fails.
            var source = original is Component c ? c.gameObject : original as GameObject;
            var map = new Dictionary<Object, Object>();
            var clone = source.CloneTree(map);
            foreach (var pair in map.ToList())
                if (pair.Value is Component component) Remap(component, map);
            clone.transform.SetParent(parent);
            if (!clone.IsAsset) clone.Wake();
            return (T)map[original];
        }

        static void Remap(Component component, Dictionary<Object, Object> map)
        {
            for (var t = component.GetType(); t != typeof(Object); t = t.BaseType)
                foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var value = field.GetValue(component);
                    if (value is Object o && map.TryGetValue(o, out var mapped)) field.SetValue(component, mapped);
                    else if (value is Object[] array && field.FieldType.GetElementType() is Type element)
                    {
                        var copy = Array.CreateInstance(element, array.Length);
                        for (int i = 0; i < array.Length; i++)
                            copy.SetValue(array[i] != null && map.TryGetValue(array[i], out var m) ? m : array[i], i);
                        field.SetValue(component, copy);
                    }
                }
        }

        public static void Destroy(Object obj)
        {
            if (obj is GameObject go) Engine.Destroy(go);
            else if (obj is Component c) Engine.AtEndOfFrame(() => c.gameObject.components.Remove(c));
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target is Component c ? c.gameObject : (GameObject)target;
            // Unity keeps only a root object, or a component on one, and warns for any other
            // object. This stub marks the root of whatever object it gets, so a child keeps its
            // whole hierarchy.
            go.transform.root.gameObject.persistent = true;
        }

        public static T FindObjectOfType<T>() where T : Object => FindAnyObjectByType<T>();

        public static T FindAnyObjectByType<T>() where T : Object
        {
            foreach (var go in Engine.objects)
                if (!go.destroyed && !go.IsAsset && go.activeInHierarchy)
                    foreach (var c in go.components)
                        if (c is T found) return found;
            return null;
        }
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Unity runs Awake on a new ScriptableObject, but this stub only calls the constructor.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed, persistent, asset;
        bool active = true;
        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool IsAsset => transform.root.gameObject.asset;

        /// <summary>Makes this object an asset (a prefab): out of the scene, never found, woken or updated.</summary>
        public void MarkAsPrefab() => asset = true;

        public void SetActive(bool value)
        {
            active = value;
            if (value && !Engine.building && !IsAsset && activeInHierarchy) Wake();
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            if (c is MonoBehaviour mb && !Engine.building && !IsAsset && activeInHierarchy) mb.Wake();
            return c;
        }

        /// <summary>
        /// A tag that is not defined gives an empty array here, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.objects.Where(o => o.tag == tag && !o.destroyed && !o.IsAsset && o.activeInHierarchy).ToArray();

        internal void Wake()
        {
            if (!activeInHierarchy) return;
            foreach (var mb in components.OfType<MonoBehaviour>().ToList()) mb.Wake();
            foreach (Transform child in transform) child.gameObject.Wake();
        }

        internal GameObject CloneTree(Dictionary<Object, Object> map)
        {
            // Every clone keeps its original's name, where Unity adds "(Clone)" to the name of the
            // instantiated root.
            var clone = new GameObject(name) { tag = tag, active = active };
            map[this] = clone;
            map[transform] = clone.transform;
            clone.transform.localScale = transform.localScale;
            foreach (var c in components.Where(c => !(c is Transform)))
            {
                var copy = c.CloneFor(clone);
                clone.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in transform) child.gameObject.CloneTree(map).transform.SetParent(clone.transform);
            return clone;
        }

        internal void DestroyNow()
        {
            if (destroyed) return;
            foreach (Transform child in transform) child.gameObject.DestroyNow();
            destroyed = true;
            transform.SetParent(null);
            Engine.objects.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal virtual Component CloneFor(GameObject owner)
        {
            // This is a shallow copy, so arrays and other non-Object fields stay shared with the
            // original. Unity's Instantiate gives the clone its own copies of serialized fields.
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        internal void Wake()
        {
            if (awoken) return;
            awoken = true;
            Engine.Call(this, "Awake");
            Engine.Woke(this);
        }

        internal override Component CloneFor(GameObject owner)
        {
            var copy = (MonoBehaviour)base.CloneFor(owner);
            copy.awoken = copy.started = false;
            return copy;
        }

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.Start(this, routine);

        public static void print(object message) => Debug.Log(message);
    }

    public sealed class Transform : Component, IEnumerable
    {
        readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation = Quaternion.identity;

        public Transform root => parent == null ? this : parent.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        public void SetAsLastSibling()
        {
            if (parent == null) return;
            parent.children.Remove(this);
            parent.children.Add(this);
        }

        public void Rotate(Vector3 axis, float angle) => rotation = rotation * Quaternion.AngleAxis(angle, axis);
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string menuName { get; set; }
        public string fileName { get; set; }
    }
}
