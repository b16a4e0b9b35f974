// Stand-in for the host platform's saved field preferences of a task (fields shown, their order and sorting).
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Lantedor.Sentinel.Common.XmlBusinessObjects.User
{
    [Serializable]
    public class TaskFieldsPreference
    {
        public Guid Task { get; set; }

        public List<FieldPreference> FieldsPreference { get; set; } = new List<FieldPreference>();

        public List<FieldPreference> SecondaryFieldsPreference { get; set; } = new List<FieldPreference>();

        public SortDescriptionCollection FieldsSorting { get; set; } = new SortDescriptionCollection();

        public SortDescriptionCollection SecondaryFieldsSorting { get; set; } = new SortDescriptionCollection();
    }
}
