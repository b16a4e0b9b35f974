using System;
using System.Collections.Specialized;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Media;

using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Interfaces.Contents;
using Lantedor.Synergis.Common.Interfaces.Serialization.DragDrop;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Synergis.Common.Interfaces.Tiles;
using Lantedor.Synergis.Tiles;
using Lantedor.Workspace;
using Lantedor.Workspace.Pages;
using Lantedor.Windows.Controls;
using IWorkspace = Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace;

namespace Lantedor.Synergis.Tiles.Helpers
{
    /// <summary>
    /// Packs and unpacks tile drag/drop data. Each reader catches COMException because data from
    /// other applications can throw when a format is read, and it then returns whatever was found
    /// so far.
    /// </summary>
    public static class DragDropHelper
    {
        /// <summary>
        /// Build the drag drop data object containing tile content
        /// </summary>
        public static DataObject BuildDataObject(IWorkspace workspace, ITileContentGroup content, DependencyObject dragSource)
        {
            DataObject data = new DataObject();

            // Stays empty when there is no workspace, no content or no serialization service, so
            // the text formats then carry an empty string.
            string serializedContent = string.Empty;
            

            if (workspace != null)
            {
                if (content != null)
                {
                    var serializationService = workspace.Services.Get<ISerializationDragDropService>();
                    if (serializationService != null)
                    {
                        serializedContent = serializationService.Serialize(content);
                    }
                }

                //Keep track in on which layout the drag is performed.
                var home = workspace.ActiveMonitor.ActivePage;
                if(home != null)
                {
                    // The page is held weakly so a data object kept after the drag does not keep
                    // the page alive. It is stored under the typeof(ITileLayout) key even though
                    // the value is a WeakReference<IPage>; ExtractSourceLayout reads it back with
                    // the same key and cast.
                    WeakReference<IPage> spyHome = new WeakReference<IPage>(home);
                    data.SetData(typeof(ITileLayout), spyHome);
                }
            }

            if(content != null)
            {
                // The /xmldrag switch is matched case-insensitively anywhere in the command line.
                // It replaces the object format with the serialized string.
                if (!Environment.CommandLine.ToLower().Contains("/xmldrag"))
                {
                    // Set format with our own internal format
                    data.SetData(content);
                }
                else
                {
                    //This format exists to facilitate testing by exposing the xml data
                    data.SetData(serializedContent);
                }

                // Set format with text representation
                data.SetText(serializedContent, TextDataFormat.Text);
                // Set format with text in Unicode representation
                data.SetText(serializedContent, TextDataFormat.UnicodeText);
                // Set format with OEM text representation
                data.SetData(DataFormats.OemText, serializedContent);
            }
            // Keep the source of the drag
            data.SetData(DragSourceFormat, dragSource);


            return data;
        }

        /// <summary>
        /// Extract the drag/drop source content from the specified drag/drop data.
        /// </summary>
        public static ITileContentGroup ExtractContent(IWorkspace workspace, IDataObject data)
        {
            // With no workspace or no data there is nothing to build from, so null is returned
            // rather than an exception thrown.
            if (workspace == null || data == null)
            {
                return null;
            }

            ITileContentGroup content = null;
            try
            {
                // The raw value of the first matching format goes to the content builder when it
                // is not already a content group, for example a Guid or a string.
                string format = GetDraggableFormat(data);
                if (!string.IsNullOrEmpty(format))
                {
                    object obj = data.GetData(format);

                    content = obj as ITileContentGroup;

                    // try to build a valid tile content from the drop data
                    if (content == null)
                    {
                        var builder = workspace.Services.Get<ITileContentBuilderService>();
                        if (builder != null)
                        {
                            content = builder.Build(obj);
                        }
                    }
                }
                // Fallback when no known format matched or the builder returned null. A file drop
                // list is tried first, and any other DataObject is handed whole to the builder.
                if(content == null)
                {
                    var dataObject = data as DataObject;
                    if (dataObject != null)
                    {
                        if (dataObject.ContainsFileDropList())
                        {
                            StringCollection filenames = dataObject.GetFileDropList();
                            // Zero or several files reject the drop instead of building from the
                            // first file.
                            if (filenames.Count != 1)
                            {
                                return null;
                            }
                            var dragSource = new ShellDraggedFile(filenames[0]);

                            var builder = workspace.Services.Get<ITileContentBuilderService>();
                            if (builder != null)
                            {
                                content = builder.Build(dragSource);
                            }
                        }
                        else
                        {
                            var builder = workspace.Services.Get<ITileContentBuilderService>();
                            if (builder != null)
                            {
                                content = builder.Build(dataObject);
                            }
                        }
                    }
                }
            }
            catch (COMException)
            {
                // some applications (word in this case) make the drop source
                // complain about VS_E_MRU_LOAD_FAILED COM exception
            }

            // The only valid source for drag/drop are IMultiTileContent
            if (content is IMultiTileContent)
            {
                IMultiTileContent multitileContent = content as IMultiTileContent;
                // A multi-content with more than one item, or a whole layout content, is rejected.
                // A single-item multi-content and any other content pass through.
                if(multitileContent.Contents.Count > 1 || multitileContent is ITileLayoutContent)
                {
                    return null;
                }
            }

            return content;
        }

        /// <summary>
        /// Extract the drag/drop source from the specified drag/drop data.
        /// This method allow to know where the drag/drop have been initiated (the sender, the drag source).
        /// Useful if you want to differentiate the same drag/drop from multiple places
        /// </summary>
        public static DependencyObject ExtractDragSource(IDataObject data)
        {
            DependencyObject dragSource = null;
            if (data != null)
            {
                try
                {
                    // Null when the entry is missing or is not a DependencyObject.
                    dragSource = data.GetData(DragSourceFormat) as DependencyObject;
                }
                catch (COMException)
                {
                    // some applications (word in this case) make the drop source
                    // complain about VS_E_MRU_LOAD_FAILED COM exception
                }
            }
            return dragSource;
        }


        /// <summary>
        /// Extract the layout where the source content was if the source content was from a layout.
        /// </summary>
        public static ITileLayout ExtractSourceLayout(IDataObject data)
        {
            ITileLayout layout = null;
            if (data != null)
            {
                try
                {
                    if (data.GetData(typeof(ITileLayout)) is WeakReference<IPage> spyHome && 
                        spyHome.TryGetTarget(out IPage page))
                    {
                        // The layout is the one the page displays at drop time. It is null if the
                        // page has been collected or is not an ITileLayoutHost.
                        if (page is ITileLayoutHost host)
                        {
                            layout = host.DisplayedLayout;
                        }
                    }
                }
                catch (COMException)
                {
                    // some applications (word in this case) make the drop source
                    // complain about VS_E_MRU_LOAD_FAILED COM exception
                }
            }
            return layout;
        }

        /// <summary>
        /// Returns the supported drag/drop format.
        /// </summary>
        public static string GetDraggableFormat(IDataObject data)
        {
            // Unlike the Extract methods, a null argument throws here.
            if (data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }

            // Formats are tried in the order the data object reports them, and the first match
            // wins.
            foreach (string format in data.GetFormats())
            {
                try
                {
                    // Format names with no type known to the TypeStore are skipped.
                    Type type = TypeStore.Instance.Get(format);
                    if (type == null)
                    {
                        continue;
                    }

                    if (type.IsImplementationOf(typeof(ITileContentGroup)))
                    {
                        return format;
                    }
                    if (type == typeof(Guid))
                    {
                        return format;
                    }
                    if (type == typeof(string))
                    {
                        return format;
                    }
                }
                catch (Exception ex)
                {
                    // A failure on one format is shown to the user and the loop moves on to the
                    // next format.
                    EmoMessageBox.ShowException(ex);
                }
            }
            return null;
        }

        /// <summary>
        /// Return true if the specified ctl is a valid drag/drop target for the specified drag source
        /// </summary>
        public static bool IsValidDragSource(DependencyObject ctl, DependencyObject dragSource)
        {
            // Prevent dropping onto yourself or your children
            // A null drag source is always accepted.
            if (dragSource != null)
            {
                var iter = dragSource;
                // Walks from the drag source up its visual parents. ctl is rejected if it is the
                // source itself or any ancestor of it.
                while (iter != null)
                {
                    if (iter == ctl)
                    {
                        return false;
                    }
                    iter = VisualTreeHelper.GetParent(iter);
                }
            }
            return true;
        }


        /// <summary>
        /// Written by BuildDataObject and read by ExtractDragSource; both must use this same name.
        /// </summary>
        internal const string DragSourceFormat = "DragSource";
    }
}
