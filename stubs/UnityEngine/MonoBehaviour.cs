// Stand-in for UnityEngine.MonoBehaviour (Unity engine): a script with its messages and coroutines.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return PlayerLoop.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            var method = GetType().GetMethod(methodName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
            if (method == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            object[] arguments = method.GetParameters().Length == 0 ? null : new object[] { value };
            return PlayerLoop.StartCoroutine(this, (IEnumerator)method.Invoke(this, arguments), methodName);
        }

        /// <summary>
        /// Matches only coroutines started by name, as in Unity; Unity's StopCoroutine overloads
        /// for an IEnumerator or a Coroutine are not in this stub.
        /// </summary>
        public void StopCoroutine(string methodName)
        {
            PlayerLoop.StopCoroutines(this, c => c.methodName == methodName);
        }

        public void StopAllCoroutines()
        {
            PlayerLoop.StopCoroutines(this, c => true);
        }
    }
}
