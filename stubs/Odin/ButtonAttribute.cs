// Stand-in for Odin Inspector: an editor-only attribute that does nothing at run time.
using System;

namespace Sirenix.OdinInspector
{
    public enum ButtonSizes
    {
        Small,
        Medium,
        Large
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ButtonAttribute : Attribute
    {
        public ButtonAttribute(string name, ButtonSizes size)
        {
        }
    }
}
