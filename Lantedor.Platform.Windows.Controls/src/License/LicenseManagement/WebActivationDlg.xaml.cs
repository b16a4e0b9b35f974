/*
 * Runs a web activation dialog that asks for a system ID and password and exchanges them, with the
 * activation key, for a license from a remote web service. On click, the dialog reads the
 * activation URL from the failover directory's configuration and builds a SOAP client whose HTTP
 * binding depends on the URL scheme. A thread-pool work item then sends the AES-encrypted fields
 * and decrypts the reply. It has the directory validate the license before storing it in
 * LicenseDescriptor. Every outcome, success or error, ends with the waiting dialog and this window
 * being closed on the UI thread.
 */
using System;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Lantedor.Platform.Interfaces.Role.DirectoryFailover;
using Lantedor.Security.Cryptography;
using Lantedor.Sentinel.Common.Config.Define;
using Lantedor.Sentinel.Resources;
using static Lantedor.Synergis.Common.Config.Define;
using Lantedor.Synergis.Common.Interfaces.License;
using Lantedor.Synergis.Windows.Controls.LantedorLicense;
using Lantedor.Threading.Tasks;
using Lantedor.Windows.Controls;
using Lantedor.Windows.Controls.CustomWindow;

namespace Lantedor.Platform.Windows.Controls.License.LicenseManagement
{
    /// <summary>
    /// Interaction logic for the web activation windows that allows a user to enter their system ID
    /// </summary>
    public partial class WebActivationDlg
    {
        #region Fields

        /// <summary>
        /// The key passed in by LicenseManagementDlg, which hands over its own validation key; it
        /// is encrypted and sent as the first GetLicense argument.
        /// </summary>
        private readonly string m_activationKey;
        public static readonly DependencyProperty IsWaitingActivationServerProperty = DependencyProperty.Register("IsWaitingActivationServer", typeof(bool), typeof(WebActivationDlg), new PropertyMetadata(false));
        public static readonly DependencyProperty PasswordProperty = DependencyProperty.Register("Password", typeof(string), typeof(WebActivationDlg), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty SystemIdProperty = DependencyProperty.Register("SystemId", typeof(string), typeof(WebActivationDlg), new PropertyMetadata(string.Empty));
        /// <summary>
        /// One encryptor, built once per process by the static constructor, encrypts every outgoing
        /// field and decrypts the returned license.
        /// </summary>
        private static readonly AesEncryptor s_LantedorWebServiceAesEncryptor;
        private static readonly byte[] s_initializationVector;
        private static readonly byte[] s_key;
        #endregion

        #region Properties

        /// <summary>
        /// Gets the license descriptor
        /// </summary>
        public string LicenseDescriptor { get; private set; }

        /// <summary>
        /// True to display a WaitingDlg indicating we are trying to contact the activation server.
        /// </summary>
        public bool IsWaitingActivationServer
        {
            get => (bool)GetValue(IsWaitingActivationServerProperty);
            set => SetValue(IsWaitingActivationServerProperty, value);
        }

        /// <summary>
        /// Decrypted password entered by the user.
        /// </summary>
        public string Password
        {
            // Reads the PasswordBox directly rather than a bound dependency property, so the plain
            // text is only pulled when the request is built.
            get => m_tbPasswordBox.Password;
            set => m_tbPasswordBox.Password = value;
        }

        /// <summary>
        /// Bound system ID entered by the user; it starts as an empty string and is read once when
        /// Activate is clicked.
        /// </summary>
        public string SystemId
        {
            get => (string)GetValue(SystemIdProperty);
            set => SetValue(SystemIdProperty, value);
        }

        #endregion

        #region Constructors

        /// <summary>
        /// static constructor
        /// </summary>
        static WebActivationDlg()
        {
            // If either value fails to decode, the catch leaves all three static fields null, so
            // the later Encrypt call throws inside the worker and lands in its general catch as an
            // error message.
            try
            {
                s_initializationVector = Convert.FromBase64String(GlobalDefinitions.LicenseServicesVector);
                s_key = Convert.FromBase64String(GlobalDefinitions.LicenseServicesKey);
                s_LantedorWebServiceAesEncryptor = new AesEncryptor(s_initializationVector, s_key);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="activationKey">The activation key</param>
        public WebActivationDlg(string activationKey)
        {
            InitializeComponent();
            m_activationKey = activationKey;
            // Puts the cursor in the system ID box so the user can type straight away.
            m_sidTextbox.Focus();
        }

        #endregion

        #region Events

        /// <summary>
        /// Activate.
        /// </summary>
        private void OnActivateButtonClick(object sender, RoutedEventArgs e)
        {
            // Returns as soon as the work item is queued; the result arrives later through
            // LicenseDescriptor and DialogResult.
            GetLicenseFromLantedor(SystemId);
        }

        #endregion

        private async Task SetLicense(string license)
        {
            // Asks the failover directory to validate the license the web service returned before
            // it is accepted.
            var licenseResponse = await Proxy.RequestManager.SendRequestAsync<ValidateLicenseResponse>(
                Proxy.EntityManager.SystemConfiguration.FailOverDirectory,
                new ValidateLicenseRequest
                {
                    License = license
                }).ConfigureAwait(true);

            // Only the two listed codes throw; Success, or any code not listed, falls through and
            // stores the license.
            switch (licenseResponse.Result)
            {
                case LicenseValidationEnum.Success:
                    break;
                case LicenseValidationEnum.InvalidLicense:
                    throw new Exception(TLanguage.GetString(1120));
                case LicenseValidationEnum.UnsupportedVersion:
                    throw new Exception(TLanguage.GetString(9144));
            }
            LicenseDescriptor = license;
            // DialogResult is a WPF window property tied to the window's thread, so execution is
            // moved onto this dialog's Dispatcher before it is set; setting it to true also ends
            // ShowDialog in LicenseManagementDlg.
            await TaskEx.SwitchToThread(Dispatcher);
            DialogResult = true;
        }

        /// <summary>
        /// Sends a request to activate the license and waits for an answer
        /// </summary>
        private void GetLicenseFromLantedor(string systemId)
        {
            var license = string.Empty;
            // Called on the UI thread and waits for the directory's reply, so the window does not
            // respond until the failover settings, including the activation URL, are returned.
            var directoryConfig = TaskEx.GetResultOrRethrow(Proxy.RequestManager.SendRequestAsync<GetFailoverConfigSettingsResponse>(
                Proxy.EntityManager.SystemConfiguration.FailOverDirectory,
                new GetFailoverConfigSettingsRequest()));

            var consoleClient = GetScLicenseServiceClient(directoryConfig.WebActivationUrl);

            IsWaitingActivationServer = true;
            // Shown without blocking so the work item below can run while it is displayed; it is
            // disposed in the finally block.
            var dlg = new EmoWaitingDlg(TLanguage.GetString(7186));
            dlg.Show();
            ThreadPool.QueueUserWorkItem(_ =>
            {
                try
                {
                    //Transmet l'information au serveur de licence
                    var streamingVersion = Enum.GetName(typeof(Product.StreamingVersion), Product.StreamingVersion.Version5_12);
                    // All four arguments go out encrypted with the shared key and vector, and the
                    // reply is a single encrypted string decrypted on the next line.
                    license = consoleClient.GetLicense(s_LantedorWebServiceAesEncryptor.Encrypt(m_activationKey),
                        s_LantedorWebServiceAesEncryptor.Encrypt(systemId),
                        s_LantedorWebServiceAesEncryptor.Encrypt(Password),
                        s_LantedorWebServiceAesEncryptor.Encrypt(streamingVersion));
                    license = s_LantedorWebServiceAesEncryptor.Decrypt(license);
                    // Waits on the validation from the worker thread so a rejected license
                    // surfaces as an exception in the catches below.
                    TaskEx.WaitOrRethrow(SetLicense(license));
                }
                catch (Lantedor.ServiceModel.FaultException<InvalidSystemIdException>)
                {
                    string title = TLanguage.GetString(7427);
                    // Invoke blocks the worker until the message box is dismissed, so the cleanup
                    // in finally is queued only after the user has read the error.
                    Dispatcher.Invoke(() =>EmoMessageBox.Show(title, string.Empty, TLanguage.GetString(25), EmoMessageBoxImage.Error));
                }
                catch (Lantedor.ServiceModel.FaultException<InvalidPasswordException>)
                {
                    string title = TLanguage.GetString(7428);
                    Dispatcher.Invoke(() => EmoMessageBox.Show(title, string.Empty, TLanguage.GetString(25), EmoMessageBoxImage.Error));
                }
                catch (Lantedor.ServiceModel.FaultException<EndpointNotFoundException>)
                {
                    string title = TLanguage.GetString(7192);
                    Dispatcher.Invoke(() => EmoMessageBox.Show(title, string.Empty, TLanguage.GetString(25), EmoMessageBoxImage.Error));
                }
                catch (Lantedor.ServiceModel.FaultException<InvalidValidationKeyException>)
                {
                    string title = TLanguage.GetString(7430);
                    Dispatcher.Invoke(() => EmoMessageBox.Show(title, string.Empty, TLanguage.GetString(25), EmoMessageBoxImage.Error));
                }
                catch (Lantedor.ServiceModel.FaultException<InvalidArgumentException> exception)
                {
                    string title = TLanguage.GetString(5932);
                    Dispatcher.Invoke(() => EmoMessageBox.Show(title, exception.Message, TLanguage.GetString(25), EmoMessageBoxImage.Error));
                }
                catch (Exception exception)
                {
                    string title = TLanguage.GetString(5932);
                    Dispatcher.Invoke(() => EmoMessageBox.Show(title, exception.Message, TLanguage.GetString(25), EmoMessageBoxImage.Error));
                }
                finally
                {
                    // Runs on every path, so a failure also closes this window without a license;
                    // ShowDialogAndGetLicense in LicenseManagementDlg then returns null.
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        dlg.IsWaiting = false;
                        dlg.Dispose();
                        Close();
                    }));
                }
            });
        }

        /// <summary>
        /// Initializes the Lantedor license service client.
        /// </summary>
        /// <param name="webActivationUrl">Path of our server always shoud be *.asmx for web service.</param>
        /// <returns>The client object</returns>
        private static SecurityCenterLicenseServiceClient GetScLicenseServiceClient(string webActivationUrl)
        {
            var endpoint = new EndpointAddress(webActivationUrl);
            return new SecurityCenterLicenseServiceClient(GetCorrespondingBinding(endpoint), endpoint);
        }

        private static HttpBindingBase GetCorrespondingBinding(EndpointAddress endpoint)
        {
            HttpBindingBase binding;
            // The scheme chooses the security: https uses transport security with Windows
            // credentials, anything else uses plain HTTP with NTLM.
            if (endpoint.Uri.Scheme == Uri.UriSchemeHttps)
            {
#pragma warning disable CA5398
                binding = new BasicHttpsBinding
                {
                    Security = new BasicHttpsSecurity
                    {
                        Mode = BasicHttpsSecurityMode.Transport,
                        Transport = new HttpTransportSecurity
                        {
                            ClientCredentialType = HttpClientCredentialType.Windows
                        }
                    }
                };
#pragma warning restore CA5398
            }
            else
            {
                // The Security object assigned below replaces the mode passed to the constructor,
                // so the binding ends up as TransportCredentialOnly.
                binding = new BasicHttpBinding(BasicHttpSecurityMode.None)
                {
                    Security = new BasicHttpSecurity
                    {
                        Mode = BasicHttpSecurityMode.TransportCredentialOnly,
                        Transport = new HttpTransportSecurity
                        {
                            ClientCredentialType = HttpClientCredentialType.Ntlm
                        }
                    }
                };
            }

            // Lifts the message size limit so a large license reply is not rejected by the default
            // size limit.
            binding.MaxReceivedMessageSize = int.MaxValue;
            // Caps string content at 3,000,000 characters; a new quotas object leaves its other
            // limits at their defaults.
            binding.ReaderQuotas = new System.Xml.XmlDictionaryReaderQuotas
            {
                MaxStringContentLength = 3000000
            };
            return binding;
        }
    }
}
