// Stand-in for Unity's UnityEngine.SerializeField: marks a private field for the inspector.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}
