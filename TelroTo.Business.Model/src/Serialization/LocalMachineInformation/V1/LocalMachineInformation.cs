namespace TelroTo.Business.Model.Serialization.LocalMachineInformation.V1
{
    /// <summary>
    /// Represents the object that will be serialized/deserialized into the LocalMachineInformation.xml file.
    /// </summary>
    public class LocalMachineInformation
    {
        #region Properties

        /// <summary>
        /// Left null until assigned. This class has no XML constructor or defaults of its own.
        /// </summary>
        public string Name { get; set; }
        
        #endregion Properties

    }
}
