// Stand-in for Unity's coroutines and yield instructions (Unity engine): Coroutine, YieldInstruction,
// WaitForSeconds, WaitForEndOfFrame and AsyncOperation, stepped by PlayerLoop.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingFor;
        internal float resumeTime;
        internal int yieldFrame;
        internal bool yieldedAtEndOfFrame;
        internal bool finished;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner;
            this.methodName = methodName;
            stack.Push(routine);
        }

        // Whether the coroutine goes on at this point of the frame: after Update, or at the frame's end.
        internal bool IsReady(bool endOfFrame)
        {
            bool laterFrame = Time.frameCount > yieldFrame;
            switch (waitingFor)
            {
                case WaitForEndOfFrame _:
                    return endOfFrame && (laterFrame || !yieldedAtEndOfFrame);
                case WaitForSeconds _:
                    return !endOfFrame && laterFrame && Time.time >= resumeTime;
                case Coroutine other:
                    return !endOfFrame && other.finished;
                case AsyncOperation operation:
                    return !endOfFrame && operation.isDone;
                default:
                    return !endOfFrame && laterFrame;
            }
        }

        // Runs until the next yield; returns false once the coroutine has ended.
        internal bool Step(bool endOfFrame)
        {
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                if (!top.MoveNext())
                {
                    stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                waitingFor = current;
                yieldFrame = Time.frameCount;
                yieldedAtEndOfFrame = endOfFrame;
                if (current is WaitForSeconds wait)
                {
                    resumeTime = Time.time + wait.seconds;
                }
                return true;
            }
            finished = true;
            return false;
        }
    }
}
