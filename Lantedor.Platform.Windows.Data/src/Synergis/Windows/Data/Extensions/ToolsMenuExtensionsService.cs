using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows;
using System.Xml.Serialization;
using Lantedor.Workspace;
using System;

namespace Lantedor.Synergis.Windows.Data.Extensions
{
    /// <summary>
    /// Provides a service for the tools menu extensions.
    /// </summary>
    public sealed class ToolsMenuExtensionsService : IWorkspaceExtension
    {
        #region Constants
        private const string FileName = "ToolsMenuExtensions.xml";
        #endregion

        #region Fields
        private List<ToolsMenuExtension> m_extensions;
        #endregion
        #region Properties

        #region Public properties

        /// <summary>
        /// Gets the workspace
        /// </summary>
        public IWorkspace Workspace { get; private set; }

        /// <summary>
        /// Gets or sets the file path.
        /// </summary>
        public string FilePath { get; set; }
        #endregion

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolsMenuExtensionsService"/> class.
        /// </summary>
        public ToolsMenuExtensionsService()
        {
            // Defaults to the executable's folder. Changing FilePath after the first successful
            // retrieve has no effect, because the cached list is returned from then on.
            FilePath = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, ToolsMenuExtensionsService.FileName);
        }
        #endregion

        #region Methods

        #region Public methods

        #region IWorkspaceExtension methods

        /// <summary>
        /// Initializes this item.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        public void Initialize(IWorkspace workspace)
        {
            if (workspace == null)
            {
                throw new ArgumentNullException("workspace");
            }

            Workspace = workspace;
        }

        #endregion

        #region Retrieve

        /// <summary>
        /// Begins the retrieve.
        /// </summary>
        /// <param name="callback">The callback.</param>
        /// <param name="state">The state.</param>
        /// <returns></returns>
        public IAsyncResult BeginRetrieve(AsyncCallback callback, Object state)
        {
            AsyncResult<IList<ToolsMenuExtension>> ar = new AsyncResult<IList<ToolsMenuExtension>>(callback, state);

            // After one successful load, every call completes synchronously from the cache. A
            // failed load is not cached and is retried on the next call.
            if (m_extensions != null)
            {
                ar.Complete(m_extensions);
            }
            else
            {
                WaitCallback work = delegate(object stateObj)
                {
                    try
                    {
                        IList<ToolsMenuExtension> loaded = Load();
                        if (loaded != null)
                        {
                            // The cache holds its own copy of the loaded list.
                            m_extensions = new List<ToolsMenuExtension>(loaded);
                            ar.Complete(loaded);
                        }
                        else
                        {
                            // A missing or unreadable file yields an empty list rather than an
                            // error.
                            ar.Complete(new List<ToolsMenuExtension>());
                        }
                    }
                    catch (Exception e)
                    {
                        ar.Complete(e);
                    }
                };
                // Reading and deserializing the file run on a thread-pool thread, off the caller's
                // thread.
                ThreadPool.QueueUserWorkItem(work);

            }
            return ar;
        }

        /// <summary>
        /// Ends the retrieve.
        /// </summary>
        /// <param name="ar">The Async Result.</param>
        /// <returns></returns>
        public IList<ToolsMenuExtension> EndRetrieve(IAsyncResult ar)
        {
            // Blocks until the load completes.
            ar.AsyncWaitHandle.WaitOne();
            IList<ToolsMenuExtension> extensions = ((AsyncResult<IList<ToolsMenuExtension>>)ar).Result;
            // A new list is returned so callers can change it without touching the cache. The
            // extension objects themselves are shared.
            return new List<ToolsMenuExtension>(extensions);
        }

        #endregion

        #endregion

        #region Private methods

        /// <summary>
        /// Loads the extensions from the file.
        /// </summary>
        private IList<ToolsMenuExtension> Load()
        {
            // Without a file, a template with one empty entry is written for operators to fill in.
            // That entry is dropped below because its file name is empty. If the write fails, the
            // reader throws and the catch returns null.
            if (!File.Exists(FilePath))
            {
                Save();
            }

            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(List<ToolsMenuExtension>));
                using (StreamReader reader = new StreamReader(FilePath))
                {
                    IList<ToolsMenuExtension> items = (serializer.Deserialize(reader) as IList<ToolsMenuExtension>);

                    if (items != null)
                    {
                        //Create a list of valid menu items
                        for (int i = 0; i < items.Count; i++)
                        {
                            // An exception from any entry, including from Initialize, lands in the
                            // catch below and discards the whole list.
                            ToolsMenuExtension item = items[i];

                            //Initialize the extension
                            item.Initialize((Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace)Workspace);

                            //Check if the file actually exists, if no, remove it
                            string executable = item.AdaptedFileName;
                            if (string.IsNullOrEmpty(executable) || !File.Exists(executable))
                            {
                                // The i-- undoes the index shift caused by RemoveAt, so the next
                                // entry is not skipped. Entries without a Name are kept when their
                                // executable exists.
                                items.RemoveAt(i--);
                            }
                        }
                    }
                    return items;
                }
            }
            catch
            {
                //Ignore corrupted files.
            }

            return null;
        }

        /// <summary>
        /// Saves a default extensions file.
        /// </summary>
        private void Save()
        {
            List<ToolsMenuExtension> settings = new List<ToolsMenuExtension>();

            // Fill the array with an empty entry
            ToolsMenuExtension extension = new ToolsMenuExtension(string.Empty, string.Empty, string.Empty);
            settings.Add(extension);

            // Save the array into xml
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(List<ToolsMenuExtension>));
                // Passing false overwrites any existing file instead of appending to it.
                using (StreamWriter writer = new StreamWriter(FilePath, false, Encoding.UTF8))
                {
                    serializer.Serialize(writer, settings);
                }
            }
            catch
            {
                //We can't save the settings.
            }
        }

        #endregion

        #endregion
    }
}
