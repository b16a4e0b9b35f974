/*
 * Picks the item template for root-level task extensions from the home page resource dictionary,
 * which the static constructor loads once into s_rd for every instance. Items that are not
 * ITaskExtension get null. Categories use the root category template, and other items use the
 * plain task template.
 */
using System.Windows;
using System.Windows.Controls;
using Lantedor.Workspace.Tasks;

namespace Lantedor.Platform.Windows.Controls.HomePage
{
	internal sealed class RootTaskExtensionTemplateSelector : DataTemplateSelector
	{
		private static readonly ResourceDictionary s_rd;

		static RootTaskExtensionTemplateSelector()
		{
			s_rd = Application.LoadComponent(new System.Uri("Lantedor.Platform.Windows.Controls;;;Component\\HomePage\\Resources\\HomePageResources.xaml", System.UriKind.Relative)) as ResourceDictionary;
		}

		public override DataTemplate? SelectTemplate(object? item, DependencyObject? container)
		{
			var taskExtension = item as ITaskExtension;

			if (taskExtension != null)
			{
				// Separator is tested first, so an item that is also a category or has children
				// still renders as a separator.
				if (taskExtension.IsSeparator)
				{
					return (DataTemplate)s_rd["SeparatorTemplate"];
				}
				else if (taskExtension.HasChildren || taskExtension.IsCategory)
				{
					return (DataTemplate)s_rd["RootTaskExtensionCategoryTemplate"];
				}
				else
				{
					return (DataTemplate)s_rd["TaskExtensionTemplate"];
				}
			}
			return null;
		}
	}
}
