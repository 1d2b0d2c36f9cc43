// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour: the component side of the
// lifecycle, coroutines and Invoke.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        [Engine.NotCopied] GameObject owner;
        [Engine.NotCopied] internal bool awoken;
        [Engine.NotCopied] internal bool started;
        [Engine.NotCopied] internal bool enabledCalled;

        internal void Attach(GameObject go)
        {
            owner = go;
            go.components.Add(this);
        }

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner.transform; }
        }

        public override string name
        {
            get { return owner != null ? owner.name : base.name; }
            set { if (owner != null) owner.name = value; else base.name = value; }
        }

        public string tag
        {
            get { return owner.tag; }
            set { owner.tag = value; }
        }

        /// <summary>
        /// A tag that is not defined just compares unequal in this stub, while Unity reports an
        /// error for it.
        /// </summary>
        public bool CompareTag(string t)
        {
            return owner.tag == t;
        }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return owner.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return owner.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }

        internal virtual bool Runs
        {
            get { return false; }
        }

        internal override void DestroyNow()
        {
            if (destroyed)
                return;
            if (enabledCalled)
            {
                enabledCalled = false;
                Engine.Call(this, "OnDisable");
            }
            if (awoken)
                Engine.Call(this, "OnDestroy");
            destroyed = true;
            Engine.StopAll(this);
            owner.components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        bool enabledField = true;

        public bool enabled
        {
            get { return enabledField; }
            set
            {
                if (enabledField == value)
                    return;
                enabledField = value;
                if (gameObject != null && gameObject.activeInHierarchy)
                    Engine.Activate(gameObject);
                if (!value && enabledCalled)
                {
                    enabledCalled = false;
                    Engine.Call(this, "OnDisable");
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return enabledField && gameObject != null && gameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal override bool Runs
        {
            get { return true; }
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            IEnumerator routine = (IEnumerator)(value == null ? Engine.Call(this, methodName) : Engine.Call(this, methodName, value));
            return Engine.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Engine.StopCoroutine(this, c => c.Runs(routine));
        }

        public void StopCoroutine(Coroutine routine)
        {
            Engine.StopCoroutine(this, c => c == routine);
        }

        public void StopCoroutine(string methodName)
        {
            Engine.StopCoroutine(this, c => c.methodName == methodName);
        }

        public void StopAllCoroutines()
        {
            Engine.StopCoroutine(this, c => true);
        }

        public void Invoke(string methodName, float time)
        {
            Engine.AddInvoke(this, methodName, time);
        }

        public void CancelInvoke(string methodName)
        {
            Engine.invokes.RemoveAll(i => i.target == this && i.method == methodName);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }
}
