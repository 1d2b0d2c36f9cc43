// Stand-in for the post-processing package: profile, effect settings, volume and layer; nothing drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Rendering.PostProcessing
{
    [Serializable]
    public class ParameterOverride<T>
    {
        public bool overrideState;
        public T value;

        public ParameterOverride()
        {
        }

        public ParameterOverride(T value)
        {
            this.value = value;
        }

        public void Override(T x)
        {
            overrideState = true;
            value = x;
        }

        public static implicit operator T(ParameterOverride<T> prop)
        {
            return prop.value;
        }
    }

    [Serializable]
    public sealed class BoolParameter : ParameterOverride<bool>
    {
    }

    [Serializable]
    public sealed class FloatParameter : ParameterOverride<float>
    {
    }

    [Serializable]
    public class PostProcessEffectSettings : ScriptableObject
    {
        /// <summary>Whether the effect takes part at all.</summary>
        public bool active = true;

        public BoolParameter enabled = new BoolParameter { value = true };
    }

    [Serializable]
    public sealed class Bloom : PostProcessEffectSettings
    {
    }

    [Serializable]
    public sealed class AmbientOcclusion : PostProcessEffectSettings
    {
    }

    [Serializable]
    public sealed class MotionBlur : PostProcessEffectSettings
    {
    }

    [Serializable]
    public sealed class ColorGrading : PostProcessEffectSettings
    {
    }

    public sealed class PostProcessProfile : ScriptableObject
    {
        public List<PostProcessEffectSettings> settings = new List<PostProcessEffectSettings>();

        /// <summary>Adds an effect of type T (how a host builds the profile a scene refers to).</summary>
        public T AddSettings<T>() where T : PostProcessEffectSettings
        {
            T effect = CreateInstance<T>();
            effect.name = typeof(T).Name;
            settings.Add(effect);
            return effect;
        }

        public bool HasSettings<T>() where T : PostProcessEffectSettings
        {
            return settings.Any(s => s is T);
        }

        public T GetSetting<T>() where T : PostProcessEffectSettings
        {
            return settings.OfType<T>().FirstOrDefault();
        }

        /// <summary>Finds the profile's effect of type T; outSetting is null when it has none.</summary>
        public bool TryGetSettings<T>(out T outSetting) where T : PostProcessEffectSettings
        {
            outSetting = GetSetting<T>();
            return outSetting != null;
        }

        public void RemoveSettings<T>() where T : PostProcessEffectSettings
        {
            settings.RemoveAll(s => s is T);
        }
    }

    public sealed class PostProcessVolume : MonoBehaviour
    {
        public PostProcessProfile sharedProfile;
        public bool isGlobal;
        public float weight = 1f;
        public float priority;

        [Engine.NotCopied] PostProcessProfile ownProfile;

        /// <summary>The volume's own copy of the shared profile, made on first use.</summary>
        public PostProcessProfile profile
        {
            get
            {
                if (ownProfile == null && sharedProfile != null)
                    ownProfile = Instantiate(sharedProfile);
                return ownProfile;
            }
            set { ownProfile = value; }
        }
    }

    public sealed class PostProcessLayer : MonoBehaviour
    {
    }
}
