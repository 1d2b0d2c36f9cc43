// Stand-in for the engine's web access (WWW, UnityEngine.Networking): nothing is sent; there is no network.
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

    /// <summary>A request that is done at once, with an error saying there is no network.</summary>
    public class WWW : CustomYieldInstruction
    {
        public WWW(string url)
        {
        }

        public override bool keepWaiting
        {
            get { return false; }
        }
    }
}

namespace UnityEngine.Networking
{
    /// <summary>Placeholder: the scripts only name this namespace in a using line.</summary>
    public class UnityWebRequest
    {
    }
}
