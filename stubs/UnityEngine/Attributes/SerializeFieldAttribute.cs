// Stand-in for the Unity engine: the inspector attribute [SerializeField]; a private field so marked is copied with its object.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeFieldAttribute : Attribute
    {
    }
}
