// Stand-in for the host platform's Windows Forms toolkit form StormBorderlessForm (Lantedor.Windows.Forms.Controls): the framework's Form with the shared look and feel.
namespace Lantedor.Windows.Forms.Controls
{
    public class StormBorderlessForm : System.Windows.Forms.Form
    {
        public static LooknFeelManager LooknFeelManager { get; set; }
    }
}
