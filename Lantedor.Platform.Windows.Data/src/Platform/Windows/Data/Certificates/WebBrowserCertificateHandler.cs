/*
 * Decides whether a web browser should accept a certificate that failed validation.
 * HandleUntrustedCertificateAsync first asks the default web certificate cache. If the cache
 * declines, it asks the user through a warning box shown on the UI thread, and a yes from either
 * source pins the certificate for the host and port. While the box is open, the certificate is
 * kept in a field so the box's hyperlink can open its details; the field is cleared when the box
 * closes. Initialize supplies the workspace whose active monitor window owns the dialogs; without
 * it a null owner is passed.
 */
using Lantedor.Diagnostics.Logging;
using Lantedor.Net.Security;
using Lantedor.Network;
using Lantedor.Platform.Interfaces.Services;
using Lantedor.Platform.Security.Trust;
using Lantedor.Sentinel.Resources;
using Lantedor.Windows.Controls;
using Lantedor.Windows.Controls.WebBrowsers;
using Lantedor.Workspace;
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Navigation;
using Lantedor.Net;

namespace Lantedor.Platform.Windows.Data.Certificates
{
    public class WebBrowserCertificateHandler
    {
        private ILogger m_logger;
        private IWorkspace Workspace { get; set; }

        /// <summary>
        /// Set only for the duration of ShowTrustCertificateMessage, so a hyperlink click from that
        /// box can display the certificate; null at all other times.
        /// </summary>
        private X509Certificate2 m_untrustedCertificate;

        /// <summary>
        /// Constructor.
        /// </summary>
        public WebBrowserCertificateHandler()
        {
            this.m_logger = GlobalLogManager.CreateInstanceLogger(this);
        }

        /// <summary>
        /// Handles the box's hyperlink click by opening the held certificate's details; nothing is
        /// shown once the field has been cleared.
        /// </summary>
        private void OnShowUntrustedCertificateRequested(object sender, RequestNavigateEventArgs e)
        {
            if (m_untrustedCertificate != null)
            {
                CertificateDetailsDisplay.Show(m_untrustedCertificate, Workspace?.ActiveMonitor.Window);
            }
        }

        /// <summary>
        /// Initialize this instance of the handler.
        /// </summary>
        public void Initialize(IWorkspace workspace)
        {
            Workspace = workspace;
        }

        /// <summary>
        /// Handle untrusted certificate.
        /// </summary>
        public async Task<bool> HandleUntrustedCertificateAsync(UntrustedCertificateContext context)
        {
            try
            {
                var certificateCache = WebBrowserCertificateCacheManager.DefaultWebCache;
                var endPoint = EndPointHelper.ParseEndpoint(new Uri(context.Url, UriKind.Absolute).Authority, 443);

                string hostName = endPoint.GetHostname();
                int port = endPoint.GetPort();
                // Rebuilds the endpoint as a DnsEndPoint from the extracted host and port; this
                // endpoint goes into both the validation info and the pinned entry below.
                endPoint = new System.Net.DnsEndPoint(hostName, port);
                var certInfo = CertificateInfo.Create(context.Certificate, hostName, true, m_logger);

                // Bundles the endpoint, host, certificate info and default trust policy, together
                // with this class's name and the context's cancellation, for the cache to judge.
                var untrustedInfo = new UntrustedCertificateValidationInfo(endPoint, hostName, certInfo, CertificateTrustPolicy.Default, GetType().Name, context.ValidationCancellation);
                bool shouldTrustCertificate = await certificateCache.ShouldAcceptUntrustedCertificateAsync(untrustedInfo);
                // The user is asked only when the cache does not already accept the certificate;
                // if there is no WPF application dispatcher, the answer stays false.
                if (!shouldTrustCertificate)
                {
                    var dispatcher = Application.Current?.Dispatcher;
                    if (dispatcher != null)
                    {
                        if (dispatcher.CheckAccess())
                        {
                            //The message box must be shown on the main thread.
                            shouldTrustCertificate = ShowTrustCertificateMessage(context);
                        }
                        else
                        {
                            // Marshals the prompt to the UI thread and waits for it, so the
                            // captured shouldTrustCertificate holds the user's answer before it is
                            // read below.
                            await Application.Current?.Dispatcher.InvokeAsync(() =>
                            {
                                //The message box must be shown on the main thread.
                                shouldTrustCertificate = ShowTrustCertificateMessage(context);
                            });
                        }
                    }
                }

                // A certificate accepted either by the cache or by the user is pinned in the same
                // cache for this host and endpoint.
                if (shouldTrustCertificate)
                {
                    var pinnedCertificate = new PinnedCertificateInformation(certInfo, hostName, endPoint);
                    await certificateCache.AddPinnedCertificatesAsync(new List<PinnedCertificateInformation>() { pinnedCertificate});
                }

                return shouldTrustCertificate;
            }
            catch (Exception e)
            {
                // Any failure, including a malformed URL, is logged and the certificate is
                // refused.
                m_logger.Error?.Trace(e, "HandleUntrustedCertificateAsync failed, aborting the request");
                return false;
            }
        }

        /// <summary>
        /// Builds and shows a blocking Yes/No warning. Its heading names the certificate subject
        /// and its body holds the URL and a link to the certificate details; returns true only for
        /// Yes.
        /// </summary>
        private bool ShowTrustCertificateMessage(UntrustedCertificateContext context)
        {
            // Held so that OnShowUntrustedCertificateRequested can display the certificate while
            // the box is open.
            m_untrustedCertificate = context.Certificate;
            try
            {
                // Everything except the certificate URL is shown as simple (non clickable) unformatted text.
                var messageLine1 = new Paragraph();
                messageLine1.Inlines.Add(TLanguage.GetString(12260) + ": " + context.Url);

                // We'll create a more detailed message here to replace the basic CN.

                string subjectCommonName = string.Empty;
                string subjectOrgName = string.Empty;

                // The subject name is split on commas; for example, "CN=shop.example, O=Example
                // Ltd, C=US" gives the parts searched below.
                var subjectParts = context.Certificate.SubjectName?.Name?.Split(',');

                if (subjectParts != null)
                {
                    foreach (string subjectPart in subjectParts)
                    {
                        var part = subjectPart.Trim();
                        // Each matching part keeps the trimmed text between its first and second
                        // '='; a later duplicate part overwrites an earlier one.
                        if (part.StartsWith("O="))
                        {
                            var tokens = part.Split('=');
                            subjectOrgName = tokens[1].Trim();
                        }
                        else if (part.StartsWith("CN="))
                        {
                            var tokens = part.Split('=');
                            subjectCommonName = tokens[1].Trim();
                        }
                    }
                }

                // The organization is appended only when both names are present, so the example
                // above yields "shop.example (Example Ltd)"; otherwise the common name alone,
                // possibly empty, is used.
                if (!(string.IsNullOrEmpty(subjectCommonName) || string.IsNullOrEmpty(subjectOrgName)))
                {
                    subjectCommonName = subjectCommonName + " (" + subjectOrgName + ")";
                }

                // A hyperlink to open the certificate in a new window.
                var hyperlink = new Hyperlink
                {
                    Foreground =
                        (Application.Current.TryFindResource("AccentColorFocusBrush") as SolidColorBrush) ??
                        Brushes.DodgerBlue,
                    NavigateUri = new Uri(context.Url, UriKind.Absolute)
                };

                // The click is routed to the handler that displays the held certificate.
                hyperlink.RequestNavigate += OnShowUntrustedCertificateRequested;
                hyperlink.Inlines.Add(TLanguage.GetString(9363));

                // A paragraph with a blank line in between the other two.
                messageLine1.Inlines.Add("\r\n\r\n");

                messageLine1.Inlines.Add(hyperlink);


                // Add the paragraoh to the FlowDocument
                var messageDocument = new FlowDocument();
                messageDocument.Blocks.Add(messageLine1);

                // The resource string is a format string whose placeholder is filled with the
                // subject text.
                var headingMessage = string.Format(TLanguage.GetString(16191), subjectCommonName);

                var popupResult = EmoMessageBox.Show(headingMessage, messageDocument,
                    TLanguage.GetString(305), TLanguage.GetString(303),
                    EmoMessageBoxImage.Warning, EmoMessageBoxInput.YesNo, Workspace?.ActiveMonitor.Window);

                // Any result other than Yes counts as refusal.
                return popupResult.Input == EmoMessageBoxInput.Yes;
            }
            finally
            {
                m_untrustedCertificate = null; // Ignore this cert for future message boxes.
            }
        }
    }
}
