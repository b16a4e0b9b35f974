// Stand-in for the host platform's Lantedor.Synergis.Reporting.Templates.GenericReportingDataTemplate<T>: a report cell
// template whose visual tree is one T, told the report field (column) it shows through its Tag.
using System.Windows;
using Lantedor.Epsilon.Common.Interfaces.Workspace;

namespace Lantedor.Synergis.Reporting.Templates
{
    public class GenericReportingDataTemplate<T> : DataTemplate where T : FrameworkElement
    {
        public GenericReportingDataTemplate(IWorkspace workspace, string fieldName)
        {
            Workspace = workspace;
            FieldName = fieldName;
            var factory = new FrameworkElementFactory(typeof(T));
            factory.SetValue(FrameworkElement.TagProperty, fieldName);
            VisualTree = factory;
        }

        public IWorkspace Workspace { get; }

        public string FieldName { get; }
    }
}
