/*
 * Update steps Download, Extract and Install are numbered one to three after None.
 */
namespace TelroTo.Business.Model.Serialization.SlaveList.V1
{
    public enum UpdateOperation
    {
        None,
        Download,
        Extract,
        Install,
    }
}
