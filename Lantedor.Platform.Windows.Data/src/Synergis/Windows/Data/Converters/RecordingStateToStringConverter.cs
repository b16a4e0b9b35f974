using System;
using System.Globalization;
using System.Reflection;
using System.Windows;
using System.Windows.Data;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Windows.Data.Converters
{
    /// <summary>
    /// Converts a <see cref="RecordingState"/> value to a string.
    /// </summary>
    [ValueConversion(typeof(RecordingState), typeof(String))]
    [Obfuscation(ApplyToMembers = true, Exclude = true)]
    public sealed class RecordingStateToStringConverter : IValueConverter
    {
        /// <summary>
        /// Converts a RecordingState value to a string.
        /// </summary>
        /// <param name="value"> Must be a valid RecordingState value.</param>
        /// <param name="targetType"> Ignored.</param>
        /// <param name="parameter"> Ignored.</param>
        /// <param name="culture"> Ignored.</param>
        /// <returns> The string representing the RecordingState value. </returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The unknown-status text is the fallback for null, for values of other types and for
            // any state without a case below. A new enum member shows as unknown until it is added
            // here.
            string returnValue = TLanguage.GetString(StringId.UnknownStatus);

            if (value is RecordingState)
            {
                switch ((RecordingState)value)
                {
                    // Each listed state maps to its own localized label.
                    case RecordingState.NotRecording:
                        returnValue = TLanguage.GetString(StringId.NotRecording);
                        break;
                    case RecordingState.FullRecording:
                        returnValue = TLanguage.GetString(StringId.FullRecording);
                        break;
                    case RecordingState.NoConnectionToSource:
                        returnValue = TLanguage.GetString(StringId.NoConnectionToSource);
                        break;
                    case RecordingState.Recording:
                        returnValue = TLanguage.GetString(StringId.Recording);
                        break;
                    case RecordingState.AboutToStop:
                        returnValue = TLanguage.GetString(StringId.AboutToStopRecording);
                        break;
                    case RecordingState.InternalRecording:
                        returnValue = TLanguage.GetString(StringId.InternalRecording);
                        break;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Not implemented.
        /// </summary>
        /// <param name="value"> Ignored. </param>
        /// <param name="targetType"> Ignored. </param>
        /// <param name="parameter"> Ignored. </param>
        /// <param name="culture"> Ignored. </param>
        /// <returns> Ignored. </returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Converting back always throws, so this is for one-way bindings only.
            throw new Exception("The method or operation is not implemented.");
        }
    }

    /// <summary>
    /// Converts a <see cref="RecordingState"/> value to a string.
    /// </summary>
    [ValueConversion(typeof(RecordingState), typeof(String))]
    [Obfuscation(ApplyToMembers = true, Exclude = true)]
    public sealed class RecordingStateToButtonTextConverter : IValueConverter
    {
        /// <summary>
        /// Converts a RecordingState value to a string.
        /// </summary>
        /// <param name="value"> Must be a valid RecordingState value.</param>
        /// <param name="targetType"> Ignored.</param>
        /// <param name="parameter"> Ignored.</param>
        /// <param name="culture"> Ignored.</param>
        /// <returns> The string representing the RecordingState value. </returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Same fallback as the status label: null, other types and unlisted states show the
            // unknown-status text.
            string returnValue = TLanguage.GetString(StringId.UnknownStatus);

            if (value is RecordingState)
            {
                switch ((RecordingState)value)
                {
                    // InternalRecording is grouped with the not-recording states, so the button
                    // offers Start.
                    case RecordingState.NoConnectionToSource:
                    case RecordingState.NotRecording:
                    case RecordingState.InternalRecording:
                        returnValue = TLanguage.GetString(StringId.StartRecording);
                        break;
                    // AboutToStop is grouped with the recording states, so the button still offers
                    // Stop.
                    case RecordingState.FullRecording:
                    case RecordingState.Recording:
                    case RecordingState.AboutToStop:
                        returnValue = TLanguage.GetString(StringId.StopRecording);
                        break;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Not implemented.
        /// </summary>
        /// <param name="value"> Ignored. </param>
        /// <param name="targetType"> Ignored. </param>
        /// <param name="parameter"> Ignored. </param>
        /// <param name="culture"> Ignored. </param>
        /// <returns> Ignored. </returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Converting back always throws, so this is for one-way bindings only.
            throw new Exception("The method or operation is not implemented.");
        }
    }
}
