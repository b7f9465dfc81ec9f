// Stand-in for the Unity engine (plain, no renderer): the scripting attributes. Only SerializeField and RequireComponent change behaviour here.

using System;

namespace UnityEngine
{
    /// <summary>
    /// Makes a non-public field serialized (JsonUtility writes it).
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public abstract class PropertyAttribute : Attribute
    {
        public int order { get; set; }
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = true)]
    public class HeaderAttribute : PropertyAttribute
    {
        public readonly string header;

        public HeaderAttribute(string _header)
        {
            header = _header;
        }
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public sealed class RangeAttribute : PropertyAttribute
    {
        public readonly float min;
        public readonly float max;

        public RangeAttribute(float _min, float _max)
        {
            min = _min;
            max = _max;
        }
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public class TooltipAttribute : PropertyAttribute
    {
        public readonly string tooltip;

        public TooltipAttribute(string _tooltip)
        {
            tooltip = _tooltip;
        }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Class | AttributeTargets.Struct, Inherited = true, AllowMultiple = true)]
    public class SpaceAttribute : PropertyAttribute
    {
        public readonly float height;

        public SpaceAttribute()
        {
            height = 8f;
        }

        public SpaceAttribute(float _height)
        {
            height = _height;
        }
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public class TextAreaAttribute : PropertyAttribute
    {
        public readonly int minLines;
        public readonly int maxLines;

        public TextAreaAttribute()
        {
            minLines = 3;
            maxLines = 3;
        }

        public TextAreaAttribute(int _minLines, int _maxLines)
        {
            minLines = _minLines;
            maxLines = _maxLines;
        }
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public sealed class MultilineAttribute : PropertyAttribute
    {
        public readonly int lines;

        public MultilineAttribute()
        {
            lines = 3;
        }

        public MultilineAttribute(int _lines)
        {
            lines = _lines;
        }
    }

    /// <summary>
    /// AddComponent adds the named components first when the object lacks them.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public Type m_Type1;
        public Type m_Type2;

        public RequireComponent(Type _requiredComponent)
        {
            m_Type0 = _requiredComponent;
        }

        public RequireComponent(Type _requiredComponent, Type _requiredComponent2)
        {
            m_Type0 = _requiredComponent;
            m_Type1 = _requiredComponent2;
        }

        public RequireComponent(Type _requiredComponent, Type _requiredComponent2, Type _requiredComponent3)
        {
            m_Type0 = _requiredComponent;
            m_Type1 = _requiredComponent2;
            m_Type2 = _requiredComponent3;
        }
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string menuName { get; set; }
        public string fileName { get; set; }
        public int order { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class DisallowMultipleComponent : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ContextMenu : Attribute
    {
        public readonly string menuItem;
        public readonly bool validate;
        public readonly int priority;

        public ContextMenu(string _itemName) : this(_itemName, false)
        {
        }

        public ContextMenu(string _itemName, bool _isValidateFunction) : this(_itemName, _isValidateFunction, 1000000)
        {
        }

        public ContextMenu(string _itemName, bool _isValidateFunction, int _priority)
        {
            menuItem = _itemName;
            validate = _isValidateFunction;
            priority = _priority;
        }
    }
}

namespace UnityEngine.Serialization
{
    /// <summary>
    /// Names a field's earlier name. Recorded only.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true, Inherited = false)]
    public class FormerlySerializedAsAttribute : Attribute
    {
        private readonly string m_oldName;

        public FormerlySerializedAsAttribute(string _oldName)
        {
            m_oldName = _oldName;
        }

        public string oldName
        {
            get { return m_oldName; }
        }
    }
}
