// Stand-in for the host platform's warning of a report filter (its title, its text and how it is shown).
namespace Lantedor.Synergis.Common.Interfaces.Reporting
{
    public class Warning
    {
        public Warning(string title, string message, WarningMode mode = WarningMode.Warning)
        {
            Title = title;
            Message = message;
            Mode = mode;
        }

        public string Title { get; }

        public string Message { get; }

        public WarningMode Mode { get; }

        /// <summary>A warning that, when <paramref name="restrictToPopup"/>, is shown only in the popup.</summary>
        public Warning(string title, string message, bool restrictToPopup, WarningMode mode)
            : this(title, message, mode)
        {
            RestrictToPopup = restrictToPopup;
        }

        /// <summary>Whether the warning is shown only in the popup.</summary>
        public bool RestrictToPopup { get; }

        /// <summary>A warning that, when <paramref name="restrictToPopup"/>, is shown only in the popup.</summary>
        public Warning(string title, string message, bool restrictToPopup)
            : this(title, message, restrictToPopup, WarningMode.Warning)
        {
        }
    }
}
