// Stand-in for Unity's Time, coroutines and yield instructions.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps the clock that Time reports and runs each coroutine as a stack of nested enumerators.
    /// Ready lets a coroutine resume only on a later frame than its last yield, and only once the
    /// coroutine it awaits is done or its wait has elapsed. Step then advances it to its next
    /// yield.
    /// </summary>
    public static class Time
    {
        internal static double now, fixedNow, realNow;
        internal static float frameDelta, fixedStep = 0.02f, scale = 1f;
        internal static bool inFixed;

        public static float time { get { return (float)(inFixed ? fixedNow : now); } }
        public static float deltaTime { get { return inFixed ? fixedStep : frameDelta * scale; } }
        public static float unscaledDeltaTime { get { return frameDelta; } }
        public static float fixedDeltaTime { get { return fixedStep; } set { fixedStep = value; } }
        internal static int frameCount;

        public static float timeScale
        {
            get { return scale; }
            set { scale = value < 0 ? 0 : value; }
        }
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime : YieldInstruction
    {
        internal float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal bool done;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        int yieldFrame;
        double resumeAt = double.NegativeInfinity;
        bool realtime;
        Coroutine waitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal bool Ready()
        {
            if (done || Time.frameCount <= yieldFrame)
                return false;
            if (waitFor != null)
                return waitFor.done;
            return (realtime ? Time.realNow : Time.now) >= resumeAt - 1e-6;
        }

        internal void Step()
        {
            waitFor = null;
            resumeAt = double.NegativeInfinity;
            realtime = false;
            while (!done)
            {
                IEnumerator top = stack.Peek();
                if (!top.MoveNext())
                {
                    stack.Pop();
                    if (stack.Count == 0)
                        done = true;
                    continue;
                }
                if (done)
                    return;
                object yielded = top.Current;
                if (yielded is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                yieldFrame = Time.frameCount;
                if (yielded is WaitForSeconds ws)
                    resumeAt = Time.now + ws.seconds;
                else if (yielded is WaitForSecondsRealtime wr)
                {
                    realtime = true;
                    resumeAt = Time.realNow + wr.seconds;
                }
                else if (yielded is Coroutine c)
                    waitFor = c;
                return;
            }
        }
    }
}
