// Stand-in for UnityEngine.ScriptableObject: a data asset the game's own types derive from.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        /// <summary>Makes the asset and, as the engine does, calls its Awake and OnEnable.</summary>
        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)Cloner.NewInstance(type);
            so.name = "";
            Engine.Call(so, "Awake");
            Engine.Call(so, "OnEnable");
            return so;
        }
    }
}
