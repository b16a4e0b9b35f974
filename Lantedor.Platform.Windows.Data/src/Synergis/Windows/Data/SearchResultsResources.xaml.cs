/*
 * Partial class paired with XAML; its constructor loads the markup-defined content.
 */
namespace Lantedor.Synergis.Windows.Data
{
    public partial class SearchResultsResources
    {
        #region Constructors

        public SearchResultsResources()
        {
            // Without this call, the markup-declared content is never created on the instance.
            InitializeComponent();
        }

        #endregion Constructors
    }
}
