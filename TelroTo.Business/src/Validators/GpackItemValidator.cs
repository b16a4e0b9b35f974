/*
 * Default validator: Validate marks any item installable without checks, and the product-specific
 * subclasses override it with their own checks.
 */
using TelroTo.Business.Model.Items;
using TelroTo.Common.Logging;
using TelroTo.OnlineServiceProxy;
using TelroTo.Common.Helpers;
using TelroTo.Common.Resources;

namespace TelroTo.Business.Validators
{
    public class GpackItemValidator
    {
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        public virtual void Validate(GpackItem item)
        {
            item.IsInstallable = true;
        }
    }
}
