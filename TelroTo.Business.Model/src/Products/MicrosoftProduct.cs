/*
 * Base product whose Name defaults to the Microsoft label from resources.
 */
using TelroTo.Common.Resources;


namespace TelroTo.Business.Model.Products
{
    public class MicrosoftProduct : Product
    {
        public override string Name { get; set; } = CommonResources.STE_LABEL_PRODUCT_NAME_MICROSOFT;
    }
}
