using TelroTo.Business.Model.Items;

namespace TelroTo.Business.Model
{
    /// <summary>The gpack item whose extraction an extraction result tells of.</summary>
    public class ExtractionModel
    {
        public ExtractionModel(GpackItem gpackItem)
        {
            GpackItem = gpackItem;
        }

        public GpackItem GpackItem { get; }
    }
}
