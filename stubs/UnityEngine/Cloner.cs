// Stand-in for the Unity engine (plain, no renderer): Instantiate's copying of objects and hierarchies.

using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Copies a GameObject with its children and components. Every instance field of a component is copied; references
    /// to objects inside the copied hierarchy point to their copies; arrays, List&lt;T&gt; and [Serializable] plain
    /// objects are copied deeply. Values Unity would not serialize (delegates, dictionaries, other plain classes) keep
    /// what the copy's constructor gave them, as in Unity.
    /// </summary>
    internal static class Cloner
    {
        private const BindingFlags k_fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly HashSet<Type> s_engineBases = new HashSet<Type>
        {
            typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform),
            typeof(RectTransform), typeof(GameObject), typeof(ScriptableObject)
        };

        private static readonly object s_keep = new object();
        private static readonly Dictionary<Type, bool> s_holdsReferences = new Dictionary<Type, bool>();

        internal static Object Instantiate(Object _original, Transform _parent, bool _worldSpace, bool _setPose, Vector3 _position,
            Quaternion _rotation)
        {
            if (!_original)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            Transform parent = _parent ? _parent : null;
            GameObject go = _original as GameObject;
            Component component = _original as Component;
            if (component != null)
            {
                go = component.m_gameObject;
            }
            if (go == null)
            {
                return CloneObject(_original);
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CloneGameObject(go, parent, _worldSpace, _setPose, _position, _rotation, map);
            if (component != null)
            {
                return (Object)map[component];
            }
            return clone;
        }

        private static GameObject CloneGameObject(GameObject _source, Transform _parent, bool _worldSpace, bool _setPose, Vector3 _position,
            Quaternion _rotation, Dictionary<object, object> _map)
        {
            List<Component> sources = new List<Component>();
            GameObject root = BuildSkeleton(_source, _map, sources);
            for (int i = 0; i < sources.Count; i++)
            {
                CopyComponent(sources[i], (Component)_map[sources[i]], _map);
            }
            root.name = _source.name + "(Clone)";
            Transform rootTransform = root.m_transform;
            Transform sourceTransform = _source.m_transform;
            if (_parent != null)
            {
                rootTransform.SetParent(_parent, false);
                if (_worldSpace)
                {
                    rootTransform.position = sourceTransform.position;
                    rootTransform.rotation = sourceTransform.rotation;
                }
            }
            else if (sourceTransform.m_parent != null)
            {
                rootTransform.position = sourceTransform.position;
                rootTransform.rotation = sourceTransform.rotation;
                rootTransform.localScale = sourceTransform.lossyScale;
            }
            if (_setPose)
            {
                rootTransform.position = _position;
                rootTransform.rotation = _rotation;
            }
            root.SetActive(_source.m_activeSelf);
            return root;
        }

        /// <summary>
        /// Makes the copy's objects and components (fields not yet copied). The copy's root stays inactive until the end,
        /// so nothing wakes up half built.
        /// </summary>
        private static GameObject BuildSkeleton(GameObject _source, Dictionary<object, object> _map, List<Component> _sources)
        {
            GameObject copy = new GameObject(_source.name);
            copy.m_activeSelf = false;
            _map[_source] = copy;
            Transform sourceTransform = _source.m_transform;
            if (sourceTransform.GetType() != typeof(Transform))
            {
                copy.ReplaceTransform((Transform)Activator.CreateInstance(sourceTransform.GetType(), true));
            }
            copy.m_transform.CopyLocalState(sourceTransform);
            _map[sourceTransform] = copy.m_transform;
            copy.layer = _source.layer;
            copy.tag = _source.tag;
            Component[] components = _source.m_components.ToArray();
            for (int i = 0; i < components.Length; i++)
            {
                Component component = components[i];
                if (component is Transform || component.m_destroyed)
                {
                    continue;
                }
                Component componentCopy = (Component)Activator.CreateInstance(component.GetType(), true);
                copy.AttachComponent(componentCopy);
                _map[component] = componentCopy;
                _sources.Add(component);
            }
            Transform[] children = sourceTransform.m_children.ToArray();
            for (int i = 0; i < children.Length; i++)
            {
                GameObject child = children[i].m_gameObject;
                GameObject childCopy = BuildSkeleton(child, _map, _sources);
                childCopy.m_transform.m_parent = copy.m_transform;
                copy.m_transform.m_children.Add(childCopy.m_transform);
                childCopy.m_activeSelf = child.m_activeSelf;
            }
            return copy;
        }

        private static void CopyComponent(Component _source, Component _copy, Dictionary<object, object> _map)
        {
            Behaviour behaviour = _source as Behaviour;
            if (behaviour != null)
            {
                ((Behaviour)_copy).m_enabled = behaviour.m_enabled;
            }
            CopyFields(_source, _copy, _source.GetType(), _map);
        }

        /// <summary>
        /// A copy of an object that is not part of a GameObject (ScriptableObject, texture, ...). A ScriptableObject copy
        /// gets Awake and OnEnable.
        /// </summary>
        private static Object CloneObject(Object _original)
        {
            Type type = _original.GetType();
            Object copy = (Object)Activator.CreateInstance(type, true);
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            map[_original] = copy;
            CopyFields(_original, copy, type, map);
            copy.name = _original.name + "(Clone)";
            ScriptableObject asset = copy as ScriptableObject;
            if (asset != null)
            {
                Engine.AwakeScriptableObject(asset);
            }
            return copy;
        }

        /// <summary>
        /// Copies the fields declared on _type and its bases, stopping at the engine's own base classes.
        /// </summary>
        private static void CopyFields(object _source, object _copy, Type _type, Dictionary<object, object> _map)
        {
            // Each instance field declared below the engine base classes is copied here, private
            // and [NonSerialized] fields included. Unity's Instantiate copies only the fields it
            // serializes (public or [SerializeField]), so in Unity such a private field in the
            // copy keeps its initializer value, while here it takes the source's value.
            for (Type t = _type; t != null && t != typeof(object) && !s_engineBases.Contains(t); t = t.BaseType)
            {
                FieldInfo[] fields = t.GetFields(k_fields);
                for (int i = 0; i < fields.Length; i++)
                {
                    FieldInfo field = fields[i];
                    if (field.IsLiteral)
                    {
                        continue;
                    }
                    object value = MapValue(field.GetValue(_source), _map);
                    if (!ReferenceEquals(value, s_keep))
                    {
                        field.SetValue(_copy, value);
                    }
                }
            }
        }

        /// <summary>
        /// The value to put in the copy, or s_keep to leave the copy's own value.
        /// </summary>
        private static object MapValue(object _value, Dictionary<object, object> _map)
        {
            if (_value == null)
            {
                return null;
            }
            object mapped;
            Object engineObject = _value as Object;
            if (!ReferenceEquals(engineObject, null))
            {
                return _map.TryGetValue(engineObject, out mapped) ? mapped : engineObject;
            }
            Type type = _value.GetType();
            if (type.IsPrimitive || type.IsEnum || _value is string || _value is decimal)
            {
                return _value;
            }
            if (_value is Delegate)
            {
                return s_keep;
            }
            if (type.IsValueType)
            {
                if (!IsUserSerializable(type) || !HoldsReferences(type))
                {
                    return _value;
                }
                object boxedCopy = RuntimeHelpers.GetObjectValue(_value);
                CopyFields(_value, boxedCopy, type, _map);
                return boxedCopy;
            }
            if (_map.TryGetValue(_value, out mapped))
            {
                return mapped;
            }
            Array array = _value as Array;
            if (array != null)
            {
                return CopyArray(array, _map);
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return CopyList((IList)_value, type, _map);
            }
            if (IsUserSerializable(type))
            {
                object copy = CreatePlain(type);
                // The source is mapped to its copy before its fields are copied, so two fields
                // that share one [Serializable] plain object still share one copy. Unity
                // serializes such objects inline by value (without [SerializeReference]), so its
                // copy gets a separate object for each field.
                _map[_value] = copy;
                CopyFields(_value, copy, type, _map);
                return copy;
            }
            return s_keep;
        }

        private static object CopyArray(Array _array, Dictionary<object, object> _map)
        {
            Type elementType = _array.GetType().GetElementType();
            if (typeof(Delegate).IsAssignableFrom(elementType))
            {
                return s_keep;
            }
            if (_array.Rank != 1)
            {
                // A multidimensional array gets a shallow Clone here, and its elements are not
                // mapped to copies. Unity does not serialize multidimensional arrays, so in Unity
                // the copy's field keeps the value its constructor gave it.
                return _array.Clone();
            }
            Array copy = Array.CreateInstance(elementType, _array.Length);
            _map[_array] = copy;
            if (elementType.IsPrimitive || elementType.IsEnum || elementType == typeof(string))
            {
                Array.Copy(_array, copy, _array.Length);
                return copy;
            }
            for (int i = 0; i < _array.Length; i++)
            {
                object item = _array.GetValue(i);
                object mapped = MapValue(item, _map);
                copy.SetValue(ReferenceEquals(mapped, s_keep) ? item : mapped, i);
            }
            return copy;
        }

        private static object CopyList(IList _list, Type _listType, Dictionary<object, object> _map)
        {
            Type elementType = _listType.GetGenericArguments()[0];
            if (typeof(Delegate).IsAssignableFrom(elementType))
            {
                return s_keep;
            }
            IList copy = (IList)Activator.CreateInstance(_listType, _list.Count);
            _map[_list] = copy;
            for (int i = 0; i < _list.Count; i++)
            {
                object item = _list[i];
                object mapped = MapValue(item, _map);
                copy.Add(ReferenceEquals(mapped, s_keep) ? item : mapped);
            }
            return copy;
        }

        /// <summary>
        /// A [Serializable] type of the game or of the stand-in (not of the .NET library, not a delegate).
        /// </summary>
        internal static bool IsUserSerializable(Type _type)
        {
            return _type.IsDefined(typeof(SerializableAttribute), false) && _type.Assembly != typeof(object).Assembly
                && !typeof(Delegate).IsAssignableFrom(_type) && !_type.IsPrimitive && !_type.IsEnum;
        }

        /// <summary>
        /// Whether a struct has fields of reference type (directly or in nested structs), so a copy must map them.
        /// </summary>
        private static bool HoldsReferences(Type _struct)
        {
            bool holds;
            if (s_holdsReferences.TryGetValue(_struct, out holds))
            {
                return holds;
            }
            s_holdsReferences[_struct] = false;
            FieldInfo[] fields = _struct.GetFields(k_fields);
            for (int i = 0; i < fields.Length && !holds; i++)
            {
                Type fieldType = fields[i].FieldType;
                if (fieldType.IsPrimitive || fieldType.IsEnum || fieldType == typeof(string) || fields[i].IsLiteral)
                {
                    continue;
                }
                holds = !fieldType.IsValueType || HoldsReferences(fieldType);
            }
            s_holdsReferences[_struct] = holds;
            return holds;
        }

        private static object CreatePlain(Type _type)
        {
            ConstructorInfo constructor = _type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
                Type.EmptyTypes, null);
            if (constructor != null)
            {
                return constructor.Invoke(null);
            }
            return RuntimeHelpers.GetUninitializedObject(_type);
        }
    }
}
