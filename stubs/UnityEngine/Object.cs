// Stand-in for the Unity engine (plain, no renderer): the base of every engine object, with Unity's null semantics.

using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Base of engine objects. A destroyed object compares equal to null and converts to false.
    /// </summary>
    public class Object
    {
        private static int s_nextInstanceId;

        private readonly int m_instanceId;
        private string m_name = "";
        internal bool m_destroyed;
        internal bool m_destroying;

        public Object()
        {
            s_nextInstanceId++;
            m_instanceId = s_nextInstanceId;
            Engine.RegisterObject(this);
        }

        /// <summary>
        /// The object's name; a component's name is its GameObject's name.
        /// </summary>
        public string name
        {
            get { return GetObjectName(); }
            set { SetObjectName(value); }
        }

        internal virtual string GetObjectName()
        {
            return m_name;
        }

        internal virtual void SetObjectName(string _name)
        {
            m_name = _name ?? "";
        }

        public override int GetHashCode()
        {
            return m_instanceId;
        }

        public override bool Equals(object _other)
        {
            if (_other != null && !(_other is Object))
            {
                return false;
            }
            return CompareObjects(this, (Object)_other);
        }

        public override string ToString()
        {
            if (m_destroyed)
            {
                return "null";
            }
            return name + " (" + GetType().FullName + ")";
        }

        public static bool operator ==(Object _a, Object _b)
        {
            return CompareObjects(_a, _b);
        }

        public static bool operator !=(Object _a, Object _b)
        {
            return !CompareObjects(_a, _b);
        }

        /// <summary>
        /// False for null and for a destroyed object.
        /// </summary>
        public static implicit operator bool(Object _o)
        {
            return !ReferenceEquals(_o, null) && !_o.m_destroyed;
        }

        private static bool CompareObjects(Object _a, Object _b)
        {
            bool aNull = ReferenceEquals(_a, null);
            bool bNull = ReferenceEquals(_b, null);
            if (aNull && bNull)
            {
                return true;
            }
            if (bNull)
            {
                return _a.m_destroyed;
            }
            if (aNull)
            {
                return _b.m_destroyed;
            }
            return ReferenceEquals(_a, _b);
        }

        // ---- Instantiate ----

        public static Object Instantiate(Object _original)
        {
            return Cloner.Instantiate(_original, null, true, false, Vector3.zero, Quaternion.identity);
        }

        public static Object Instantiate(Object _original, Transform _parent)
        {
            return Cloner.Instantiate(_original, _parent, false, false, Vector3.zero, Quaternion.identity);
        }

        public static Object Instantiate(Object _original, Transform _parent, bool _instantiateInWorldSpace)
        {
            return Cloner.Instantiate(_original, _parent, _instantiateInWorldSpace, false, Vector3.zero, Quaternion.identity);
        }

        public static Object Instantiate(Object _original, Vector3 _position, Quaternion _rotation)
        {
            return Cloner.Instantiate(_original, null, true, true, _position, _rotation);
        }

        public static T Instantiate<T>(T _original) where T : Object
        {
            return (T)Instantiate((Object)_original);
        }

        public static T Instantiate<T>(T _original, Transform _parent) where T : Object
        {
            return (T)Instantiate((Object)_original, _parent);
        }

        public static T Instantiate<T>(T _original, Transform _parent, bool _worldPositionStays) where T : Object
        {
            return (T)Instantiate((Object)_original, _parent, _worldPositionStays);
        }

        public static T Instantiate<T>(T _original, Vector3 _position, Quaternion _rotation) where T : Object
        {
            return (T)Instantiate((Object)_original, _position, _rotation);
        }

        // ---- Destroy ----

        /// <summary>
        /// Destroys the object at the end of the current frame (or of the next Engine.Frame).
        /// </summary>
        public static void Destroy(Object _obj)
        {
            Engine.QueueDestroy(_obj, 0f);
        }

        /// <summary>
        /// Destroys the object at the end of the first frame at least _t seconds of game time later.
        /// </summary>
        public static void Destroy(Object _obj, float _t)
        {
            Engine.QueueDestroy(_obj, _t);
        }

        public static void DestroyImmediate(Object _obj)
        {
            Engine.DestroyNow(_obj);
        }

        /// <summary>
        /// Nothing to do: there is one scene and it is never unloaded.
        /// </summary>
        public static void DontDestroyOnLoad(Object _target)
        {
        }

        // ---- Find ----

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (Object o in Engine.FindObjects(typeof(T)))
            {
                found.Add((T)o);
            }
            return found.ToArray();
        }

        public static Object FindObjectOfType(Type _type)
        {
            List<Object> found = Engine.FindObjects(_type);
            return found.Count > 0 ? found[0] : null;
        }

        public static Object[] FindObjectsOfType(Type _type)
        {
            return Engine.FindObjects(_type).ToArray();
        }
    }
}
