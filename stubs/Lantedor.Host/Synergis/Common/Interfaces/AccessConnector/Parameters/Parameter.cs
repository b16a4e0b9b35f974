// Stand-in for the host platform's parameter of a localised description (a value put in the text's placeholder).
namespace Lantedor.Synergis.Common.Interfaces.AccessConnector.Parameters
{
    public class Parameter
    {
        public Parameter(string value)
        {
            Value = value;
        }

        public string Value { get; }
    }
}
