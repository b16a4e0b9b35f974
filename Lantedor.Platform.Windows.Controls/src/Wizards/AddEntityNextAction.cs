namespace Lantedor.Platform.Windows.Controls.Wizards
{
    using System;
    using System.Windows.Media;

    /// <summary>
    /// A follow-up action offered once the "Add" wizard has created its entities (e.g. configure the new entity):
    /// its text and icon are shown on the outcome page, and running it calls the action it was made with.
    /// </summary>
    public class AddEntityNextAction
    {
        private readonly Action m_action;

        public AddEntityNextAction(string text, ImageSource icon, Action action)
        {
            Text = text;
            Icon = icon;
            m_action = action ?? throw new ArgumentNullException(nameof(action));
        }

        /// <summary> The text shown for the action. </summary>
        public string Text { get; }

        /// <summary> The icon shown beside the text; may be null. </summary>
        public ImageSource Icon { get; }

        /// <summary> Runs the action. </summary>
        public void Execute()
        {
            m_action();
        }
    }
}
