namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations
{
    /// <summary>
    /// Reasons for which a first-in rule cannot be applied.
    /// </summary>
    public enum FirstInRuleExceptionReasons
    {
        /// <summary>
        /// Too many supervisors were defined
        /// </summary>
        MaxSupervisorsExceeded = 0,

        /// <summary>
        /// No supervisor was defined
        /// </summary>
        NoSupervisorsDefined = 1,

        /// <summary>
        /// No schedule was defined
        /// </summary>
        NoSchedulesDefined
    }
}
