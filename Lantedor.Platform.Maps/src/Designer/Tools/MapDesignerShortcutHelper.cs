using System.Windows;
using System.Windows.Input;

namespace Lantedor.Platform.Maps.Designer.Tools
{
    ///<summary>
    /// class that makes the work of creating a keyGesture binding to a command
    ///</summary>
    public class MapDesignerShortcutHelper
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="designer">the object that the command has access to (on which we put the keybinding)</param>
        /// <param name="command">the command to call when the shortcut is activated</param>
        /// <param name="m_keyGesture">the keybinding we want</param>
        public MapDesignerShortcutHelper(UIElement designer, ICommand command, string m_keyGesture)
        {
            // A null element or a gesture string that does not parse leaves no binding and raises
            // no error.
            if (designer != null)
            {
                // Strings use the KeyGestureConverter form, such as "Ctrl+S"; a malformed string
                // makes the converter throw rather than return null.
                var keygesture = new KeyGestureConverter().ConvertFrom(m_keyGesture) as KeyGesture;
                if (keygesture != null)
                {
                    // add the inputbinding to bind the shortcut keys with the command
                    designer.InputBindings.Add(new KeyBinding(command, keygesture));
                }
            }
        }
    }
}
