// Stand-in for the host platform's page that lists events (Lantedor.Epsilon.Common.Interfaces.Pages.IEventPage).
namespace Lantedor.Epsilon.Common.Interfaces.Pages
{
    public interface IEventPage
    {
        bool IsActive { get; }

        bool IsDisposed { get; }

        /// <summary>The event rows the page shows.</summary>
        EventRowCollection Events { get; }

        /// <summary>The event rows selected in the page.</summary>
        EventRowCollection SelectedEvents { get; }
    }
}
