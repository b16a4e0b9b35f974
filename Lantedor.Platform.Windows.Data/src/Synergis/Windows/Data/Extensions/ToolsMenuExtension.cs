using Lantedor.Utils;
using Lantedor.Windows.Data.IconHelper;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Interfaces.Security;
using System.Xml.Serialization;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Lantedor.Synergis.Windows.Data.Extensions
{
    /// <summary>
    /// Extensions added in tool menu.
    /// </summary>
    [Serializable]
    [XmlRoot("Extension")]
    public class ToolsMenuExtension
    {
        /// <summary>
        /// Null means not loaded yet or the last attempt found nothing, so IconSource retries on
        /// every read while it stays null.
        /// </summary>
        private ImageSource m_iconSource;
        private Size m_iconSize = new Size(16, 16);

        /// <summary>
        /// Gets Arguments with variables replaced (command line arguments).
        /// </summary>
        [XmlIgnore]
        public string AdaptedArguments { get; private set; }

        /// <summary>
        /// Gets FileName with variables replaced (executable).
        /// </summary>
        [XmlIgnore]
        public string AdaptedFileName { get; private set; }

        /// <summary>
        /// Gets Icon with variables replaced.
        /// </summary>
        [XmlIgnore]
        public string AdaptedIcon { get; private set; }

        /// <summary>
        /// Entry name.
        /// </summary>
        [XmlElement("Name")]
        public string Name { get; set; }

        /// <summary>
        /// Executable.
        /// </summary>
        [XmlElement("FileName")]
        public string FileName { get; set; }

        /// <summary>
        /// Command line arguments.
        /// </summary>
        [XmlElement("Arguments")]
        public string Arguments { get; set; }

        /// <summary>
        /// Icon (Most popular programs have beautiful icon).
        /// </summary>
        [XmlElement("Icon")]
        public string Icon { get; set; }

        /// <summary>
        /// Gets the iconSource (Most popular programs have beautiful icon).
        /// </summary>
        [XmlIgnore]
        public ImageSource IconSource
        {
            get
            {
                if (m_iconSource == null)
                {
                    // Any failure in decoding or extraction is swallowed and the property returns
                    // null, so this getter does not throw from this block.
                    try
                    {
                        // IsValid checks only Name, so an entry without a name never gets an icon,
                        // even when its executable exists.
                        if (IsValid)
                        {
                            BitmapDecoder decoder = null;

                            // The adapted values stay null until Initialize runs, and File.Exists
                            // returns false for null, so no icon loads before then. An explicit
                            // Icon takes precedence over the executable's own icon.
                            if (!string.IsNullOrEmpty(AdaptedIcon))
                            {
                                // The Uri constructor needs an absolute path or URI. A string it
                                // cannot parse throws and is caught below.
                                decoder = BitmapDecoder.Create(new Uri(AdaptedIcon), BitmapCreateOptions.None, BitmapCacheOption.Default);
                            }
                            else if (File.Exists(AdaptedFileName))
                            {
                                // Only the first icon resource of the executable is used.
                                var icons = IconHelper.ExtractAllIcons(AdaptedFileName);
                                if (icons.Count > 0)
                                {
                                    //We need to create a stream that will not be closed by a using block. BitmapCacheOption.Default should be fully cached.
                                    var iconStream = new MemoryStream();
                                    icons[0].Save(iconStream);
                                    // Save leaves the position at the end and the decoder reads
                                    // from the current position, so the stream is rewound first.
                                    iconStream.Seek(0, SeekOrigin.Begin);
                                    decoder = new IconBitmapDecoder(iconStream, BitmapCreateOptions.None, BitmapCacheOption.Default);
                                }
                            }

                            if (decoder != null)
                            {
                                BitmapFrame bestFrame = null;

                                //Try to get the best size
                                foreach (var frame in decoder.Frames)
                                {
                                    // Strictly greater keeps the first of equally tall frames. For
                                    // example, frames of 16, 32 and 32 pixels give the first
                                    // 32-pixel one.
                                    if (bestFrame == null || frame.PixelHeight > bestFrame.PixelHeight)
                                    {
                                        bestFrame = frame;
                                    }
                                }

                                if (bestFrame != null)
                                {
                                    //If there are multiple icon of the same size, let's pick the one with the greater DpiY
                                    foreach (var frame in decoder.Frames)
                                    {
                                        if (frame != null && frame.DpiY > bestFrame.DpiY)
                                        {
                                            bestFrame = frame;
                                        }
                                    }
                                }

                                if (bestFrame != null)
                                {
                                    m_iconSource = bestFrame;
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }
                return m_iconSource;
            }
        }

        /// <summary>
        /// Gets or sets the size of the icon.
        /// </summary>
        [XmlIgnore]
        public Size IconSize
        {
            get
            {
                return m_iconSize;
            }
            set
            {
                m_iconSize = value;
            }
        }

        /// <summary>
        /// True if entry is valid.
        /// </summary>
        [XmlIgnore]
        public bool IsValid
        {
            get
            {
                if (string.IsNullOrEmpty(Name))
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Gets the tool's workspace
        /// </summary>
        [XmlIgnore]
        public IWorkspace Workspace { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:ToolsMenuExtension"/> class.
        /// </summary>
        public ToolsMenuExtension()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:ToolsMenuExtension"/> class.
        /// </summary>
        /// <param name="name">The entry name.</param>
        /// <param name="fileName">Full path to the extension file.</param>
        public ToolsMenuExtension(string name, string fileName)
            : this(name, fileName, null, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:ToolsMenuExtension"/> class.
        /// </summary>
        /// <param name="name">The entry name.</param>
        /// <param name="fileName">Full path to the extension file.</param>
        /// <param name="arguments">The command line arguments.</param>
        public ToolsMenuExtension(string name, string fileName, string arguments)
            : this(name, fileName, arguments, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:ToolsMenuExtension"/> class.
        /// </summary>
        /// <param name="name">The entry name.</param>
        /// <param name="fileName">Full path to the extension file.</param>
        /// <param name="arguments">The command line arguments.</param>
        /// <param name="icon">Full path to the icon file .</param>
        public ToolsMenuExtension(string name, string fileName, string arguments, string icon)
        {
            Name = name;
            FileName = fileName;
            Arguments = arguments;
            Icon = icon;
        }

        /// <summary>
        /// Called to initialize the extension when the workspace is loaded.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        public void Initialize(IWorkspace workspace)
        {
            Workspace = workspace;

            // All three values are adapted here so the service can check the executable and the
            // icon can load.
            AdaptedFileName = Adapt(workspace, FileName);
            AdaptedArguments = Adapt(workspace, Arguments);
            AdaptedIcon = Adapt(workspace, Icon);
        }

        /// <summary>
        /// Launches the extension.
        /// </summary>
        public bool Execute()
        {
            try
            {
                // Recomputed on each launch so the variables reflect the login at launch time. The
                // icon keeps the values from Initialize.
                AdaptedArguments = Adapt(Workspace, Arguments);
                AdaptedFileName = Adapt(Workspace, FileName);
                ProcessStartInfo info = new ProcessStartInfo(AdaptedFileName, AdaptedArguments);
                // With the default shell execute, the file name may also be a document or URL.
                // Process.Start returns null when no new process was started, for instance when an
                // existing one handled the request.
                Process process = Process.Start(info);
                return process != null;
            }
            catch
            {
                // Any start failure, such as a missing file or denied access, is reported as false
                // instead of being thrown.
                return false;
            }
        }

        /// <summary>
        /// Adapts the specified path.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        /// <param name="path">The path.</param>
        /// <returns></returns>
        private string Adapt(IWorkspace workspace, string path)
        {
            string fullPath = PathHelper.BuildFullPath(path);

            // Without a workspace, or when the text has no %, the result of BuildFullPath comes
            // back unchanged.
            if (workspace != null && !string.IsNullOrEmpty(fullPath) && fullPath.Contains("%"))
            {
                // Each key ends with %, so %Directory% never matches inside %DirectoryPort% and
                // the replacement order does not matter.
                var variables = new Dictionary<string, Func<IWorkspace, string>>
                {
                    {"%Directory%", RetrieveDirectory},
                    {"%DirectoryPort%", RetrieveDirectoryPort},
                    {"%Username%", RetrieveUsername}
                };

                foreach (var variable in variables)
                {
                    // Every retriever runs once any % is present, even for tokens the text lacks,
                    // and its exceptions reach the caller. Replace is case-sensitive, so
                    // %username% stays literal. A null value removes the token.
                    fullPath = fullPath.Replace(variable.Key, variable.Value.Invoke(workspace));
                }
            }

            return fullPath;
        }

        /// <summary>
        /// Retrieves the directory endpoint for the current session
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        /// <returns>The directory endpoint.</returns>
        private string RetrieveDirectory(IWorkspace workspace)
        {
            return workspace.Proxy.Login.ActualDirectoryEndpoint;
        }

        /// <summary>
        /// Retrieves the directory port for the current session
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        /// <returns>The directory port.</returns>
        private string RetrieveDirectoryPort(IWorkspace workspace)
        {
            return workspace.Proxy.Login.DirectoryPort.ToString();
        }

        /// <summary>
        /// Retrieves the username for the current session
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        /// <returns>Current username if available, otherwise a null value</returns>
        private string RetrieveUsername(IWorkspace workspace)
        {
            // Stays null when the session has no credentials, which makes Adapt remove %Username%
            // from the text.
            string username = null;
            ILoginCredential credential = workspace.Proxy.Login.UserCredentials;
            if(credential != null)
            {
                username = credential.TryGetUsername();
            }
            return username;
        }
    }
}
