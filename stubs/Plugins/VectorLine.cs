// Stand-in for Vectrosity (line drawing plug-in): each VectorLine keeps its points, end cap, width, layer and active
// state, and the live lines can be listed; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace Vectrosity
{
    public enum LineType
    {
        Continuous,
        Discrete
    }

    public enum EndCap
    {
        Front,
        Back,
        Both,
        Mirror,
        None
    }

    public class VectorLine
    {
        static readonly List<VectorLine> liveLines = new List<VectorLine>();
        static readonly Dictionary<string, EndCap> endCaps = new Dictionary<string, EndCap>();
        static Camera camera3D;

        public string name;
        public List<Vector3> points3;
        public Texture texture;
        public float lineWidth;
        public LineType lineType;
        public bool active = true;
        public int layer;
        public bool drawn;
        public bool drawnAuto;
        string cap = "";

        public VectorLine(string name, List<Vector3> points, float width, LineType lineType) : this(name, points, null, width, lineType)
        {
        }

        public VectorLine(string name, List<Vector3> points, Texture texture, float width, LineType lineType)
        {
            this.name = name;
            points3 = points;
            this.texture = texture;
            lineWidth = width;
            this.lineType = lineType;
            liveLines.Add(this);
        }

        // The live lines, as drawn now.
        public static IReadOnlyList<VectorLine> Lines
        {
            get { return liveLines; }
        }

        public string endCap
        {
            get { return cap; }
            set
            {
                if (!string.IsNullOrEmpty(value) && !endCaps.ContainsKey(value))
                {
                    Debug.LogError("VectorLine: end cap \"" + value + "\" not found");
                    return;
                }
                cap = value;
            }
        }

        public void Draw3D()
        {
            drawn = camera3D != null;
        }

        public void Draw3DAuto()
        {
            drawnAuto = true;
            Draw3D();
        }

        public static void SetCamera3D(Camera camera)
        {
            camera3D = camera;
        }

        public static void SetEndCap(string name, EndCap capType, float offset, params Texture2D[] textures)
        {
            endCaps[name] = capType;
        }

        public static void SetEndCap(string name, EndCap capType, float offsetFront, float offsetBack, float scaleFront, float scaleBack, params Texture2D[] textures)
        {
            endCaps[name] = capType;
        }

        public static void Destroy(ref VectorLine line)
        {
            if (line != null)
            {
                liveLines.Remove(line);
                line = null;
            }
        }

        internal static void Clear()
        {
            liveLines.Clear();
            endCaps.Clear();
            camera3D = null;
        }
    }
}
