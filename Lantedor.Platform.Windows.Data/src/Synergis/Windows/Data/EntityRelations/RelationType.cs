/*
 * Distinguishes hierarchical relations between entities from logical ones.
 */
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Windows.Data.EntityRelations
{
    public enum RelationType
    {
        Hierarchical,
        Logical
    }
}
