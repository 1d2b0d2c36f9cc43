// Stand-in for UnityEngine.GameObject: components, activation with the lifecycle calls it
// triggers, tags, layers and the static finders.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true;
        internal bool keptOnLoad;
        internal bool isAsset;
        Transform transformField;

        /// <summary>
        /// Any string is taken as a tag here, and FindGameObjectWithTag gives null for an unknown
        /// one, unlike Unity, which throws when a tag isn't defined in the project.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false, true)
        {
        }

        internal GameObject(string name, bool rect, bool register)
        {
            this.name = name;
            transformField = rect ? new RectTransform() : new Transform();
            transformField.Attach(this);
            Engine.objects.Add(this);
        }

        public Transform transform
        {
            get { return transformField; }
        }

        public bool activeSelf
        {
            get { return activeSelfField; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (isAsset || destroyed)
                    return false;
                for (Transform t = transformField; t != null; t = t.parent)
                    if (!t.gameObject.activeSelfField)
                        return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfField == value)
                return;
            bool was = activeInHierarchy;
            activeSelfField = value;
            if (!was && activeInHierarchy)
                Engine.Activate(this);
            else if (was && !activeInHierarchy)
                Engine.Deactivate(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform) || type.GetCustomAttributes(typeof(RequireComponent), true).Any(a => ((RequireComponent)a).m_Type0 == typeof(RectTransform)))
                ToRectTransform();
            if (type == typeof(RectTransform))
                return transformField;
            Component c = (Component)Cloner.NewInstance(type);
            Cloner.FillSerialized(c, 0);
            c.Attach(this);
            if (activeInHierarchy)
                Engine.Activate(this);
            return c;
        }

        // A UI component turns the object's Transform into a RectTransform, keeping its place.
        void ToRectTransform()
        {
            Transform old = transformField;
            if (old is RectTransform)
                return;
            RectTransform rect = new RectTransform();
            rect.Attach(this);
            components.Remove(rect);
            components[components.IndexOf(old)] = rect;
            transformField = rect;
            rect.localPosition = old.localPosition;
            rect.localRotation = old.localRotation;
            rect.localScale = old.localScale;
            rect.parentField = old.parentField;
            if (old.parentField != null)
                old.parentField.children[old.parentField.children.IndexOf(old)] = rect;
            foreach (Transform child in old.children)
            {
                child.parentField = rect;
                rect.children.Add(child);
            }
            old.destroyed = true;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c))
                    return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            return components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            Collect(transformField, includeInactive, found);
            return found.ToArray();
        }

        static void Collect<T>(Transform t, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !t.gameObject.activeInHierarchy && !t.gameObject.isAsset)
                return;
            if (!includeInactive && t.gameObject.isAsset && !t.gameObject.activeSelf)
                return;
            foreach (Component c in t.gameObject.components)
                if (!c.destroyed && c is T)
                    found.Add((T)(object)c);
            foreach (Transform child in t.children)
                Collect(child, includeInactive, found);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transformField; t != null; t = t.parent)
            {
                if (!t.gameObject.activeInHierarchy && !t.gameObject.isAsset)
                    continue;
                T c = t.gameObject.GetComponent<T>();
                if (c != null && !(c is Object o && o == null))
                    return c;
            }
            return default(T);
        }

        public void SendMessage(string methodName, object value)
        {
            // A message no script answers is skipped silently here, where Unity's default options
            // log an error that the message has no receiver.
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour)
                    Engine.Call(c, methodName, value);
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string[] parts = name.Trim('/').Split('/');
                foreach (GameObject root in Roots())
                    if (root.name == parts[0] && root.activeInHierarchy)
                    {
                        Transform t = parts.Length == 1 ? root.transform : root.transform.Find(string.Join("/", parts.Skip(1)));
                        if (t != null && t.gameObject.activeInHierarchy)
                            return t.gameObject;
                    }
                return null;
            }
            return Engine.objects.FirstOrDefault(g => !g.destroyed && g.activeInHierarchy && g.name == name);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.objects.FirstOrDefault(g => !g.destroyed && g.activeInHierarchy && g.tag == tag);
        }

        internal static IEnumerable<GameObject> Roots()
        {
            return Engine.objects.Where(g => !g.destroyed && !g.isAsset && g.transform.parent == null).ToArray();
        }

        internal override void DestroyNow()
        {
            if (destroyed)
                return;
            foreach (Transform child in transformField.children.ToArray())
                child.gameObject.DestroyNow();
            if (activeInHierarchy)
                Engine.Deactivate(this);
            foreach (Component c in components.ToArray())
                c.DestroyNow();
            destroyed = true;
            transformField.SetParent(null, false);
            Engine.objects.Remove(this);
        }
    }
}
