/*
 * Shows the descriptor's request base as a clickable link, or nothing when it is missing or not an
 * absolute URI; the page only displays, so ReadUi writes nothing back.
 */
namespace Lantedor.AccessControl.Extensions.SMC.UI
{
    using System;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using Lantedor.Sentinel.DeviceExtension.SMC;

    /// <summary>
    /// Shows where the unit's own web page is (its request base), as a link the user can follow.
    /// </summary>
    public sealed class SmcUiContainerUnitWebPage : SmcUiContainerBase
    {
        private readonly TextBlock m_text = new TextBlock();

        public SmcUiContainerUnitWebPage()
        {
            Content = m_text;
        }

        public override string Text => "Unit web page";

        public override Guid ControlCategory => new Guid("{0E7F4B1C-5D2A-4C93-9E3B-6A8D1F2C7B40}");

        protected override void PopulateUi()
        {
            // Clearing first keeps a repopulated page from showing the old link beside the new
            // one, and leaves it blank when the new value is rejected.
            m_text.Inlines.Clear();
            if (Descriptor?.RequestBase == null || !Uri.TryCreate(Descriptor.RequestBase, UriKind.Absolute, out var address))
                return;
            var link = new Hyperlink(new Run(address.ToString())) { NavigateUri = address };
            // Following the link passes its URI to Process.Start.
            link.RequestNavigate += (s, e) => System.Diagnostics.Process.Start(e.Uri.ToString());
            m_text.Inlines.Add(link);
        }

        protected override void ReadUi(SMCDescriptor descriptor)
        {
        }
    }
}
