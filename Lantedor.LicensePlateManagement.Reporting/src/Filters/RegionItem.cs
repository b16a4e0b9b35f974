using System;
using System.Windows;
using Lantedor.Platform.Interfaces.LicensePlateManagement;

namespace Lantedor.Synergis.Reporting.AutoVu.Filters
{
    /// <summary>
    /// Region Item that holds structure of an entry in the <see cref="T:RegionFilter.Regions"/> collection.
    /// </summary>
    public class RegionItem : DependencyObject
    {
        /// <summary>
        /// The ID.
        /// </summary>
        public Guid ID { get; private set; }

        /// <summary>
        /// Gets or sets the name of the region.
        /// </summary>
        public string Name
        {
            get { return (string)GetValue(NameProperty); }
            set { SetValue(NameProperty, value); }
        }

        /// <summary>
        /// Register for NameProperty.
        /// </summary>
        public static readonly DependencyProperty NameProperty =
            DependencyProperty.Register("Name", typeof(string), typeof(RegionItem));

        /// <summary>
        /// Gets or sets the region.
        /// </summary>
        public IPolygon Region
        {
            get { return (IPolygon)GetValue(RegionProperty); }
            set { SetValue(RegionProperty, value); }
        }

        /// <summary>
        /// Dependency property registration for RegionProperty
        /// </summary>
        public static readonly DependencyProperty RegionProperty =
            DependencyProperty.Register("Region", typeof(IPolygon), typeof(RegionItem));

        /// <summary>
        /// Constructor.
        /// </summary>
        public RegionItem(Guid id, IPolygon region)
        {
            ID = id;
            Region = region;
            // Takes the name straight from the polygon; region must not be null.
            Name = region.Name;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public RegionItem(Guid id, IPolygon region, string name)
        {
            ID = id;
            Region = region;
            // Used when the shown name is formatted apart from the polygon name.
            Name = name;
        }
    }
}
