// Stand-in for UnityEngine.Object (Unity engine): names, Unity's null for destroyed objects, Instantiate and Destroy.
using System;

namespace UnityEngine
{
    public class Object
    {
        string objectName = "";
        internal bool isDestroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.isDestroyed;
            bool bNull = ReferenceEquals(b, null) || b.isDestroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return o != null;
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && isDestroyed;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        /// <summary>
        /// Only the overload with a parent is in this stub; Unity also has Instantiate with no
        /// parent and with a position and rotation.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)SceneCopier.Copy(original, parent);
        }

        public static void Destroy(Object obj)
        {
            PlayerLoop.DestroyAtEndOfFrame(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            PlayerLoop.DestroyNow(obj);
        }
    }
}
