// Stand-in for the Unity engine (plain, no renderer): Engine is NOT a Unity API; it is the host's player loop and the stand-in's bookkeeping.

using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Stand-in only (not in Unity): the player loop that the host drives, one Frame at a time.
    /// </summary>
    public static class Engine
    {
        private struct PendingDestroy
        {
            public Object target;
            public float time;
        }

        private static readonly List<Object> s_objects = new List<Object>();
        private static readonly List<GameObject> s_gameObjects = new List<GameObject>();
        private static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        private static readonly List<Camera> s_cameras = new List<Camera>();
        private static readonly List<PendingDestroy> s_pendingDestroys = new List<PendingDestroy>();
        private static bool s_inFrame;

        /// <summary>
        /// Raised once a frame after the coroutines, with the scaled delta time. The DOTween stand-in
        /// subscribes to it.
        /// </summary>
        internal static event Action<float> TweenUpdate;

        /// <summary>
        /// Raised at the start of Reset, before the objects are destroyed, so other parts of the stand-in can clear
        /// their static state.
        /// </summary>
        internal static event Action Resetting;

        /// <summary>
        /// Runs one frame of _deltaTime unscaled seconds: Time, Input, Start, Update, Invoke, coroutines, tweens,
        /// LateUpdate, end-of-frame coroutines, pending Destroy calls.
        /// </summary>
        public static void Frame(float _deltaTime)
        {
            if (s_inFrame)
            {
                Debug.LogError("Engine.Frame was called from inside a frame; ignored.");
                return;
            }
            s_inFrame = true;
            try
            {
                Time.BeginFrame(_deltaTime < 0f || float.IsNaN(_deltaTime) ? 0f : _deltaTime);
                Input.BeginFrame();
                RunStarts();
                RunMessage("Update");
                InvokeRunner.Run();
                CoroutineRunner.ResumeWaiting();
                RaiseTweenUpdate();
                RunMessage("LateUpdate");
                CoroutineRunner.ResumeEndOfFrame();
                // Destroy calls take effect here, after the end-of-frame coroutines have run, so
                // those coroutines still see the objects alive. Unity carries out pending
                // destruction before rendering, which is before WaitForEndOfFrame coroutines
                // resume.
                ProcessPendingDestroys();
                Input.EndFrame();
                Compact();
            }
            finally
            {
                s_inFrame = false;
            }
        }

        /// <summary>
        /// Runs frames of _step unscaled seconds (the last one shorter if needed) until _seconds have passed; at least
        /// one frame (of zero time when _seconds is zero or less).
        /// </summary>
        public static void Advance(float _seconds, float _step = 0.1f)
        {
            if (_step <= 0f || float.IsNaN(_step))
            {
                _step = 0.1f;
            }
            if (_seconds <= 0f || float.IsNaN(_seconds))
            {
                Frame(0f);
                return;
            }
            int frames = (int)Math.Ceiling(_seconds / _step - 1e-4);
            if (frames < 1)
            {
                frames = 1;
            }
            for (int i = 0; i < frames; i++)
            {
                float dt = i < frames - 1 ? _step : _seconds - _step * (frames - 1);
                Frame(dt);
            }
        }

        /// <summary>
        /// The application quits: OnApplicationQuit runs on every live behaviour, then every object is destroyed as
        /// by Reset.
        /// </summary>
        public static void Quit()
        {
            MonoBehaviour[] behaviours = s_behaviours.ToArray();
            for (int i = 0; i < behaviours.Length; i++)
            {
                if (!behaviours[i].m_destroyed)
                {
                    Messages.Send(behaviours[i], "OnApplicationQuit");
                }
            }
            Reset();
        }

        /// <summary>
        /// For tests: destroys every live object at once (OnDisable/OnDestroy run) and clears coroutines, invokes, time,
        /// input, registered resources and the PlayerPrefs held in memory (the file stays). The paths set on
        /// Application and Debug.Quiet are kept.
        /// </summary>
        public static void Reset()
        {
            Action resetting = Resetting;
            if (resetting != null)
            {
                try
                {
                    resetting();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            s_pendingDestroys.Clear();
            GameObject[] gameObjects = s_gameObjects.ToArray();
            for (int i = 0; i < gameObjects.Length; i++)
            {
                GameObject go = gameObjects[i];
                if (!go.m_destroyed && go.m_transform.m_parent == null)
                {
                    DestroyNow(go);
                }
            }
            for (int i = 0; i < gameObjects.Length; i++)
            {
                if (!gameObjects[i].m_destroyed)
                {
                    DestroyNow(gameObjects[i]);
                }
            }
            Object[] objects = s_objects.ToArray();
            for (int i = 0; i < objects.Length; i++)
            {
                if (!objects[i].m_destroyed)
                {
                    if (!(objects[i] is Transform))
                    {
                        DestroyNow(objects[i]);
                    }
                    objects[i].m_destroyed = true;
                }
            }
            s_objects.Clear();
            s_gameObjects.Clear();
            s_behaviours.Clear();
            s_cameras.Clear();
            s_pendingDestroys.Clear();
            CoroutineRunner.Clear();
            InvokeRunner.Clear();
            Time.ResetState();
            Input.ResetState();
            Resources.ResetState();
            PlayerPrefs.ResetState();
            Random.ResetState();
            Application.quitRequested = false;
            s_inFrame = false;
        }

        // ---- Registration ----

        internal static void RegisterObject(Object _object)
        {
            s_objects.Add(_object);
        }

        internal static void RegisterGameObject(GameObject _gameObject)
        {
            s_gameObjects.Add(_gameObject);
        }

        internal static void RegisterComponent(Component _component)
        {
            MonoBehaviour behaviour = _component as MonoBehaviour;
            if (behaviour != null)
            {
                s_behaviours.Add(behaviour);
            }
            Camera camera = _component as Camera;
            if (camera != null)
            {
                s_cameras.Add(camera);
            }
        }

        /// <summary>
        /// Live scene objects (not destroyed, not registered prefab assets), in creation order.
        /// </summary>
        internal static IEnumerable<GameObject> LiveGameObjects()
        {
            GameObject[] snapshot = s_gameObjects.ToArray();
            for (int i = 0; i < snapshot.Length; i++)
            {
                if (!snapshot[i].m_destroyed && !snapshot[i].m_isAsset)
                {
                    yield return snapshot[i];
                }
            }
        }

        internal static IEnumerable<Camera> LiveCameras()
        {
            Camera[] snapshot = s_cameras.ToArray();
            for (int i = 0; i < snapshot.Length; i++)
            {
                Camera camera = snapshot[i];
                if (!camera.m_destroyed && camera.m_gameObject != null && !camera.m_gameObject.m_isAsset)
                {
                    yield return camera;
                }
            }
        }

        /// <summary>
        /// Objects of a type as FindObjectsOfType sees them: GameObjects and components only when active in the
        /// hierarchy and not prefab assets; other objects (ScriptableObjects, textures, ...) while alive.
        /// </summary>
        internal static List<Object> FindObjects(Type _type)
        {
            List<Object> found = new List<Object>();
            if (_type == null)
            {
                return found;
            }
            Object[] snapshot = s_objects.ToArray();
            for (int i = 0; i < snapshot.Length; i++)
            {
                Object o = snapshot[i];
                if (o.m_destroyed || !_type.IsInstanceOfType(o))
                {
                    continue;
                }
                GameObject go = o as GameObject;
                Component component = o as Component;
                if (component != null)
                {
                    go = component.m_gameObject;
                    if (go == null)
                    {
                        continue;
                    }
                }
                if (go != null && (go.m_isAsset || !go.activeInHierarchy))
                {
                    continue;
                }
                found.Add(o);
            }
            return found;
        }

        /// <summary>
        /// Marks a GameObject tree as a prefab asset: no Start/Update, not found by the Find functions.
        /// </summary>
        internal static void MarkAsset(GameObject _root)
        {
            _root.m_isAsset = true;
            List<Transform> children = _root.m_transform.m_children;
            for (int i = 0; i < children.Count; i++)
            {
                MarkAsset(children[i].m_gameObject);
            }
        }

        // ---- Lifecycle ----

        internal static void AwakeAndEnable(MonoBehaviour _behaviour)
        {
            if (!_behaviour.m_awoken)
            {
                _behaviour.m_awoken = true;
                Messages.Send(_behaviour, "Awake");
            }
            RefreshEnableState(_behaviour);
        }

        /// <summary>
        /// Calls OnEnable or OnDisable when whether the behaviour should be running has changed.
        /// </summary>
        internal static void RefreshEnableState(MonoBehaviour _behaviour)
        {
            GameObject go = _behaviour.m_gameObject;
            bool running = !_behaviour.m_destroyed && _behaviour.m_awoken && _behaviour.m_enabled && go != null && go.activeInHierarchy;
            if (running == _behaviour.m_enableState)
            {
                return;
            }
            _behaviour.m_enableState = running;
            Messages.Send(_behaviour, running ? "OnEnable" : "OnDisable");
        }

        internal static void AwakeScriptableObject(ScriptableObject _asset)
        {
            _asset.m_awoken = true;
            Messages.Send(_asset, "Awake");
            if (!_asset.m_destroyed)
            {
                _asset.m_enableState = true;
                Messages.Send(_asset, "OnEnable");
            }
        }

        /// <summary>
        /// The object has just become active in the hierarchy: Awake and OnEnable, object by object, parents first.
        /// </summary>
        internal static void ActivateTree(GameObject _go)
        {
            Component[] components = _go.m_components.ToArray();
            for (int i = 0; i < components.Length; i++)
            {
                MonoBehaviour behaviour = components[i] as MonoBehaviour;
                if (behaviour != null && !behaviour.m_destroyed && _go.activeInHierarchy)
                {
                    AwakeAndEnable(behaviour);
                }
            }
            Transform[] children = _go.m_transform.m_children.ToArray();
            for (int i = 0; i < children.Length; i++)
            {
                GameObject child = children[i].m_gameObject;
                if (child.m_activeSelf && child.activeInHierarchy)
                {
                    ActivateTree(child);
                }
            }
        }

        /// <summary>
        /// The object has just become inactive in the hierarchy: OnDisable, and its coroutines stop.
        /// </summary>
        internal static void DeactivateTree(GameObject _go)
        {
            Component[] components = _go.m_components.ToArray();
            for (int i = 0; i < components.Length; i++)
            {
                MonoBehaviour behaviour = components[i] as MonoBehaviour;
                if (behaviour != null)
                {
                    RefreshEnableState(behaviour);
                    CoroutineRunner.StopAll(behaviour);
                }
            }
            Transform[] children = _go.m_transform.m_children.ToArray();
            for (int i = 0; i < children.Length; i++)
            {
                GameObject child = children[i].m_gameObject;
                if (child.m_activeSelf)
                {
                    DeactivateTree(child);
                }
            }
        }

        // ---- Destroy ----

        internal static void QueueDestroy(Object _target, float _delay)
        {
            if (!_target || _target.m_destroying)
            {
                return;
            }
            PendingDestroy pending = new PendingDestroy();
            pending.target = _target;
            pending.time = Time.time + Math.Max(0f, _delay);
            s_pendingDestroys.Add(pending);
        }

        private static void ProcessPendingDestroys()
        {
            float now = Time.time;
            for (int i = 0; i < s_pendingDestroys.Count; i++)
            {
                PendingDestroy pending = s_pendingDestroys[i];
                if (pending.time <= now)
                {
                    s_pendingDestroys.RemoveAt(i);
                    i--;
                    DestroyNow(pending.target);
                }
            }
        }

        internal static void DestroyNow(Object _target)
        {
            if (!_target || _target.m_destroying)
            {
                return;
            }
            GameObject go = _target as GameObject;
            if (go != null)
            {
                DestroyGameObject(go);
                return;
            }
            if (_target is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + _target.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
                return;
            }
            Component component = _target as Component;
            if (component != null)
            {
                DestroyComponent(component);
                return;
            }
            _target.m_destroying = true;
            ScriptableObject asset = _target as ScriptableObject;
            if (asset != null)
            {
                if (asset.m_enableState)
                {
                    asset.m_enableState = false;
                    Messages.Send(asset, "OnDisable");
                }
                if (asset.m_awoken)
                {
                    Messages.Send(asset, "OnDestroy");
                }
            }
            _target.m_destroyed = true;
        }

        private static void DestroyComponent(Component _component)
        {
            _component.m_destroying = true;
            MonoBehaviour behaviour = _component as MonoBehaviour;
            if (behaviour != null)
            {
                if (behaviour.m_enableState)
                {
                    behaviour.m_enableState = false;
                    Messages.Send(behaviour, "OnDisable");
                }
                CoroutineRunner.StopAll(behaviour);
                InvokeRunner.Cancel(behaviour, null);
                if (behaviour.m_awoken)
                {
                    Messages.Send(behaviour, "OnDestroy");
                }
            }
            if (_component.m_gameObject != null)
            {
                _component.m_gameObject.m_components.Remove(_component);
            }
            _component.m_destroyed = true;
        }

        /// <summary>
        /// OnDisable on the whole tree, then OnDestroy on the whole tree, then everything is marked destroyed and the
        /// root leaves its parent.
        /// </summary>
        private static void DestroyGameObject(GameObject _go)
        {
            List<GameObject> tree = new List<GameObject>();
            CollectTree(_go, tree);
            for (int i = 0; i < tree.Count; i++)
            {
                tree[i].m_destroying = true;
            }
            for (int i = 0; i < tree.Count; i++)
            {
                Component[] components = tree[i].m_components.ToArray();
                for (int j = 0; j < components.Length; j++)
                {
                    components[j].m_destroying = true;
                    MonoBehaviour behaviour = components[j] as MonoBehaviour;
                    if (behaviour != null)
                    {
                        RefreshEnableState(behaviour);
                        CoroutineRunner.StopAll(behaviour);
                        InvokeRunner.Cancel(behaviour, null);
                    }
                }
            }
            for (int i = 0; i < tree.Count; i++)
            {
                Component[] components = tree[i].m_components.ToArray();
                for (int j = 0; j < components.Length; j++)
                {
                    MonoBehaviour behaviour = components[j] as MonoBehaviour;
                    if (behaviour != null && behaviour.m_awoken)
                    {
                        CoroutineRunner.StopAll(behaviour);
                        Messages.Send(behaviour, "OnDestroy");
                    }
                }
            }
            for (int i = 0; i < tree.Count; i++)
            {
                List<Component> components = tree[i].m_components;
                for (int j = 0; j < components.Count; j++)
                {
                    components[j].m_destroyed = true;
                }
                tree[i].m_destroyed = true;
            }
            Transform parent = _go.m_transform.m_parent;
            if (!ReferenceEquals(parent, null))
            {
                parent.m_children.Remove(_go.m_transform);
                _go.m_transform.m_parent = null;
            }
        }

        private static void CollectTree(GameObject _go, List<GameObject> _tree)
        {
            _tree.Add(_go);
            List<Transform> children = _go.m_transform.m_children;
            for (int i = 0; i < children.Count; i++)
            {
                CollectTree(children[i].m_gameObject, _tree);
            }
        }

        // ---- Frame phases ----

        private static void RunStarts()
        {
            MonoBehaviour[] snapshot = s_behaviours.ToArray();
            for (int i = 0; i < snapshot.Length; i++)
            {
                MonoBehaviour behaviour = snapshot[i];
                if (!behaviour.m_started && behaviour.m_enableState && !behaviour.m_destroyed && !behaviour.m_gameObject.m_isAsset)
                {
                    behaviour.m_started = true;
                    Messages.Send(behaviour, "Start");
                }
            }
        }

        private static void RunMessage(string _message)
        {
            MonoBehaviour[] snapshot = s_behaviours.ToArray();
            for (int i = 0; i < snapshot.Length; i++)
            {
                MonoBehaviour behaviour = snapshot[i];
                if (behaviour.m_started && behaviour.m_enableState && !behaviour.m_destroyed && !behaviour.m_gameObject.m_isAsset)
                {
                    Messages.Send(behaviour, _message);
                }
            }
        }

        private static void RaiseTweenUpdate()
        {
            Action<float> handler = TweenUpdate;
            if (handler == null)
            {
                return;
            }
            try
            {
                handler(Time.deltaTime);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        private static void Compact()
        {
            s_objects.RemoveAll(IsDead);
            s_gameObjects.RemoveAll(IsDead);
            s_behaviours.RemoveAll(IsDead);
            s_cameras.RemoveAll(IsDead);
            CoroutineRunner.Compact();
            InvokeRunner.Compact();
        }

        private static bool IsDead(Object _o)
        {
            return _o.m_destroyed;
        }
    }
}
