/*
 * Builds a diagnostic view of a map host and can export a fuller text dump of it. Initialize
 * stores the workspace and its proxy and must run before Export, which uses that proxy for
 * provider names and linked entities. Refresh rebuilds the bound Diagnostics collection and the
 * TotalItems string from the host's map and views. The export button asks for a target file first,
 * then writes map settings, layers, per-type counts, every view (dumped by reflection through
 * Walk) and every map object. FontWeighConverter maps a bool to bold or normal text for the XAML.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.IO;
using Lantedor.Mapping.Interface;
using Lantedor.Mapping.Interface.Layers;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Items;
using Lantedor.Platform.Windows.Controls.Maps;
using Lantedor.Sentinel.Common.Config.Define;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Synergis.Windows.Data.Converters;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Microsoft.Win32;
using Lantedor.Geolocation;

namespace Lantedor.Platform.Maps.Controls
{
    using IMapObject = Lantedor.Platform.Interfaces.Maps.IMapObject;
	/// <summary>
	/// Interaction logic for MapDiagnosticCtl.xaml
	/// </summary>
	public partial class MapDiagnosticCtl : UserControl
	{
		#region Public dependency properties

		public static readonly DependencyProperty ServerUriProperty =
			DependencyProperty.Register("ServerUri", typeof(string), typeof(MapDiagnosticCtl),
			new PropertyMetadata(TLanguage.GetString(2993)));	// <server_name>:<port>

		/// <summary>
		/// The default "0/0" has no spaces, while Refresh writes "X / Y" with spaces, so the text
		/// changes shape after the first successful refresh.
		/// </summary>
		public static readonly DependencyProperty TotalItemsProperty =
			DependencyProperty.Register("TotalItems", typeof(string), typeof(MapDiagnosticCtl), new PropertyMetadata("0/0"));

		#endregion


		#region Public properties

		/// <summary>
		/// Returns the same observable instance that Refresh clears and refills, so bindings on it
		/// follow each refresh.
		/// </summary>
		public IList<DiagItem> Diagnostics
		{
			get { return m_diagnostics; }
		}

		/// <summary>
		/// A string representation of the number of map items in the map
		/// Formatted as X / Y where X is the number of map object views and Y is the number of map objects in the map
		/// plus the number of views that are not map items
		/// </summary>
		public string TotalItems
		{
			get { return (string)GetValue(TotalItemsProperty); }
			private set { SetValue(TotalItemsProperty, value); }
		}

		#endregion

		#region Private members

		/// <summary>
		/// Set by each Refresh call and read again by Export; it is null when the last host passed
		/// in was not a MapHost.
		/// </summary>
		private MapHost m_mapHost;
		private IWorkspace m_workspace;
		/// <summary>
		/// Only assigned in Initialize; Export dereferences it for provider names and linked
		/// entities.
		/// </summary>
		private Synergis.Common.Interfaces.DatastoreProxy.IDatastoreProxy m_proxy;

		private readonly ObservableCollection<DiagItem> m_diagnostics = new ObservableCollection<DiagItem>();

		#endregion


		/// <summary>
		/// Constructor
		/// </summary>
		public MapDiagnosticCtl()
		{
			InitializeComponent();
		}


		#region Internal

		public void Initialize(IWorkspace workspace)
		{
			m_workspace = workspace;
			// Keeps the workspace's proxy so that Export can resolve provider and entity data
			// without reaching through the workspace again.
			m_proxy = workspace.Proxy;

			//initialize the time converter resource with the time zone service
			UtcToLocalTimeConverter converter = Resources["UtcToLocalTimeConverter"] as UtcToLocalTimeConverter;
			// The converter is initialized only when a resource with that key exists and is of
			// that type; otherwise this step is skipped.
			if (converter != null)
			{
				converter.Initialize(m_workspace.Services.Get<ITimeZoneService>());
			}
		}

		/// <summary>
		///     Updates the diagnostics information for this tooltip based on the state of the passed in mapHost.
		/// </summary>
		/// <param name="mapHost">A mapHost that is used to update information on this tooltip control.</param>
		public void Refresh(IMapHost mapHost)
		{
			// Any host that is not a MapHost leaves the collection and TotalItems untouched.
			m_mapHost = mapHost as MapHost;

			if (m_mapHost != null)
			{
				// Every exception is swallowed, so a failure partway leaves whatever rows were
				// added before the throw and keeps the previous TotalItems.
				try
				{
					m_diagnostics.Clear();

					// Stays 0 when the host has no map, so Y then counts only views that are not
					// MapItem instances.
					int totalItems = 0;
					IBOMap map = m_mapHost.GetMap();

					if (map != null)
					{
						totalItems = map.MapObjects.Count;

						// Map GUID
						m_diagnostics.Add(new DiagItem(TLanguage.GetString(587), map.EntityGuid.ToString("D")));

						// Map georeference
						GeoReference georef = map.GeoReference;
						// Shown only for a valid georeference, formatted with the invariant
						// culture so the text does not depend on the user's locale.
						if(georef != null && georef.IsValid)
						{
							m_diagnostics.Add(new DiagItem(TLanguage.GetString(12802), georef.ToString(System.Globalization.CultureInfo.InvariantCulture)));
						}

						// Map geolocalization
						if (!map.GeoLocalized)
						{
							m_diagnostics.Add(new DiagItem(TLanguage.GetString(12803), string.Format("{0} px/m", map.ScaleFactor.ToString("F8", System.Globalization.CultureInfo.InvariantCulture))));
						}
					}

					//MapHost ViewArea
					m_diagnostics.Add(new DiagItem(TLanguage.GetString(12804), m_mapHost.ViewArea.ToString(System.Globalization.CultureInfo.InvariantCulture)));

					//ScaleFactor
					double effectiveScaleFactor = m_mapHost.GetScaleFactor(m_mapHost.Center.Latitude);
					// A NaN scale factor at the current center latitude adds no row.
					if (!Double.IsNaN(effectiveScaleFactor))
					{
						m_diagnostics.Add(new DiagItem(TLanguage.GetString(12803), string.Format("{0} px/meters", effectiveScaleFactor.ToString("F8", System.Globalization.CultureInfo.InvariantCulture))));
					}

					//Zoom level
					if(map != null)
					{
						int zoomLevelPercent = m_mapHost.MapEngine.GetZoomLevelPercent();
						m_diagnostics.Add(new DiagItem(TLanguage.GetString(4124), string.Format("{0} / {1} ({2}%)", m_mapHost.Zoom, map.MaxZoom, zoomLevelPercent)));
					}

					//Group all entity map items by entity type for a nicer display
					Dictionary<EntityType, int> itemCountPerType = new Dictionary<EntityType, int>();

					// A host that is a MapHost but not an IMapInstance throws here and ends the
					// refresh through the empty catch.
					IList<IMapObjectView> mapItems = ((IMapInstance)mapHost).GetViews();

					foreach (EntityMapItem item in mapItems.OfType<EntityMapItem>())
					{
						// Each entity item is counted under its first supported type only; an
						// empty list throws and ends the refresh.
						EntityType entityType = item.SupportedEntityTypes[0];
						if (!itemCountPerType.ContainsKey(entityType))
						{
							itemCountPerType.Add(entityType, 0);
						}
						itemCountPerType[entityType]++;
					}

					foreach (var mapItemTypePair in itemCountPerType)
					{
						EntityTypeDefinition type = GlobalTypes.GetEntityDefinition(mapItemTypePair.Key);
						// Types without a global definition are counted but never shown.
						if (type != null)
						{
							string itemTypeName = TLanguage.GetString(type.PluralNameLowerCaseResourceID);
							m_diagnostics.Add(new DiagItem(string.Format(TLanguage.GetString(1358), itemTypeName), mapItemTypePair.Value.ToString()));
						}
					}
					//Don't offset the total number of items by the number of map items 

					int mapItemsCount = mapItems.OfType<MapItem>().Count();
					// Example: 10 map objects and 12 views of which 9 are MapItem instances give
					// totalItems 10 + (12 - 9) = 13, and TotalItems "12 / 13".
					totalItems += mapItems.Count - mapItemsCount;

					TotalItems = string.Format("{0} / {1}", mapItems.Count, totalItems);
				}
				catch (Exception)
				{
				}
			}
		}

		private void Export()
		{
			// The map name only seeds the default file name; with no host or map it is empty.
			IBOMap currentMap = m_mapHost != null ? m_mapHost.GetMap() : null;
			string mapName = (currentMap != null ? currentMap.Name : null) ?? "";

			string path = GetFilePath(mapName);
			// Cancelling the dialog returns before anything is built, so no file is written.
			if (string.IsNullOrEmpty(path))
			{
				//Abort - no file to write to
				return;
			}

			StringBuilder builder = new StringBuilder();

			builder.AppendLine("Map information");
			builder.AppendLine("------------------------------------------");

			// With no host the file still gets written, holding just the heading and closing
			// separator.
			if (m_mapHost != null)
			{
				int totalItems = 0;
				var map = m_mapHost.GetMap();
				if (map != null)
				{
					builder.AppendLine("Map ID: {0}", map.EntityGuid.ToString("D"));
					builder.AppendLine("Map Name: {0}", map.Name);
					builder.AppendLine("Is Synchronizing: {0}", map.IsSynchronizing);
					GeoReference georef = map.GeoReference;
					if (georef != null && georef.IsValid)
					{
						builder.AppendLine("Georeference: {0}", (georef).ToString());
					}

					if (!map.GeoLocalized)
					{
						// Unlike Refresh, this and the other numeric values here use the current
						// culture, so decimal separators follow the user's locale.
						builder.AppendLine("Map geolocalization: {0}", String.Format("{0} px/m", map.ScaleFactor.ToString("F8")));
					}

					// The provider name is looked up only when a provider id is set.
					if(map.ProviderId != Guid.Empty)
					{
						builder.AppendLine("Provider: {0}", MappingHelper.Instance.GetProviderName(m_proxy, map.ProviderId));
					}

					builder.AppendLine("Is map image: {0}", map.IsMapImage);
					builder.AppendLine("Crop: {0}", map.Crop);
					builder.AppendLine("DPI: {0}", map.DPI);
					builder.AppendLine("Default view: Center: {0}, ScaleFactor: {1}, ViewArea: {2}", map.DefaultView.Center, map.DefaultView.ScaleFactor, map.DefaultView.ViewArea);
					builder.AppendLine("View area: {0}", m_mapHost.ViewArea.ToString());
					double effectiveScaleFactor = m_mapHost.GetScaleFactor(m_mapHost.Center.Latitude);
					if (!Double.IsNaN(effectiveScaleFactor))
					{
						builder.AppendLine("Scale factor: {0}", String.Format("{0} px/meters", effectiveScaleFactor));
					}

					// The zoom is truncated to an integer here, whereas Refresh prints the raw
					// value plus a percentage.
					builder.AppendLine("Zoom level: {0}", String.Format("{0} / {1}", (int)m_mapHost.Zoom, map.MaxZoom));

					builder.AppendLine();
					builder.AppendLine("Hide empty layers: {0}", map.HideEmptyLayers);
					builder.AppendLine("Layers:");
					foreach (IMapLayer layer in m_mapHost.LayerManager.Layers)
					{
						builder.AppendLine("Id: {0}, DisplayName: {1}, IsDisplayable: {2}, IsPrintable: {3}, Priority: {4}, Title: {5}, Visibility: {6}, VisibilityMode: {7}", layer.Id, layer.DisplayName, layer.IsDisplayable, layer.IsPrintable, layer.Priority, layer.Title, layer.Visibility, layer.VisibilityMode);
					}

					totalItems = map.MapObjects.Count;

					builder.AppendLine();
					builder.AppendLine("Total number of object: {0}", totalItems);
					builder.AppendLine("Items count:");

					//Group all entity map items by entity type for a nicer display
					Dictionary<EntityType, int> itemCountPerType = new Dictionary<EntityType, int>();

					IList<IMapObjectView> mapItems = m_mapHost.GetViews();

					// Same per-type grouping as Refresh: the first supported type of each entity
					// item is counted, and undefined types are skipped when written.
					foreach (EntityMapItem item in mapItems.OfType<EntityMapItem>())
					{
						EntityType entityType = item.SupportedEntityTypes[0];
						if (!itemCountPerType.ContainsKey(entityType))
						{
							itemCountPerType.Add(entityType, 0);
						}
						itemCountPerType[entityType]++;
					}

					foreach (var mapItemTypePair in itemCountPerType)
					{
						EntityTypeDefinition type = GlobalTypes.GetEntityDefinition(mapItemTypePair.Key);
						if (type != null)
						{
							string itemTypeName = TLanguage.GetString(type.PluralNameLowerCaseResourceID);
							builder.AppendLine(string.Format(TLanguage.GetString(1358), itemTypeName) + ": " + mapItemTypePair.Value);
						}
					}

					builder.AppendLine("Number of MapObjectView / MapObject: {0}/{1}", mapItems.Count, map.MapObjects.Count);
					// Counts views that are Cluster instances among all current views.
					builder.AppendLine("Number of Cluster: {0}", mapItems.Count(r => r is Cluster));

					builder.AppendLine();
					builder.AppendLine("Current map object views:");

					foreach (IMapObjectView item in mapItems)
					{
						builder.AppendLine("------------- {0} -------------", item.GetType());
						builder.AppendLine("Is UIElement: {0}", item is UIElement);
						// Appends the reflected public property and field values of the view
						// beneath its type heading.
						builder.AppendLine(Walk(item));
					}
					builder.AppendLine();
					builder.AppendLine("Objects:");

					foreach (IMapObject obj in map.MapObjects)
					{
						string linkedEntityName = String.Empty;
						bool isLinkedEntityFederated = false;
						// Unlinked objects, or links the entity manager cannot resolve, are
						// written with an empty entity name and false for federation.
						if (obj.Link.HasValue)
						{
							IBOEntity ent = m_proxy.EntityManager.GetEntity<IBOEntity>(obj.Link.Value);
							if (ent != null)
							{
								linkedEntityName = ent.Name;
								isLinkedEntityFederated = ent.IsFederated;
							}
						}
						builder.AppendLine("Guid: {0}, Long: {1}, Lat: {2}, IsClusterable: {3}, Map: {4}, LinkedEntity: {5}, IsLinkedEntityFederated: {6}", obj.Guid, obj.Longitude, obj.Latitude, obj.IsClusterable, obj.Map, linkedEntityName, isLinkedEntityFederated);
						builder.AppendLine("Data: {0}", obj.Data);
					}
				}
			}

			builder.AppendLine("------------------------------------------");

			// Overwrites any existing file at the chosen path.
			File.WriteAllText(path, builder.ToString());
		}

		private string GetFilePath(string mapName)
		{
			// Proposes "<map name> Data.txt" and restricts the dialog to text files.
			SaveFileDialog saveFile = new SaveFileDialog
			{
				FileName = mapName + " Data",
				DefaultExt = ".txt",
				Filter = "Text documents (.txt)|*.txt",
			};

			// Show save file dialog box
			bool? dialogResult = saveFile.ShowDialog();

			// Process save file dialog box results
			if (dialogResult.HasValue && dialogResult.Value)
			{
				return saveFile.FileName;
			}

			return null;
		}

		private string Walk(object o)
		{
			// Builds one block of the object's public properties followed by one of its public
			// fields, both starting at indent 0.
			StringBuilder result = new StringBuilder();

			Type t = o.GetType();
			result.AppendLine(PrintProperties(o, 0));
			result.AppendLine(PrintFields(o, 0));

			return result.ToString();
		}

		String PrintProperties(object obj, int indent)
		{
			// Null values, including those from failing getters, produce an empty string, which
			// ends the recursion at that branch.
			if (obj == null) return "";
			StringBuilder result = new StringBuilder();
			string indentString = new string(' ', indent);
			Type objType = obj.GetType();
			PropertyInfo[] properties = objType.GetProperties();
			foreach (PropertyInfo property in properties)
			{
				object propValue;
				// A getter that throws is treated as returning null, so one failing property does
				// not stop the dump.
				try
				{
					propValue = property.GetValue(obj, null);
				}
				catch
				{
					propValue = null;
				}

				// List items are printed by recursing at three more spaces without a heading for
				// the list property itself.
				if (propValue is System.Collections.IList)
				{
					foreach (var item in ((System.Collections.IList)propValue))
					{
						result.AppendLine(PrintProperties(item, indent + 3));
					}
				}
				else if (property.PropertyType.Assembly == objType.Assembly)
				{
					result.AppendLine("{0}{1}:", indentString, property.Name);
					result.AppendLine(PrintProperties(propValue, indent + 2));
				}
				else
				{
					// Every other property is printed on one line using the value's own ToString.
					result.AppendLine("{0}{1}: {2}", indentString, property.Name, propValue);
				}
			}
			return result.ToString();
		}

		String PrintFields(object obj, int indent)
		{
			// Mirrors PrintProperties for public fields, with the same indent steps and null
			// handling.
			if (obj == null) return "";
			StringBuilder result = new StringBuilder();
			string indentString = new string(' ', indent);
			Type objType = obj.GetType();
			FieldInfo[] fields = objType.GetFields();
			foreach (FieldInfo field in fields)
			{
				// Unlike property getters, field reads are not guarded, so an exception here
				// propagates to the caller.
				object fieldValue = field.GetValue(obj);
				if (fieldValue is System.Collections.IList)
				{
					foreach (var item in ((System.Collections.IList)fieldValue))
					{
						result.AppendLine(PrintFields(item, indent + 3));
					}
				}
				else if (field.FieldType.Assembly == objType.Assembly)
				{
					result.AppendLine("{0}{1}:", indentString, field.Name);
					result.AppendLine(PrintFields(fieldValue, indent + 2));
				}
				else
				{
					result.AppendLine("{0}{1}: {2}", indentString, field.Name, fieldValue);
				}
			}
			return result.ToString();
		}

		private void OnExportMapDataButtonClick(object sender, RoutedEventArgs e)
		{
			Export();
		}

		#endregion

		/// <summary>
		/// Immutable header and value pair used as one row of the diagnostics list.
		/// </summary>
		public sealed class DiagItem
		{
			public string Header { get; private set; }
			public string Value { get; private set; }

			public DiagItem(string header, string value)
			{
				Header = header;
				Value = value;
			}

			public override string ToString()
			{
				// Produces "Header: Value", which is the text a plain binding or copy of a row
				// shows.
				return string.Format("{0}: {1}", Header, Value);
			}
		}
	}

	[ValueConversion(typeof(bool), typeof(FontWeight))]
	internal sealed class FontWeighConverter : IValueConverter
	{
		#region IValueConverter Members

		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Only a boxed true gives bold; false, null and any non-bool value give normal weight.
			if (value is bool && (bool)value)
				return FontWeights.Bold;
			return FontWeights.Normal;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// The converter is one-way; any attempt to convert back throws.
			throw new NotSupportedException();
		}

		#endregion
	}
}
