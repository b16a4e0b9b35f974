/*
 * Turns a string holding a list of action guids into action names for display and printing.
 * Convert answers non-string input with an empty string and otherwise passes the list to
 * ListToNameConverterHelper, using GetActionName to look up each item. ConvertForPrinting reuses
 * Convert with a string target and the current culture, so screen and print output match.
 */
using System;
using System.Globalization;
using System.Data;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Common.Core.Actions;
using Lantedor.Platform.Windows.Data.Helpers;
using Lantedor.Sentinel.DSProxy.Helpers;
using Lantedor.Synergis.Routables.Actions;
using Lantedor.Synergis.Windows.Data.Fields;

namespace Lantedor.Synergis.Windows.Data.Converters
{
    /// <summary>
    /// Converts a list of action guids into a comma-separated list of action names.
    /// </summary>
    public class ActionListToNameConverter : FieldConverter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ActionListToNameConverter"/> class.
        /// </summary>
        public ActionListToNameConverter()
        {
        }

        /// <inheritdoc/>
        public override object Convert( object value, Type targetType, object parameter, CultureInfo culture )
        {
            // Non-string input, null included, yields an empty string and never reaches the
            // helper.
            if( !( value is string guidList ) )
            {
                return "";
            }

            return ListToNameConverterHelper.ConvertListItemsToNames( s => GetActionName( Workspace, s ), guidList, true );
        }

        /// <inheritdoc/>
        public override object ConvertForPrinting( object value, DataRow row, FieldConversionSettings settings )
        {
            return Convert( value, typeof( string ), null, CultureInfo.CurrentCulture );
        }


        /// <summary>
        /// Maps one list item to an action name. An item that is not a parseable guid gives null
        /// instead of throwing.
        /// </summary>
        private static string GetActionName( IWorkspace workspace, string guid )
        {
            if( !Guid.TryParse( guid, out var guidValue ) )
            {
                return null;
            }

            var actionType = guidValue.ConvertToActionType();
            RoutableAction action;
            // A custom action is built from the guid itself, while every other action type is
            // built from its type alone.
            if( actionType == Common.Enumerations.ActionType.Custom )
            {
                action = ActionBuilder.BuildCustomAction( guidValue );
            }
            else
            {
                action = ActionBuilder.Build( actionType );
            }
            return action.GetActionName();
        }
    }
}
