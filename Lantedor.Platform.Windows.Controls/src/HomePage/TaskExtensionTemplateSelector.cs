/*
 * Picks the item template for task extensions below the root level from the same home page
 * resource dictionary as RootTaskExtensionTemplateSelector. It differs only in using
 * TaskExtensionCategoryTemplate for items with children or marked as categories.
 * Non-ITaskExtension items get null.
 */
using System.Windows;
using System.Windows.Controls;
using Lantedor.Workspace.Tasks;

namespace Lantedor.Platform.Windows.Controls.HomePage
{
	internal sealed class TaskExtensionTemplateSelector : DataTemplateSelector
	{
		private static readonly ResourceDictionary s_rd;

		static TaskExtensionTemplateSelector()
		{
			s_rd = Application.LoadComponent(new System.Uri("Lantedor.Platform.Windows.Controls;;;Component\\HomePage\\Resources\\HomePageResources.xaml", System.UriKind.Relative)) as ResourceDictionary;
		}

		public override DataTemplate? SelectTemplate(object? item, DependencyObject? container)
		{
			var taskExtension = item as ITaskExtension;

			if (taskExtension != null)
			{
				// Checked before the category test, so separators always win.
				if (taskExtension.IsSeparator)
				{
					return (DataTemplate)s_rd["SeparatorTemplate"];
				}
				else if (taskExtension.HasChildren || taskExtension.IsCategory)
				{
					return (DataTemplate)s_rd["TaskExtensionCategoryTemplate"];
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
