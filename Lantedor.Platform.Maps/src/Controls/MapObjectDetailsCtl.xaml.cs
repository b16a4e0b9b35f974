/*
 * Builds a fixed list of four labelled details for a map object and lets the user copy them to the
 * clipboard. The constructor that takes a map object reads its data, linked entity and guid, and
 * turns each into a MapObjectDetailsItem added in display order to one observable collection,
 * exposed as MapMODetails. The click handlers then read that same collection: one copies the
 * stored data, one copies every header and value, and one copies a button's content.
 */
using System;
using System.Windows;
using System.Text;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Reflection;
using Lantedor.Platform.Maps.MapObjects;
using Lantedor.Platform.Maps.Common;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Platform.Maps.Controls
{
    public partial class MapObjectDetailsCtl
    {
        public IList<MapObjectDetailsItem> MapMODetails
        {
            get { return m_mapObjectDetails; }
        }

        private readonly ObservableCollection<MapObjectDetailsItem> m_mapObjectDetails = new ObservableCollection<MapObjectDetailsItem>();

        public MapObjectDetailsCtl()
        {
            InitializeComponent();
        }

        public MapObjectDetailsCtl(MapObject mapObject, IDatastoreProxy proxy)
        {
            m_mapObjectDetails = new ObservableCollection<MapObjectDetailsItem>();

            InitializeComponent();
            XmlRootAttribute modataType = new XmlRootAttribute();
            var mapObjectType = mapObject.GetType();
            MapObjectAttribute mapAttribute;
           

            string mapobjectData = mapObject?.Data;
            

            // The data-type label is looked up only when the object carries data and its type has
            // a MapObjectAttribute; the attribute's Serializer type supplies the XmlRoot name.
            if (!string.IsNullOrEmpty(mapobjectData) && mapObjectType.TryGetFirstAttribute(out mapAttribute, true))
            {
               modataType = mapAttribute.Serializer.GetCustomAttribute<XmlRootAttribute>(); 
            }
            // When the serializer type has no XmlRoot attribute, modataType becomes null and the
            // label falls back to the full CLR type name of the map object.
            string moDataType = modataType?.ElementName ?? mapObject.GetType().ToString();

            var linkedEntity = proxy.EntityManager.GetEntity<IBOEntity>(mapObject.Link.Value);
            // Only this first row carries the raw data; every other row keeps the empty default,
            // which OnCopyDataButtonClick relies on to find it.
            var moType = new MapObjectDetailsItem("Entity Type", moDataType) { MapObjectData = mapObject.Data ?? string.Empty };
            m_mapObjectDetails.Add(moType);

            var moName = new MapObjectDetailsItem("Map Object Name", linkedEntity?.Name.ToString() ?? "None") { IsCopiable = true };
            m_mapObjectDetails.Add(moName);
            var moEntityLink = new MapObjectDetailsItem("Linked Entity", mapObject?.Link.ToString() ?? "None") { IsCopiable = true };
            m_mapObjectDetails.Add(moEntityLink);
            var moGuid = new MapObjectDetailsItem("Map Object Guid", mapObject?.Guid.ToString() ?? "None") { IsCopiable = true };
            m_mapObjectDetails.Add(moGuid);
        }

        /// <summary>
        /// Copies the content text of whichever Button raised the event, not a value read from the
        /// collection.
        /// </summary>
        public void CopyGuidToClipboard(object sender, RoutedEventArgs e)
        {
            System.Windows.Clipboard.SetText((sender as Button).Content.ToString());
        }


        /// <summary>
        /// Copies the first non-empty MapObjectData in the list, which is the Entity Type row's
        /// data; if the map object had no data, the clipboard is left untouched.
        /// </summary>
        private void OnCopyDataButtonClick(object sender, RoutedEventArgs e)
        {
            foreach (var mo in MapMODetails)
            {
                if (mo.MapObjectData != string.Empty)
                {
                    System.Windows.Clipboard.SetText(mo.MapObjectData.ToString());
                    break;
                }
            }
        }

        private void OnCopyAllButtonClick(object sender, RoutedEventArgs e)
        {
            StringBuilder stringBuilder = new StringBuilder();
            foreach(var mo in MapMODetails)
            {
                // Each row becomes one line of header, a space, then value, e.g. "Map Object Name
                // None" when no entity was found for the link.
                stringBuilder.AppendLine(mo.Header + " " +  mo.Value);
            }
            System.Windows.Clipboard.SetText(stringBuilder.ToString());
        }
    }

    /// <summary>
    /// One row of the details list; Header and Value have private setters, so they are fixed by the
    /// constructor, while IsCopiable and MapObjectData are set afterwards through object
    /// initializers.
    /// </summary>
    public class MapObjectDetailsItem : DependencyObject
    {
        public static readonly DependencyProperty IsCopiableProperty = DependencyProperty.Register("IsCopiable", typeof(bool), typeof(MapObjectDetailsItem), new PropertyMetadata(false));

        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register("Header", typeof(string), typeof(MapObjectDetailsItem), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(string), typeof(MapObjectDetailsItem), new PropertyMetadata(string.Empty));

        
        public string Header
        {
            get { return (string)GetValue(HeaderProperty); }
            private set { SetValue(HeaderProperty, value); }
        }

        public string Value
        {
            get { return (string)GetValue(ValueProperty); }
            private set { SetValue(ValueProperty, value); }
        }

        public bool IsCopiable
        {
            get { return (bool)GetValue(IsCopiableProperty); }
            set { SetValue(IsCopiableProperty, value); }
        }

        public string MapObjectData { get; set; } = string.Empty;

        public MapObjectDetailsItem(string header, string value)
        {
            Header = header;
            Value = value;
        }
    }
}
