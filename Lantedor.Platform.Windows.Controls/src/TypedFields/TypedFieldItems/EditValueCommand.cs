using System;
using System.Windows.Input;

namespace Lantedor.Platform.Windows.Controls.TypedFields.TypedFieldItems
{
    /// <summary>
    /// Defines a command for the "Edit Value" button on the "Configure Date" popup.
    /// </summary>
    public class EditValueCommand : ICommand
    {
        private readonly TypedFieldItem m_typedFieldItem;

        /// <summary>
        /// The text to be displayed on the "Edit Value" command button.
        /// </summary>
        public string Text { get; private set; }

        internal EditValueCommand(TypedFieldItem typedFieldItem)
        {
            m_typedFieldItem = typedFieldItem;
            Text = "Set date";
        }

        /// <inheritdoc />
        public event EventHandler CanExecuteChanged
        {
            // The accessors are empty because CanExecute always returns true, so there is never a
            // change to report.
            add { }
            remove { }
        }

        /// <inheritdoc />
        public bool CanExecute(object parameter)
        {
            return true;
        }

        /// <inheritdoc />
        public void Execute(object parameter)
        {
            // The flag is set before the item reacts, so OnIsMandatoryChanged stops clearing
            // the date to MinValue.
            m_typedFieldItem.HasCurrentlyDefaultForbiddenValue = true;
            m_typedFieldItem.OnEditValueClicked();
        }
    }
}
