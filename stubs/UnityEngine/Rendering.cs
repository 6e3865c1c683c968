// Stand-in for Unity's rendering components (Unity engine): Material, Renderer, Mesh, MeshFilter, LineRenderer,
// Light, ReflectionProbe, Sprite and Font hold their settings; nothing is drawn, so a quality level changes nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, Vector2> textureScales = new Dictionary<string, Vector2>();

        public Texture mainTexture;

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Color GetColor(string name)
        {
            return colors.TryGetValue(name, out Color value) ? value : Color.white;
        }

        public void SetColor(string name, Color value)
        {
            colors[name] = value;
        }

        public Vector2 GetTextureScale(string name)
        {
            return textureScales.TryGetValue(name, out Vector2 value) ? value : Vector2.one;
        }

        public void SetTextureScale(string name, Vector2 value)
        {
            textureScales[name] = value;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
    }

    public class LineRenderer : Renderer
    {
    }

    public class Mesh : Object
    {
        /// <summary>
        /// Here uv is a plain field, so changing an element of the array it gives changes the mesh
        /// at once; Unity's uv property hands out a copy, which must be assigned back.
        /// </summary>
        public Vector2[] uv = new Vector2[0];
    }

    public class MeshFilter : Component
    {
        public Mesh mesh = new Mesh();
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1;
    }

    public class ReflectionProbe : Behaviour
    {
        int renders;

        public int RenderProbe()
        {
            return ++renders;
        }

        public bool IsFinishedRendering(int renderId)
        {
            return renderId <= renders;
        }
    }

    public class Sprite : Object
    {
    }

    public class Font : Object
    {
    }

    public static class QualitySettings
    {
        public static void SetQualityLevel(int index)
        {
        }
    }

    public struct Keyframe
    {
        public float time;
        public float value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }

    [System.Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        // Linear between the keys, clamped at both ends.
        public float Evaluate(float time)
        {
            if (keys == null || keys.Length == 0)
            {
                return 0;
            }
            if (time <= keys[0].time)
            {
                return keys[0].value;
            }
            // Unity evaluates each segment as a cubic Hermite curve from the keys' tangents, so
            // values between keys can differ from these straight lines.
            for (int i = 1; i < keys.Length; i++)
            {
                if (time <= keys[i].time)
                {
                    float t = Mathf.InverseLerp(keys[i - 1].time, keys[i].time, time);
                    return Mathf.Lerp(keys[i - 1].value, keys[i].value, t);
                }
            }
            return keys[keys.Length - 1].value;
        }
    }
}
