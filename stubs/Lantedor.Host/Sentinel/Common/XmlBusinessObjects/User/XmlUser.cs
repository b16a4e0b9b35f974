// Stand-in for the host platform's XML data of a user (here, the field preferences of the user's tasks), kept as XML in the user entity.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Lantedor.Sentinel.Common.XmlBusinessObjects.User
{
    public class XmlUser
    {
        public List<TaskFieldsPreference> TasksFieldsPreference { get; set; } = new List<TaskFieldsPreference>();

        /// <summary>The user data read from the entity's XML; empty data when there is none.</summary>
        public static XmlUser Deserialize(string xml)
        {
            var user = new XmlUser();
            if (string.IsNullOrEmpty(xml))
                return user;
            foreach (XElement task in XElement.Parse(xml).Elements("TaskFieldsPreference"))
            {
                user.TasksFieldsPreference.Add(new TaskFieldsPreference
                {
                    Task = Guid.Parse((string)task.Attribute("Task")),
                    FieldsPreference = ReadFields(task.Element("Fields")),
                    SecondaryFieldsPreference = ReadFields(task.Element("SecondaryFields")),
                    FieldsSorting = ReadSorting(task.Element("Sorting")),
                    SecondaryFieldsSorting = ReadSorting(task.Element("SecondarySorting"))
                });
            }
            return user;
        }

        public string Serialize()
        {
            return new XElement("User", TasksFieldsPreference.Select(t => new XElement("TaskFieldsPreference",
                new XAttribute("Task", t.Task),
                WriteFields("Fields", t.FieldsPreference),
                WriteFields("SecondaryFields", t.SecondaryFieldsPreference),
                WriteSorting("Sorting", t.FieldsSorting),
                WriteSorting("SecondarySorting", t.SecondaryFieldsSorting)))).ToString(SaveOptions.DisableFormatting);
        }

        private static List<FieldPreference> ReadFields(XElement element)
            => element == null ? new List<FieldPreference>() : element.Elements("Field")
                .Select(f => new FieldPreference { FieldName = (string)f.Attribute("Name"), IsVisible = (bool)f.Attribute("Visible") }).ToList();

        private static SortDescriptionCollection ReadSorting(XElement element)
        {
            var sorting = new SortDescriptionCollection();
            if (element != null)
            {
                foreach (XElement sort in element.Elements("Sort"))
                    sorting.Add(new SortDescription((string)sort.Attribute("Property"), (ListSortDirection)Enum.Parse(typeof(ListSortDirection), (string)sort.Attribute("Direction"))));
            }
            return sorting;
        }

        private static XElement WriteFields(string name, IEnumerable<FieldPreference> fields)
            => new XElement(name, (fields ?? Enumerable.Empty<FieldPreference>()).Select(f => new XElement("Field", new XAttribute("Name", f.FieldName), new XAttribute("Visible", f.IsVisible))));

        private static XElement WriteSorting(string name, SortDescriptionCollection sorting)
            => new XElement(name, (sorting ?? new SortDescriptionCollection()).Select(s => new XElement("Sort", new XAttribute("Property", s.PropertyName), new XAttribute("Direction", s.Direction))));

        /// <summary>The ids of the maps the user marked as favourites.</summary>
        public List<Guid> FavoritesMaps { get; set; } = new List<Guid>();
    }
}
