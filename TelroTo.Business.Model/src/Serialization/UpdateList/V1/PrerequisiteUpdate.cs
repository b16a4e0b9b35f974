namespace TelroTo.Business.Model.Serialization.UpdateList.V1
{
    /// <summary>
    /// Identifies a required earlier update by hash and name.
    /// </summary>
    public class PrerequisiteUpdate
    {
        public string Hash { get; set; }
        public string Name { get; set; }
    }
}
