// Stand-in for Unity's UnityEngine attributes HideInInspector, SerializeField, RangeAttribute and
// RequireComponent (engine stand-in; not Unity's code).
using System;

namespace UnityEngine
{
    // Hides a serialized field in the editor; it is still serialized.
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    // A non-public field the engine serializes (and Instantiate copies).
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    // Editor slider limits of a number field.
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    // AddComponent of the class first adds the required component when the object lacks it.
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type RequiredType;

        public RequireComponent(Type requiredComponent)
        {
            RequiredType = requiredComponent;
        }
    }
}
