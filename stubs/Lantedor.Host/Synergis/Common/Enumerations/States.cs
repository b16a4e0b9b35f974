// Stand-in for the host platform's states an entity can be in.
namespace Lantedor.Synergis.Common.Enumerations
{
    public enum States
    {
        RootArea
    }
}
