/*
 * Version 1 node that also records an enrollment state.
 */
namespace TelroTo.Business.Model.Serialization.SlaveList.V1
{
    public class Slave : Gus
    {
        /// <summary>
        /// Presets Type to Slave; a Type element in the XML overrides it.
        /// </summary>
        public Slave()
        {
            Type = GusType.Slave;
        }

        public SlaveEnrollmentState EnrollmentState { get; set; }
    }
}
