// Stand-in for the engine's web access (WWW, UnityEngine.Networking): nothing is sent; no network.
using System;
using System.Collections;

namespace UnityEngine
{
    /// <summary>A yield instruction that holds a coroutine while keepWaiting is true.</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public void Reset()
        {
        }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        public const string NoNetwork = "Cannot connect to destination host: the stand-in engine has no network";

        public WWW(string url)
        {
            this.url = url;
        }

        public string url { get; }

        public bool isDone
        {
            get { return true; }
        }

        public float progress
        {
            get { return 1f; }
        }

        public string error
        {
            get { return NoNetwork; }
        }

        public string text
        {
            get { return ""; }
        }

        public byte[] bytes
        {
            get { return new byte[0]; }
        }

        public override bool keepWaiting
        {
            get { return false; }
        }

        public void Dispose()
        {
        }
    }
}

namespace UnityEngine.Networking
{
    /// <summary>Placeholder: the scripts only name this namespace; no request is sent.</summary>
    public class UnityWebRequest
    {
    }
}
