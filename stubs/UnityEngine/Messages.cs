// Stand-in for the Unity engine (plain, no renderer): calls script methods by name, as Unity does for Awake, Update and the like.

using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        private const BindingFlags k_instanceMethods = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_cache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        /// <summary>
        /// The most derived instance method of this name with no parameters, of any visibility, or null.
        /// </summary>
        internal static MethodInfo Find(Type _type, string _name)
        {
            Dictionary<string, MethodInfo> byName;
            if (!s_cache.TryGetValue(_type, out byName))
            {
                byName = new Dictionary<string, MethodInfo>();
                s_cache[_type] = byName;
            }
            MethodInfo method;
            if (byName.TryGetValue(_name, out method))
            {
                return method;
            }
            method = FindWithParameters(_type, _name, 0);
            byName[_name] = method;
            return method;
        }

        private static MethodInfo FindWithParameters(Type _type, string _name, int _parameterCount)
        {
            for (Type t = _type; t != null && t != typeof(object); t = t.BaseType)
            {
                MethodInfo[] methods = t.GetMethods(k_instanceMethods);
                for (int i = 0; i < methods.Length; i++)
                {
                    MethodInfo m = methods[i];
                    if (m.Name == _name && !m.IsGenericMethodDefinition && m.GetParameters().Length == _parameterCount)
                    {
                        return m;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Calls the named message if the object has it. Exceptions are logged, like Unity. A Start that returns an
        /// IEnumerator runs as a coroutine.
        /// </summary>
        internal static void Send(Object _target, string _name)
        {
            MethodInfo method = Find(_target.GetType(), _name);
            if (method == null)
            {
                return;
            }
            try
            {
                object result = method.Invoke(_target, BindingFlags.DoNotWrapExceptions, null, null, null);
                IEnumerator routine = result as IEnumerator;
                MonoBehaviour behaviour = _target as MonoBehaviour;
                if (routine != null && behaviour != null && _name == "Start")
                {
                    behaviour.StartCoroutine(routine);
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e, _target);
            }
        }

        /// <summary>
        /// Calls a method by name for Invoke; logs an error when there is none.
        /// </summary>
        internal static void Call(Object _target, string _name)
        {
            MethodInfo method = Find(_target.GetType(), _name);
            if (method == null)
            {
                Debug.LogError("Trying to Invoke method: " + _target.GetType().Name + "." + _name + " couldn't be called.");
                return;
            }
            try
            {
                method.Invoke(_target, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e, _target);
            }
        }

        /// <summary>
        /// Calls the coroutine method of this name (no parameter, or one taking _value) and returns its routine.
        /// </summary>
        internal static IEnumerator CallCoroutineMethod(Object _target, string _name, object _value)
        {
            MethodInfo method = null;
            object[] arguments = null;
            if (_value == null)
            {
                method = FindWithParameters(_target.GetType(), _name, 0);
            }
            if (method == null)
            {
                method = FindWithParameters(_target.GetType(), _name, 1);
                if (method != null)
                {
                    arguments = new object[] { _value };
                }
            }
            if (method == null || !typeof(IEnumerator).IsAssignableFrom(method.ReturnType))
            {
                return null;
            }
            return (IEnumerator)method.Invoke(_target, BindingFlags.DoNotWrapExceptions, null, arguments, null);
        }
    }
}
