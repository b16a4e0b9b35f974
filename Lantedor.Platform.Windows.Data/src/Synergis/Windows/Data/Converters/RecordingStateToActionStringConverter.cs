/*
 * Maps a RecordingState value to a localized display string, looked up in TLanguage by numeric
 * string ID, for WPF bindings. Convert starts from a fallback string and replaces it only when the
 * value is a RecordingState matching one of six cases. Anything else, including null or an enum
 * member without a case, returns the fallback. ConvertBack always throws, so the converter works
 * in one direction only.
 */
namespace Lantedor.Synergis.Windows.Data.Converters
{
    using System;
    using System.Globalization;
    using System.Reflection;
    using System.Windows.Data;
    using Lantedor.Sentinel.Resources;
    using Lantedor.Synergis.Common.Enumerations;

    /// <summary>
    /// Represents the recording state to action string converter.
    /// </summary>
    [ValueConversion(typeof (RecordingState), typeof (string))]
    [Obfuscation(ApplyToMembers = true, Exclude = true)]
    public sealed class RecordingStateToActionStringConverter : IValueConverter
    {
        /// <summary>
        /// Converts the value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>The value</returns>        
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The fallback is fetched before the type check so that null, values of other types
            // and states without a case still yield a string rather than null.
            string newString = TLanguage.GetString(stringID: 1257);

            // The pattern match checks the type and unboxes in one step; a boxed int is not a
            // RecordingState, so it gets the fallback.
            if (value is RecordingState recordingState)
            {
                // There is no default branch, so an unlisted state leaves newString holding the
                // fallback text.
                switch (recordingState)
                {
                    case RecordingState.Automatic:
                        {
                            newString = TLanguage.GetString(stringID: 3253);
                            break;
                        }
                    case RecordingState.AutomaticManualOverride:
                        {
                            newString = TLanguage.GetString(stringID: 3699);
                            break;
                        }
                    case RecordingState.ManualOverride:
                        {
                            newString = TLanguage.GetString(stringID: 3252);
                            break;
                        }
                    case RecordingState.RecordOnActivity:
                        {
                            newString = TLanguage.GetString(stringID: 3700);
                            break;
                        }
                    case RecordingState.RecordOnMotion:
                        {
                            newString = TLanguage.GetString(stringID: 3251);
                            break;
                        }
                    case RecordingState.TriggerRecordingWithId:
                        {
                            newString = TLanguage.GetString(stringID: 13801);
                            break;
                        }
                }
            }

            // The result always comes from TLanguage.GetString, never from the enum's own name.
            return newString;
        }

        /// <summary>
        /// Converts the Back.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>Converts the Back.</returns>
        /// <exception cref="Exception">Not implemented</exception>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any binding that pushes a value back from the target, such as TwoWay, ends in this
            // exception, so bind this converter OneWay.
            throw new Exception("The method or operation is not implemented.");
        }
    }
}
