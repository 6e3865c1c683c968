// Stand-in for Vectrosity (line drawing plug-in): each VectorLine keeps its points, end cap, layer and active state,
// and the live lines can be listed; nothing is drawn.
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
        Back,
        Mirror
    }

    public class VectorLine
    {
        static readonly List<VectorLine> liveLines = new List<VectorLine>();
        static readonly Dictionary<string, EndCap> endCaps = new Dictionary<string, EndCap>();

        public string name;
        public List<Vector3> points3;
        public bool active = true;
        public int layer;
        string cap = "";

        public VectorLine(string name, List<Vector3> points, float width, LineType lineType) : this(name, points, null, width, lineType)
        {
        }

        /// <summary>
        /// The width, texture and line type are dropped here, whereas Vectrosity's VectorLine keeps
        /// them to build the line.
        /// </summary>
        public VectorLine(string name, List<Vector3> points, Texture texture, float width, LineType lineType)
        {
            this.name = name;
            points3 = points;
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
        }

        public void Draw3DAuto()
        {
        }

        public static void SetCamera3D(Camera camera)
        {
        }

        public static void SetEndCap(string name, EndCap capType, float offset, params Texture2D[] textures)
        {
            endCaps[name] = capType;
        }

        public static void SetEndCap(string name, EndCap capType, float offsetFront, float offsetBack, float scaleFront, float scaleBack, params Texture2D[] textures)
        {
            endCaps[name] = capType;
        }

        /// <summary>
        /// This only unlists the line, while Vectrosity also destroys the line's GameObject.
        /// </summary>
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
        }
    }
}
