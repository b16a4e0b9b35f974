// Stand-in for the host platform's attribute marking a workspace service that the workspace creates itself, with its name and load order.
namespace Lantedor.Synergis.Common.Interfaces.Services
{
    [System.AttributeUsage(System.AttributeTargets.Class, Inherited = false)]
    public sealed class GeneralServiceAttribute : System.Attribute
    {
        public GeneralServiceAttribute(string name, int order)
        {
            Name = name;
            Order = order;
        }

        public string Name { get; }

        public int Order { get; }
    }
}
