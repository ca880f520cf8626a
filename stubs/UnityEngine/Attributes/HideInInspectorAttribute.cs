// Stand-in for the Unity engine: the inspector attribute [HideInInspector]; it does nothing at run time.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspectorAttribute : Attribute
    {
    }
}
