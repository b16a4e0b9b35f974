// Stand-in for the host platform's result codes (the numbers are the tree's own; Success is 0, what the unit APIs answer on success).
namespace Lantedor.Synergis.Common.Enumerations
{
    public enum ErrorCode
    {
        Success,
    }
}
