// Stand-in for the host platform's report field contract (a column of a report or grid).
using System;

namespace Lantedor.Synergis.Common.Interfaces.Reporting
{
    public interface IField
    {
        string Name { get; }

        bool IsVisible { get; set; }

        double Width { get; set; }

        Type Type { get; }
        bool IsDisplayable { get; }
        FieldSecurity Security { get; }
        string Title { get; }
        string SortFieldName { get; }

        /// <summary>A copy of the field.</summary>
        object Clone();

        /// <summary>Whether the field is printed with the report.</summary>
        bool IsPrintable { get; }
    }
}
