/*
 * Exposes the field descriptors and token items of a parent condition in rules.
 */
using Lantedor.Windows.Controls;
using System.Collections.Generic;

namespace Lantedor.Platform.Windows.Data.Rules
{
    public interface IParentCondition
    {
        IList<Lantedor.Platform.Interfaces.Rules.IFieldDescriptor> Fields { get; }
        IEnumerable<ITokenItem> Tokens { get; }
    }
}
