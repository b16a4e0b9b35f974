/*
 * Names a prerequisite update and holds a hash value for it.
 */
namespace TelroTo.Business.Model.Updates
{
    public class PrerequisiteUpdate
    {
        public string Hash { get; set; }

        public string Name { get; set; }
    }
}
