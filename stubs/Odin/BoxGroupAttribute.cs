// Stand-in for Odin Inspector: an editor-only attribute that does nothing at run time.
using System;

namespace Sirenix.OdinInspector
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method)]
    public class BoxGroupAttribute : Attribute
    {
        public BoxGroupAttribute(string group, bool showLabel = true, bool centerLabel = false)
        {
        }
    }
}
