// Stand-in for the engine's script base and coroutines (UnityEngine.MonoBehaviour, Coroutine, WaitForSeconds, CustomYieldInstruction, AsyncOperation): coroutines and Invoke run by the frame loop.
using System.Collections;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity, this stub has no StopCoroutine or StopAllCoroutines.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => EngineCore.StartCoroutine(this, routine);

        public void Invoke(string methodName, float time) => EngineCore.AddInvoke(this, methodName, time, -1f);

        public void InvokeRepeating(string methodName, float time, float repeatRate) => EngineCore.AddInvoke(this, methodName, time, repeatRate);

        public void CancelInvoke() => EngineCore.CancelInvoke(this, null);

        public void CancelInvoke(string methodName) => EngineCore.CancelInvoke(this, methodName);

        public static void print(object message) => Debug.Log(message);
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int epoch, frame, kind; // kind: 0 next frame, 1 until a time, 2 a child coroutine, 3 poll
        internal bool done;
        internal double until;
        internal object poll;
        internal Coroutine waiter;

        internal Coroutine()
        {
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current => null;

        public bool MoveNext() => keepWaiting;

        public void Reset()
        {
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }

        public float progress { get; internal set; }
    }
}
