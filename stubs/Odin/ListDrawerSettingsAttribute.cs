// Stand-in for Odin Inspector: an editor-only attribute that does nothing at run time.
using System;

namespace Sirenix.OdinInspector
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class ListDrawerSettingsAttribute : Attribute
    {
        public bool Expanded;
        public bool ShowIndexLabels;
        public bool DraggableItems;
        public bool ShowPaging;
        public string ListElementLabelName;
        public int NumberOfItemsPerPage;
    }
}
