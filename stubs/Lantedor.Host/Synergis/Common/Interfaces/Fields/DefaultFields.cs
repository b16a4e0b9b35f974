// Stand-in for the host platform's catalogue of the default report fields, whose members can carry feature
// attributes. The product's catalogue is not in this tree: it declares no field, so every field counts as ungated.
namespace Lantedor.Synergis.Common.Interfaces.Fields
{
    public static class DefaultFields
    {
    }
}
