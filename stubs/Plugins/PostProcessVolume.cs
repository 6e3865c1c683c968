// Stand-in for Unity's Post Processing stack (PostProcessing package): a volume's profile holds the effects'
// settings; nothing is rendered.
using System.Collections.Generic;

namespace UnityEngine.Rendering.PostProcessing
{
    public class PostProcessVolume : Behaviour
    {
        /// <summary>
        /// A plain field holding an empty profile; in the package, profile is a property that
        /// copies sharedProfile on first read.
        /// </summary>
        public PostProcessProfile profile = new PostProcessProfile();
    }

    public class PostProcessProfile : Object
    {
        public List<PostProcessEffectSettings> settings = new List<PostProcessEffectSettings>();

        public bool TryGetSettings<T>(out T outSetting) where T : PostProcessEffectSettings
        {
            outSetting = (T)settings.Find(s => s is T);
            return outSetting != null;
        }
    }

    public class PostProcessEffectSettings
    {
        public bool active = true;
    }

    public class FloatParameter
    {
        public float value;
    }

    public class Vignette : PostProcessEffectSettings
    {
    }

    public class AmbientOcclusion : PostProcessEffectSettings
    {
    }

    public class ColorGrading : PostProcessEffectSettings
    {
        public FloatParameter contrast = new FloatParameter();
    }

    public class Bloom : PostProcessEffectSettings
    {
        public FloatParameter intensity = new FloatParameter();
    }
}
