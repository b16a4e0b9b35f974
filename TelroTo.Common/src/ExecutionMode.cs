/*
 * Normal (0) or Degraded (1); a field left unset is Normal.
 */
namespace TelroTo.Common
{
    public enum ExecutionMode
    {
        Normal = 0,
        Degraded = 1
    }
}
