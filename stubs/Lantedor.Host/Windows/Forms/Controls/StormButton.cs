// Stand-in for the host platform's Windows Forms toolkit control StormButton (Lantedor.Windows.Forms.Controls): the framework's Button with a skin behaviour, image/text switches and a tooltip text.
namespace Lantedor.Windows.Forms.Controls
{
    public class StormButton : System.Windows.Forms.Button
    {
        public StormButton()
        {
            Behavior = new ButtonBehavior(this, StormButtonSkinManager.ButtonStyle.Standard16);
        }

        public ButtonBehavior Behavior { get; set; }

        public bool ShowImage { get; set; } = true;

        public bool ShowText { get; set; } = true;

        public string ToolTip { get; set; } = string.Empty;

        /// <summary>The skin style and painting switches of one button.</summary>
        public class ButtonBehavior
        {
            public ButtonBehavior(StormButton button, StormButtonSkinManager.ButtonStyle style)
            {
                Button = button;
                Style = style;
            }

            public StormButton Button { get; }

            public StormButtonSkinManager.ButtonStyle Style { get; }

            public bool Animate { get; set; }

            public bool Flash { get; set; }

            public bool IsToggled { get; set; }

            public bool PaintHover { get; set; }
        }
    }
}
