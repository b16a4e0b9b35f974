// Stand-in for the host platform's Lantedor.Synergis.Reporting.ReportPageLayoutAttribute (the print layout of a report).
using System;

namespace Lantedor.Synergis.Reporting
{
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class ReportPageLayoutAttribute : Attribute
    {
        public ReportPageLayoutAttribute(PageLayout layout)
        {
            Layout = layout;
        }

        public PageLayout Layout { get; }
    }
}
