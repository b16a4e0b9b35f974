/*
 * Fills a read-only contact list for the home page: three fixed localized web links first, then
 * entries read from an XML file beside the executing assembly, preferring one named for the
 * current culture. Clicked links are started as a process from their absolute URI; when that
 * fails, the error is traced through the workspace's diagnostic service if one is available, and a
 * message box is shown. The workspace is used only for that diagnostic lookup.
 */
namespace Lantedor.Platform.Windows.Controls.HomePage
{
    using System;
    using System.Collections.ObjectModel;
    using System.Diagnostics;
    using System.IO;
    using System.Reflection;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Navigation;
    using System.Xml.Serialization;
    using Lantedor.Epsilon.Common.Interfaces.Workspace;
    using Lantedor.Sentinel.Resources;
    using Lantedor.Synergis.Common.Interfaces.Services;
    using Lantedor.Windows;
    using Lantedor.Windows.Controls;
    using Lantedor.Workspace;
    using IWorkspace = Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace;

    /// <summary>
    /// Interaction logic for ContactControl.xaml
    /// </summary>
    public partial class ContactControl : UserControl
    {
        /// <summary>
        /// Only this class adds to this list; the public Contacts view is read-only and keeps
        /// insertion order.
        /// </summary>
        private readonly ObservableCollection<Contact> m_contacts = new ObservableCollection<Contact>();

        /// <summary>
        /// Together with FileName these form the file names, e.g. culture "fr-FR" gives
        /// "Contact.fr-fr.xml" and the fallback "Contact.xml".
        /// </summary>
        private const string FileExtension = "xml";
        private const string FileName = "Contact";

        private IWorkspace m_workspace;

        /// <summary>
        /// Initializes a new instance of the <see cref="ContactControl"/> class.
        /// </summary>
        public ContactControl(IWorkspace workspace)
        {
            // Created before InitializeComponent so the collection already exists when the XAML is
            // loaded.
            Contacts = new ReadOnlyObservableCollection<Contact>(m_contacts);

            InitializeComponent();

            m_workspace = workspace;

            // Fills the list during construction, so the contacts are present once the control is
            // built.
            Initialize();
        }

        /// <summary>
        /// Gets the contacts.
        /// </summary>
        public ReadOnlyObservableCollection<Contact> Contacts { get; }

        /// <summary>
        /// Handles the  <see cref="Hyperlink.RequestNavigate"/> event.
        /// </summary>
        private void OnLinkClick(object sender, RequestNavigateEventArgs e)
        {
            try
            {
                Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
                // Handled is set only when the process started without throwing.
                e.Handled = true;
            }
            catch (Exception exception)
            {
                // Both the workspace and the service are optional; if either is missing, tracing
                // is skipped but the message box still appears.
                IDiagnosticService diagnosticService = m_workspace?.Services.Get<IDiagnosticService>();
                diagnosticService?.Trace("Error occurred while processing the link", exception);
                EmoMessageBox.Show(TLanguage.GetString(13805), exception.Message, TLanguage.GetString(19), EmoMessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Gets the path of an XML file containing the contacts.
        /// </summary>
        private static string GetFilePath()
        {
            // A null directory skips both lookups and the method returns null.
            string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            if (path != null)
            {
                // The culture name is lower-cased before it is put into the file name.
                string cultureName = TLanguage.CurrentCulture.Name.ToLower();
                string filePath = Path.Combine(path, $"{FileName}.{cultureName}.{FileExtension}");
                if (File.Exists(filePath))
                {
                    return filePath;
                }

                // Fallback to non localized version.
                filePath = Path.Combine(path, $"{FileName}.{FileExtension}");
                // Reached only when no culture-specific file exists.
                if (File.Exists(filePath))
                {
                    return filePath;
                }
            }

            // Null means no file was found; InsertXmlContacts then adds nothing.
            return null;
        }

        /// <summary>
        /// Initializes the contact list.
        /// </summary>
        private void Initialize()
        {
            // The default links go in first, so they always lead the list ahead of any XML
            // entries.
            InsertDefaultContacts();
            InsertXmlContacts();
        }

        /// <summary>
        /// Insert default <see cref="Contact"/>.
        /// </summary>
        private void InsertDefaultContacts()
        {
            m_contacts.Add(new Contact(TLanguage.GetString(8939), "https://portal.vendor.example/", ContactType.Link));
            m_contacts.Add(new Contact(TLanguage.GetString(8940), "https://portal.vendor.example/support/Forum/", ContactType.Link));
            m_contacts.Add(new Contact(TLanguage.GetString(15300), "https://docs.vendor.example/", ContactType.Link));
        }

        /// <summary>
        /// Insert <see cref="Contact"/>'s lists with xml file info.
        /// </summary>
        private void InsertXmlContacts()
        {
            // Any failure, such as unreadable or malformed XML, is swallowed; the default links
            // stay in the list.
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(ContactsXml));

                string filePath = GetFilePath();
                if (filePath != null)
                {
                    using (StreamReader reader = new StreamReader(filePath))
                    {
                        ContactsXml xml = (ContactsXml)serializer.Deserialize(reader);

                        foreach (Contact contact in xml.Contacts)
                        {
                            // Entries with an empty Key or Value are skipped; an entry without a
                            // Type element keeps the enum default, Text.
                            if (!string.IsNullOrEmpty(contact.Key) &&
                                !string.IsNullOrEmpty(contact.Value))
                            {
                                m_contacts.Add(contact);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Xml is missing, or the format is bad
            }
        }
    }
}
