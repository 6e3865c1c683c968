// Stand-in for UnityEngine.Color (Unity engine): real RGBA float color math.
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Color : IEquatable<Color>
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
        public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }
        public static Color clear { get { return new Color(0f, 0f, 0f, 0f); } }

        public static bool operator ==(Color x, Color y)
        {
            float dr = x.r - y.r, dg = x.g - y.g, db = x.b - y.b, da = x.a - y.a;
            return dr * dr + dg * dg + db * db + da * da < 1e-10f;
        }

        public static bool operator !=(Color x, Color y) { return !(x == y); }

        public static Color HSVToRGB(float H, float S, float V)
        {
            if (S == 0f)
            {
                return new Color(V, V, V, 1f);
            }
            if (V == 0f)
            {
                return black;
            }
            float h6 = H * 6f;
            int sector = (int)Math.Floor(h6);
            float f = h6 - sector;
            float p = V * (1f - S);
            float q = V * (1f - S * f);
            float t = V * (1f - S * (1f - f));
            float cr = 0f, cg = 0f, cb = 0f;
            switch (sector)
            {
                case -1: cr = V; cg = p; cb = q; break;
                case 0: cr = V; cg = t; cb = p; break;
                case 1: cr = q; cg = V; cb = p; break;
                case 2: cr = p; cg = V; cb = t; break;
                case 3: cr = p; cg = q; cb = V; break;
                case 4: cr = t; cg = p; cb = V; break;
                case 5: cr = V; cg = p; cb = q; break;
                case 6: cr = V; cg = t; cb = p; break;
            }
            // This always clamps to 0..1, whereas Unity's three-argument HSVToRGB is HDR and keeps
            // channels above 1 when V exceeds 1.
            return new Color(Mathf.Clamp01(cr), Mathf.Clamp01(cg), Mathf.Clamp01(cb), 1f);
        }

        public bool Equals(Color other) { return r.Equals(other.r) && g.Equals(other.g) && b.Equals(other.b) && a.Equals(other.a); }
        public override bool Equals(object other) { return other is Color c && Equals(c); }
        public override int GetHashCode() { return HashCode.Combine(r, g, b, a); }

        public override string ToString()
        {
            CultureInfo c = CultureInfo.InvariantCulture;
            return "RGBA(" + r.ToString("F3", c) + ", " + g.ToString("F3", c) + ", " + b.ToString("F3", c) + ", " + a.ToString("F3", c) + ")";
        }
    }
}
