// Stand-in for UnityEngine.Vector3Int (Unity engine): integer 3D vector with plain public fields.
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Vector3Int : IEquatable<Vector3Int>
    {
        /// <summary>
        /// Unlike Unity, where x, y and z are properties over private fields.
        /// </summary>
        public int x;
        public int y;
        public int z;

        public Vector3Int(int x, int y, int z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3Int zero { get { return new Vector3Int(0, 0, 0); } }

        public static bool operator ==(Vector3Int a, Vector3Int b) { return a.x == b.x && a.y == b.y && a.z == b.z; }
        public static bool operator !=(Vector3Int a, Vector3Int b) { return !(a == b); }

        public bool Equals(Vector3Int other) { return this == other; }
        public override bool Equals(object other) { return other is Vector3Int v && this == v; }
        public override int GetHashCode() { return HashCode.Combine(x, y, z); }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0}, {1}, {2})", x, y, z);
        }
    }
}
