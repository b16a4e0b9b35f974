namespace TelroTo.Business.Model
{
    /// <summary>
    /// The master server this GUS is attached to, as the parameters store it.
    /// </summary>
    public class MasterGus
    {
        private string _address;

        /// <summary>
        /// The master's address, kept in upper case as the stored form keeps it.
        /// </summary>
        public string Address
        {
            get => _address;
            set => _address = value?.ToUpper() ?? string.Empty;
        }
    }
}
