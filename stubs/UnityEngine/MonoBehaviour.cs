// Stand-in for the Unity engine (plain, no renderer): MonoBehaviour, the base of scripts, with coroutines and Invoke.

using System.Collections;

namespace UnityEngine
{
    /// <summary>
    /// Base of scripts. The engine calls Awake, OnEnable, Start, Update, LateUpdate, OnDisable and OnDestroy by name.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool m_awoken;
        internal bool m_enableState;
        internal bool m_started;

        internal override void EnabledChanged()
        {
            Engine.RefreshEnableState(this);
        }

        /// <summary>
        /// Runs the routine at once up to its first yield, then resumes it from the player loop.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator _routine)
        {
            return CoroutineRunner.Start(this, _routine);
        }

        public Coroutine StartCoroutine(string _methodName)
        {
            return StartCoroutine(_methodName, null);
        }

        /// <summary>
        /// Starts the coroutine method of this name (with no parameter, or one that gets _value).
        /// </summary>
        public Coroutine StartCoroutine(string _methodName, object _value)
        {
            IEnumerator routine = Messages.CallCoroutineMethod(this, _methodName, _value);
            if (routine == null)
            {
                Debug.LogError("Coroutine '" + _methodName + "' couldn't be started!");
                return null;
            }
            return CoroutineRunner.Start(this, routine);
        }

        public void StopCoroutine(Coroutine _routine)
        {
            CoroutineRunner.Stop(_routine);
        }

        public void StopAllCoroutines()
        {
            CoroutineRunner.StopAll(this);
        }

        /// <summary>
        /// Calls the method of this name after _time seconds of game time.
        /// </summary>
        public void Invoke(string _methodName, float _time)
        {
            InvokeRunner.Add(this, _methodName, _time, 0f, false);
        }

        /// <summary>
        /// Calls the method of this name after _time seconds, then every _repeatRate seconds of game time.
        /// </summary>
        public void InvokeRepeating(string _methodName, float _time, float _repeatRate)
        {
            if (_repeatRate <= 0.00001f)
            {
                Debug.LogError("Invoke repeat rate has to be larger than 0.00001F");
                return;
            }
            InvokeRunner.Add(this, _methodName, _time, _repeatRate, true);
        }

        public void CancelInvoke(string _methodName)
        {
            InvokeRunner.Cancel(this, _methodName);
        }

        public static void print(object _message)
        {
            Debug.Log(_message);
        }
    }
}
