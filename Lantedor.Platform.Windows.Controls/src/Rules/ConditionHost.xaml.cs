using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Lantedor.Platform.Interfaces.Rules;
using Lantedor.Platform.Windows.Data.Rules;
using Lantedor.Windows.Controls;

namespace Lantedor.Platform.Windows.Controls.Rules;

/// <inheritdoc cref="UserControl" />
/// <summary>
/// Interaction logic for ConditionHost.xaml
/// </summary>
public partial class ConditionHost
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ConditionHost" /> class.
    /// </summary>
    public ConditionHost()
    {
        InitializeComponent();
    }

    private void OnButtonAddVariableClick(object sender, RoutedEventArgs e)
    {
        if (this.DataContext is not ConditionModel conditionModel)
        {
            return;
        }
        if (!conditionModel.SupportsVariable)
        {
            return;
        }

        IEnumerable<ITokenItem> variables = GetVariables(conditionModel);
        // No menu opens when no field of the same type exists.
        if (variables.Any())
        {
            var menu = new ContextMenu();
            TokensTextBox.InsertTokensInContextMenu(variables, menu, OnMenuItemInsertClick);

            menu.IsOpen = true;
        }
    }

    internal static bool IsXmlAttribute(ITokenItem token)
    {
        return token.FieldName.StartsWith("MD_");
    }

    private void OnStringValuePreviewTextInput(object sender, TextCompositionEventArgs e)
    {
        // Check if the character is a quote
        e.Handled = e.Text.Contains('"');
    }

    /// <summary>
    /// Typing alone is not enough; pasted text bypasses PreviewTextInput, so a paste containing a
    /// quote is cancelled whole rather than stripped.
    /// </summary>
    private void OnStringValueTextPasted(object sender, DataObjectPastingEventArgs e)
    {
        if (e.DataObject.GetDataPresent(typeof(string)))
        {
            string text = (string)e.DataObject.GetData(typeof(string));
            // Check if the text contains a quote
            if (text.Contains('"'))
            {
                e.CancelCommand();
            }
        }
    }

    /// <summary>
    /// Event handler when a menu item of a contextual menu is clicked
    /// </summary>
    /// <param name="sender">The MenuItem</param>
    /// <param name="e">The args</param>
    private void OnMenuItemInsertClick(object sender, RoutedEventArgs e)
    {
        object tag = (sender as System.Windows.Controls.MenuItem)?.Tag;
        if (tag is ITokenItem selectedToken && this.DataContext is ConditionModel conditionModel)
        {
            // Matches by exact, case-sensitive name, while the menu list in GetVariables matches
            // case-insensitively, so a chosen token can resolve to no field and clear the binding.
            conditionModel.Variable = conditionModel.Parent?.Fields?.FirstOrDefault(x => x.FieldName == selectedToken.FieldName);
        }
    }

    private void OnButtonRemoveVariableClick(object sender, RoutedEventArgs e)
    {
        if (this.DataContext is ConditionModel conditionModel)
        {
            // Clearing the binding leaves the typed value in place.
            conditionModel.Variable = null;
        }
    }

    /// <summary>
    /// Get the available variable of the given condition model.
    /// </summary>
    /// <param name="model"></param>
    /// <returns>An enumerable of ITokenItem containing the variables model with only the same type of the given model.</returns>
    internal static IEnumerable<ITokenItem> GetVariables(ConditionModel model)
    {
        // Tokens whose field name starts with "MD_" are never offered as variables.
        IEnumerable<ITokenItem> variables = model.Parent?.Tokens?.Where(t => !IsXmlAttribute(t));
        IList<IFieldDescriptor> fields = model.Parent?.Fields;
        // Returns an empty sequence when the parent, its tokens or its fields are null or empty,
        // so callers need no null check.
        if (variables != null && variables.Any() && fields != null && fields.Any())
        {
            // limit the variable to the one with the same type
            HashSet<string> sameTypeFields = fields.Where(f => f.Type == model.Type).Select(f => f.FieldName).ToHashSet(StringComparer.OrdinalIgnoreCase);
            // Deferred query: the token list is enumerated again by each consumer, such as the Any
            // check and the menu builder.
            return variables.Where(t => sameTypeFields.Contains(t.FieldName));
        }
        return Enumerable.Empty<ITokenItem>();
    }
}
