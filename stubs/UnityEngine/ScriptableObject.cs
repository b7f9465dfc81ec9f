// Stand-in for the Unity engine (plain, no renderer): ScriptableObject, a data asset with Awake/OnEnable/OnDisable/OnDestroy.

using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        internal bool m_awoken;
        internal bool m_enableState;

        /// <summary>
        /// A new instance; Awake and OnEnable run on it.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type _type)
        {
            if (_type == null || !typeof(ScriptableObject).IsAssignableFrom(_type) || _type.IsAbstract)
            {
                Debug.LogError("Instance of " + (_type == null ? "null" : _type.Name) + " couldn't be created because it is not a ScriptableObject.");
                return null;
            }
            ScriptableObject instance = (ScriptableObject)Activator.CreateInstance(_type, true);
            Engine.AwakeScriptableObject(instance);
            return instance;
        }
    }
}
