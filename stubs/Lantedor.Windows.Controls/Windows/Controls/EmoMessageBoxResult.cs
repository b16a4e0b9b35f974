// Stand-in for the host platform's WPF toolkit message box answer (Lantedor.Windows.Controls.EmoMessageBoxResult).
namespace Lantedor.Windows.Controls
{
    public class EmoMessageBoxResult
    {
        public EmoMessageBoxResult(EmoMessageBoxInput input)
        {
            Input = input;
        }

        /// <summary>The button the user chose (None when the box was closed).</summary>
        public EmoMessageBoxInput Input { get; set; }

        /// <summary>Whether the box's check box was checked.</summary>
        public bool IsCheckBoxChecked { get; set; }

        /// <summary>An answer with no button chosen (None).</summary>
        public EmoMessageBoxResult()
            : this(EmoMessageBoxInput.None)
        {
        }
    }
}
