// Stand-in for the post-processing package: a profile of effect settings and the camera layer; nothing drawn.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Rendering.PostProcessing
{
    public class PostProcessEffectSettings : ScriptableObject
    {
        /// <summary>Whether the effect takes part.</summary>
        public bool active = true;
    }

    public sealed class Bloom : PostProcessEffectSettings
    {
    }

    public sealed class AmbientOcclusion : PostProcessEffectSettings
    {
    }

    public sealed class MotionBlur : PostProcessEffectSettings
    {
    }

    public sealed class ColorGrading : PostProcessEffectSettings
    {
    }

    public sealed class PostProcessProfile : ScriptableObject
    {
        public List<PostProcessEffectSettings> settings = new List<PostProcessEffectSettings>();

        /// <summary>Adds an effect of type T: how the host builds the profile a scene refers to.</summary>
        public T AddSettings<T>() where T : PostProcessEffectSettings
        {
            T effect = CreateInstance<T>();
            effect.name = typeof(T).Name;
            settings.Add(effect);
            return effect;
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
    }

    public sealed class PostProcessLayer : MonoBehaviour
    {
    }
}
