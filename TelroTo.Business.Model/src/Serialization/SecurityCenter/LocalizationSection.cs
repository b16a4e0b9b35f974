namespace TelroTo.Business.Model.Serialization.SecurityCenter
{
    /// <summary>
    /// The language and culture of the user interface.
    /// </summary>
    public class LocalizationSection
    {
        public string TwoLetterIsoLanguageName { get; set; }
        public string CultureName { get; set; }
    }
}
