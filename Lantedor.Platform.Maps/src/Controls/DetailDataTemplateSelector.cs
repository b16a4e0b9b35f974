/*
 * Picks the row template for a details item: null gets EmptyTemplate, an item whose IsCopiable
 * flag is set gets HyperLinkTemplate, and any other item gets TextBoxTemplate; the three templates
 * are set from outside through the properties.
 */
using System.Windows;
using System.Windows.Controls;

namespace Lantedor.Platform.Maps.Controls
{
    public class DetailDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate TextBoxTemplate { get; set; }

        public DataTemplate HyperLinkTemplate { get; set; }

        public DataTemplate EmptyTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item == null)
            {
                return EmptyTemplate;
            }

            var mapOjectDetail = item as MapObjectDetailsItem;

            if (!mapOjectDetail.IsCopiable)
            {
                return TextBoxTemplate;
            }

            return HyperLinkTemplate;
        }
    }
}
