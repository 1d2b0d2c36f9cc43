/*
 * Helpers that build scene content in code. Obj makes a named GameObject under an optional parent,
 * and every other builder goes through Add, which makes such an object and adds one component to
 * it. Button, Toggle and Slider hook their events through Wire only when a target is given, so a
 * null target leaves the control with no listener and the method name is ignored. Tween makes a
 * panel whose active state follows its open flag, and Material makes a Standard-shader material.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// What a scene file holds, made in code: objects, components and the events wired in the
    /// editor (persistent calls, which a clone keeps).
    /// </summary>
    public static class Kit
    {
        public static GameObject Obj(string name, Transform parent = null, bool active = true, string tag = null)
        {
            GameObject go = new GameObject(name);
            // Parenting with worldPositionStays false keeps the new object's local position,
            // rotation and scale at their defaults under the parent; with no parent the object
            // stays at the scene root.
            if (parent != null)
                go.transform.SetParent(parent, false);
            // A null tag leaves the default tag, and Unity throws for a tag missing from the
            // project's tag list.
            if (tag != null)
                go.tag = tag;
            go.SetActive(active);
            return go;
        }

        public static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component
        {
            return Obj(name, parent, active).AddComponent<T>();
        }

        public static Text Label(string name, Transform parent, string text = "")
        {
            Text t = Add<Text>(name, parent);
            t.text = text;
            return t;
        }

        public static Image Picture(string name, Transform parent, bool active = true)
        {
            return Add<Image>(name, parent, active);
        }

        /// <summary>
        /// With no argument the call gets null; Button forwards its argument, while Toggle and
        /// Slider never pass one.
        /// </summary>
        public static void Wire(UnityEventBase e, Object target, string method, object argument = null)
        {
            e.AddPersistentListener(target, method, argument);
        }

        public static Button Button(string name, Transform parent, Object target = null, string method = null, object argument = null)
        {
            Button b = Add<Button>(name, parent);
            if (target != null)
                Wire(b.onClick, target, method, argument);
            return b;
        }

        public static Toggle Toggle(string name, Transform parent, Object target = null, string method = null, ToggleGroup group = null, bool isOn = false)
        {
            Toggle t = Add<Toggle>(name, parent);
            // isOn is set before any listener is wired, so the starting state never invokes the
            // handler.
            t.isOn = isOn;
            t.group = group;
            if (target != null)
                Wire(t.onValueChanged, target, method);
            return t;
        }

        public static Slider Slider(string name, Transform parent, float min = 0f, float max = 1f, Object target = null, string method = null)
        {
            Slider s = Add<Slider>(name, parent);
            s.minValue = min;
            s.maxValue = max;
            if (target != null)
                Wire(s.onValueChanged, target, method);
            return s;
        }

        /// <summary>A panel shown and hidden by its EasyTween; closed unless told otherwise.</summary>
        public static EasyTween Tween(string name, Transform parent, bool open = false)
        {
            GameObject go = Obj(name, parent, open);
            EasyTween tween = go.AddComponent<EasyTween>();
            // Adding a RectTransform replaces the object's plain Transform, so the tween holds the
            // object's own transform; the object starts active only when open is true.
            tween.rectTransform = go.AddComponent<RectTransform>();
            tween.ChangeSetState(open);
            return tween;
        }

        public static Material Material(string name)
        {
            Material m = new Material(Shader.Find("Standard"));
            m.name = name;
            return m;
        }
    }
}
