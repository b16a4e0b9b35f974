/*
 * Lists server certificates in a filterable view and exports the chosen one in either of two ways:
 * as JSON text from SecurityTokenBuilder placed on the clipboard, or as a DER-encoded .crt file
 * saved through a file dialog. Ctrl+C on the list copies straight to the clipboard. The
 * CopyToClipboard command instead rebuilds a shared context menu whose two entries call
 * DownloadCertificate or CopyCertificateToClipboard through OnMenuItemClick. The search filter is
 * set on the default collection view of ServerCertificateItems, so every binding that uses that
 * default view sees the same filtering.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using Lantedor.Platform.Security.Utilities;
using Lantedor.Sentinel.Resources;
using Lantedor.Windows.Controls;
using DialogResult = System.Windows.Forms.DialogResult;
using SaveFileDialog = System.Windows.Forms.SaveFileDialog;

namespace Lantedor.Platform.Windows.Controls.Authentication
{
    public partial class CertificateList : UserControl
    {
        /// <summary>
        /// OnCopyToClipboardExecuted builds and opens the export menu only when the command
        /// parameter is a ServerCertificateItem.
        /// </summary>
        public static readonly RoutedUICommand CopyToClipboardCommand = new RoutedUICommand("Copy to clipboard", "CopyToClipboard", typeof(CertificateList));

        /// <summary>
        /// Defaults to empty, which OnSearchChanged treats as no filter; null is treated the same
        /// way.
        /// </summary>
        public static readonly DependencyProperty SearchFilterProperty = DependencyProperty.Register(nameof(SearchFilter), typeof(string), typeof(CertificateList), new PropertyMetadata(""));
        public static readonly DependencyProperty IsTinyProperty = DependencyProperty.Register(nameof(IsTiny), typeof(bool), typeof(CertificateList), new PropertyMetadata(false));

        public string SearchFilter
        {
            get => (string)GetValue(SearchFilterProperty);
            set => SetValue(SearchFilterProperty, value);
        }

        public bool IsTiny
        {
            get => (bool)GetValue(IsTinyProperty);
            set => SetValue(IsTinyProperty, value);
        }

        /// <summary>
        /// Filtering hides items through the default collection view, so hidden items stay in this
        /// collection.
        /// </summary>
        public ObservableCollection<ServerCertificateItem> ServerCertificateItems { get; } = new ObservableCollection<ServerCertificateItem>();
        
        /// <summary>
        /// One menu is reused for every export request; its items are cleared and rebuilt, and its
        /// items panel is set again, each time the copy command runs.
        /// </summary>
        private readonly ContextMenu m_exportCertificateContextMenu = new ContextMenu();

        public CertificateList()
        {
            InitializeComponent();
        }

        #region Event handler

        /// <summary>
        /// Rebuilds the view filter from the current SearchFilter on each call. Matching is a
        /// case-insensitive substring test on each item's ToString(), so with filter "abc" an item
        /// whose text is "Server-ABC-01" stays visible.
        /// </summary>
        private void OnSearchChanged(object sender, EventArgs e)
        {
            var view = CollectionViewSource.GetDefaultView(ServerCertificateItems);
            if (!string.IsNullOrEmpty(SearchFilter))
            {
                // The lambda reads SearchFilter each time the view evaluates it, not once when the
                // lambda is created.
                view.Filter = o => o.ToString().IndexOf(SearchFilter, StringComparison.OrdinalIgnoreCase) != -1;
            }
            else
            {
                // A null filter removes filtering, so every item shows again.
                view.Filter = null;
            }
        }

        /// <summary>
        /// Builds the two export entries through CreateRootMenuItem, moves them into the shared
        /// context menu, and opens that menu below the element that raised the command; the event
        /// is marked handled whatever the parameter was.
        /// </summary>
        private void OnCopyToClipboardExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Parameter is ServerCertificateItem certificate)
            {
                m_exportCertificateContextMenu.Items.Clear();

                var rootMenuItem = CreateRootMenuItem(certificate);
                // The entries are copied to a list and removed from the root item first, because a
                // WPF element can have only one logical parent, and adding it to the context menu
                // while it is still inside the root would throw.
                var items = rootMenuItem.Items.OfType<FrameworkElement>().ToList();
                rootMenuItem.Items.Clear();

                foreach (var list in items)
                {
                    m_exportCertificateContextMenu.Items.Add(list);
                    
                }
                
                // When the menu is already open, its items are still rebuilt, but its placement is
                // left as it is.
                if (m_exportCertificateContextMenu.Items.Count > 0 && !m_exportCertificateContextMenu.IsOpen)
                {
                    // Open Automatically the menu
                    m_exportCertificateContextMenu.PlacementTarget = (UIElement)e.OriginalSource;
                    m_exportCertificateContextMenu.Placement = PlacementMode.Bottom;
                    m_exportCertificateContextMenu.IsOpen = true;
                    e.Handled = true;
                }
            }
            e.Handled = true;
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            // Keyboard.Modifiers must equal Control exactly, so Ctrl+Shift+C does nothing here; if
            // the sender is not a ListView or nothing is selected, null reaches
            // CopyCertificateToClipboard, which then returns.
            if (e.Key == Key.C && Keyboard.Modifiers == ModifierKeys.Control)
            {
                CopyCertificateToClipboard((sender as ListView)?.SelectedItem as ServerCertificateItem);
            }
        }
        
        /// <summary>
        /// Returns without touching the clipboard when the item or its certificate is null.
        /// </summary>
        private void CopyCertificateToClipboard(ServerCertificateItem certificateItem)
        {
            var certificate = certificateItem?.ServerCertificate;
            if (certificate == null)
            {
                return;
            }
            
            // Export as the JSON format used in config file
            var jsonCert = SecurityTokenBuilder.ConvertCertificateToJson(certificate);

            // Add to the clipboard
            Clipboard.SetText(jsonCert);
        }
        
        /// <summary>
        /// Writes the certificate as X509ContentType.Cert bytes (the DER public certificate, with
        /// no private key) to a .crt file picked in a WinForms save dialog, then shows a success or
        /// error message; a cancelled dialog writes nothing.
        /// </summary>
        private void DownloadCertificate(ServerCertificateItem certificateItem)
        {
            var certificate = certificateItem.ServerCertificate;
            if (certificate == null)
            {
                return;
            }
            
            // Export as crt format
            var certificateBytes = certificate.Export(X509ContentType.Cert);

            using (var saveFile = new SaveFileDialog())
            {
                // Format file
                saveFile.Filter = @"Certificate files (*.crt)|*.crt";
                saveFile.DefaultExt = ".crt";
                // With ServerName "srv01" the suggested name is "srv01.crt"; AddExtension appends
                // .crt when the user types a name without it.
                saveFile.FileName = certificateItem.ServerName + ".crt";
                saveFile.FilterIndex = 0;
                saveFile.RestoreDirectory = true;
                saveFile.OverwritePrompt = true;
                saveFile.ValidateNames = true;
                saveFile.AddExtension = true;

                // ShowDialog blocks until the dialog closes, and only OK leads to a write.
                var res = saveFile.ShowDialog();
                switch (res)
                {
                    case DialogResult.OK:
                        try
                        {
                            File.WriteAllBytes(saveFile.FileName, certificateBytes);
                            EmoMessageBox.Show(TLanguage.GetString(522), TLanguage.GetString(1527) + ": " + saveFile.FileName, TLanguage.GetString(25), EmoMessageBoxImage.Information);
                        }
                        catch (Exception ex)
                        {
                            // A failed write, such as one to an unwritable path, is shown with the
                            // full exception text and is not rethrown.
                            EmoMessageBox.Show(TLanguage.GetString(808), ex.ToString(), TLanguage.GetString(25), EmoMessageBoxImage.Error);
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Returns a throwaway parent holding the file entry (true) and the clipboard entry
        /// (false). Each click handler captures the item, so the menu acts on the certificate it
        /// was built for even if the selection changes later. The shared menu's panel is also set
        /// here, capped at 400 units high.
        /// </summary>
        private MenuItem CreateRootMenuItem(ServerCertificateItem serverCertificateItem)
        {
            var rootMenuItem = new MenuItem();

            var menuItem = new MenuItem { Header = TLanguage.GetString(18211) };
            menuItem.Click += (sender, e) => OnMenuItemClick(serverCertificateItem, true);
            rootMenuItem.Items.Add(menuItem);

            var menuItem2 = new MenuItem { Header = TLanguage.GetString(18212) };
            menuItem2.Click += (sender, e) => OnMenuItemClick(serverCertificateItem, false);
            rootMenuItem.Items.Add(menuItem2);

            SetItemsPanel(m_exportCertificateContextMenu, 400);

            return rootMenuItem;
        }

        private void OnMenuItemClick(ServerCertificateItem serverCertificateItem, bool copyAsFile)
        {
            if (copyAsFile)
            {
                DownloadCertificate(serverCertificateItem);
            }
            else
            {
                CopyCertificateToClipboard(serverCertificateItem);
            }
        }

        /// <summary>
        /// Replaces the items panel with a vertical WrapPanel limited to maxHeight, so items that
        /// overflow that height wrap into a further column.
        /// </summary>
        private static void SetItemsPanel(ItemsControl itemsControl, double maxHeight)
        {
            var factory = new FrameworkElementFactory(typeof(WrapPanel));
            factory.SetValue(WrapPanel.OrientationProperty, Orientation.Vertical);
            factory.SetValue(MaxHeightProperty, maxHeight);
            var template = new ItemsPanelTemplate { VisualTree = factory };
            itemsControl.ItemsPanel = template;
        }

        #endregion
    }
}
