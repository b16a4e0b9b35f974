/*
 * Attribute that attaches one TaskCustomItem to what it decorates, readable afterwards through
 * Item.
 */
using System;
using Lantedor.Synergis.Common.Interfaces.Pages;

namespace Lantedor.Synergis.Windows.Data.Configurations
{
    public sealed class CustomConfigurationSubPageAttribute : Attribute
    {
        public TaskCustomItem Item { get; private set; }

        public CustomConfigurationSubPageAttribute(TaskCustomItem item)
        {
            Item = item;
        }
    }
}
