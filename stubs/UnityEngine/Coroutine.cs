// Stand-in for the Unity engine: Coroutine and the yield instructions (WaitForSeconds,
// WaitForEndOfFrame, WaitForFixedUpdate, AsyncOperation). The Engine frame loop resumes them.
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction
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

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool done;

        public bool isDone
        {
            get { return done; }
        }

        /// <summary>
        /// Only 0 or 1 in this stub; Unity reports fractional progress while a load runs.
        /// </summary>
        public float progress
        {
            get { return done ? 1f : 0f; }
        }

        public bool allowSceneActivation = true;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { NextFrame, Seconds, EndOfFrame, FixedUpdate, Child, Until }

        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal readonly string methodName;
        internal Wait wait;
        internal int waitFrame;
        internal int waitTick;
        internal float waitTime;
        internal Coroutine child;
        internal System.Func<bool> until;
        internal bool finished;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner;
            this.routine = routine;
            this.methodName = methodName;
        }
    }
}
