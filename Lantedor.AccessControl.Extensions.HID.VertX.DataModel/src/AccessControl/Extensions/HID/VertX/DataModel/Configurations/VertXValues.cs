namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations
{
    /// <summary>
    /// Defines the values that an Output, Input or Supervisor can have.
    /// These is commonly used to describe the corresponding Logical Levels of an interface input or output.
    /// </summary>
    public enum VertXValues
    {
        /// <summary>
        /// Armed
        /// </summary>
        ArmedLogicalValue,

        /// <summary>
        /// Normal
        /// </summary>
        NormalLogicalValue,

        /// <summary>
        /// Active
        /// </summary>
        ActiveLogicalValue,

        /// <summary>
        /// Trouble
        /// </summary>
        TroubleLogicalValue,

        /// <summary>
        /// Was Normal
        /// </summary>
        WasNormalLogicalValue,

        /// <summary>
        /// Was Active
        /// </summary>
        WasActiveLogicalValue,

        /// <summary>
        /// Was Trouble
        /// </summary>
        WasTroubleLogicalValue,

        /// <summary>
        /// Output descriptor
        /// </summary>
        OutputDescriptor
    }
}
