// Stand-in for UnityEngine.Object: names, destruction (deferred to the end of the frame as the
// engine does), Instantiate (a field-by-field clone of a hierarchy), Find and DontDestroyOnLoad.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId = 1;
        // Loaded with a scene or asset: a positive id; made while the game runs: a negative one.
        readonly int instanceId = Engine.loading > 0 ? nextId++ : -nextId++;
        internal bool destroyed;
        string objectName;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public int GetInstanceID()
        {
            return instanceId;
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        public override int GetHashCode()
        {
            return instanceId;
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other) || (other == null && destroyed);
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (obj == null)
                return;
            if (t > 0f)
                Engine.DestroyLater(obj, t);
            else
                Engine.pendingDestroy.Add(obj);
        }

        internal virtual void DestroyNow()
        {
            destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
                go.transform.root.gameObject.keptOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (go.destroyed || go.isAsset || !go.activeInHierarchy)
                    continue;
                if (type.IsAssignableFrom(typeof(GameObject)))
                    found.Add(go);
                foreach (Component c in go.components)
                    if (!c.destroyed && type.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabled))
                        found.Add(c);
            }
            return found.ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Clone(original, null, false, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Clone(original, parent, false, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Clone(original, null, true, Tuple.Create(position, rotation));
        }

        static Object Clone(Object original, Transform parent, bool worldSpace, Tuple<Vector3, Quaternion> pose)
        {
            if (original == null)
                throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is ScriptableObject so)
            {
                ScriptableObject copy = (ScriptableObject)Cloner.NewInstance(so.GetType());
                new Cloner(null).CopyFields(so, copy);
                copy.name = so.name + "(Clone)";
                return copy;
            }
            if (!(original is GameObject) && !(original is Component))
            {
                Object copy = (Object)Cloner.NewInstance(original.GetType());
                new Cloner(null).CopyFields(original, copy);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Cloner cloner = new Cloner(source);
            GameObject clone = cloner.CloneHierarchy();
            clone.name = source.name + "(Clone)";
            Transform t = clone.transform;
            if (pose != null)
            {
                t.SetParent(parent, false);
                t.position = pose.Item1;
                t.rotation = pose.Item2;
            }
            else
            {
                t.SetParent(parent, worldSpace);
            }
            Engine.Activate(clone);
            if (original is Component comp)
                return cloner.Map(comp);
            return clone;
        }
    }

    // Copies a hierarchy the way the engine's serializer does: serialized fields of the game's
    // components, every field of the engine's own, references inside the hierarchy remapped.
    internal class Cloner
    {
        readonly GameObject sourceRoot;
        readonly Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
        static readonly Assembly engineAssembly = typeof(Object).Assembly;

        public Cloner(GameObject sourceRoot)
        {
            this.sourceRoot = sourceRoot;
        }

        public static object NewInstance(Type type)
        {
            return type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true)
                : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
        }

        /// <summary>
        /// The serializer leaves no serialized field of the game's null: arrays empty, strings
        /// empty, [Serializable] classes made, as an added component has them.
        /// </summary>
        public static void FillSerialized(object target, int depth)
        {
            // The cut here comes once the caller's depth count passes 6, while Unity's serializer
            // allows nesting up to 10 levels before it stops.
            if (depth > 6)
                return;
            for (Type t = target.GetType(); t != null && t.Assembly != engineAssembly; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Serialized(f) || f.GetValue(target) != null)
                        continue;
                    Type ft = f.FieldType;
                    if (ft == typeof(string))
                        f.SetValue(target, "");
                    else if (ft.IsArray)
                        f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                        f.SetValue(target, Activator.CreateInstance(ft));
                    else if (!typeof(Object).IsAssignableFrom(ft) && !ft.IsAbstract && !ft.IsInterface && ft.GetCustomAttribute<SerializableAttribute>() != null)
                    {
                        object value = NewInstance(ft);
                        f.SetValue(target, value);
                        FillSerialized(value, depth + 1);
                    }
                }
        }

        public GameObject CloneHierarchy()
        {
            List<Tuple<Component, Component>> pairs = new List<Tuple<Component, Component>>();
            GameObject clone = CreateObjects(sourceRoot, null, pairs);
            foreach (Tuple<Component, Component> p in pairs)
                CopyFields(p.Item1, p.Item2);
            return clone;
        }

        GameObject CreateObjects(GameObject source, Transform parent, List<Tuple<Component, Component>> pairs)
        {
            GameObject go = new GameObject(source.name, source.transform is RectTransform, false);
            map[source] = go;
            go.tag = source.tag;
            go.layer = source.layer;
            go.activeSelfField = source.activeSelf;
            map[source.transform] = go.transform;
            pairs.Add(Tuple.Create<Component, Component>(source.transform, go.transform));
            if (parent != null)
                go.transform.SetParent(parent, false);
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed)
                    continue;
                Component copy = (Component)NewInstance(c.GetType());
                copy.Attach(go);
                map[c] = copy;
                pairs.Add(Tuple.Create(c, copy));
            }
            foreach (Transform child in source.transform.children.ToArray())
                CreateObjects(child.gameObject, go.transform, pairs);
            return go;
        }

        public T Map<T>(T value) where T : class
        {
            object mapped;
            return value != null && map.TryGetValue(value, out mapped) ? (T)mapped : value;
        }

        static bool Serialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsNotSerialized || f.IsInitOnly)
                return false;
            if (f.DeclaringType.Assembly == engineAssembly)
                return f.GetCustomAttribute<Engine.NotCopiedAttribute>() == null;
            return f.IsPublic || f.GetCustomAttribute<SerializeField>() != null;
        }

        public void CopyFields(object from, object to)
        {
            for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(f))
                        f.SetValue(to, CopyValue(f.GetValue(from)));
        }

        object CopyValue(object value)
        {
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum)
                return value;
            object mapped;
            if (map.TryGetValue(value, out mapped))
                return mapped;
            if (value is Object)
                return value;
            Type type = value.GetType();
            if (type.IsArray)
            {
                Array src = (Array)value;
                Array dst = Array.CreateInstance(type.GetElementType(), src.Length);
                for (int i = 0; i < src.Length; i++)
                    dst.SetValue(CopyValue(src.GetValue(i)), i);
                return dst;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList src = (IList)value;
                IList dst = (IList)Activator.CreateInstance(type);
                foreach (object item in src)
                    dst.Add(CopyValue(item));
                return dst;
            }
            if (!type.IsValueType && type.GetCustomAttribute<SerializableAttribute>() != null)
            {
                object copy = NewInstance(type);
                // Recording the copy keeps a class instance that two fields share shared in the
                // clone, unlike Unity's serializer, which gives each field its own copy of a plain
                // [Serializable] class.
                map[value] = copy;
                CopyFields(value, copy);
                return copy;
            }
            // Other values come back as they are: a struct keeps any list or array inside it
            // shared with the original, and a dictionary or a class without [Serializable] is
            // shared too, while Unity's serializer gives the clone's struct its own copies and
            // leaves unserialized fields as the clone's constructor set them.
            return value;
        }
    }
}
