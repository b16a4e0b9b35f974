// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Pages.SubTaskCustomItemAttribute (the custom items a sub-task shows).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Synergis.Common.Interfaces.Pages
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SubTaskCustomItemAttribute : Attribute
    {
        public SubTaskCustomItemAttribute(params TaskCustomItem[] customItems)
        {
            CustomItems = (customItems ?? new TaskCustomItem[0]).ToList();
        }

        public IList<TaskCustomItem> CustomItems { get; }
    }
}
