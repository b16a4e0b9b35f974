using System;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Represents an attribute applied to classes representing drawn entities on a designer surface, allowing linking them to a UI control.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class DesignerItemControlAttribute : Attribute
    {
        /// <summary>
        /// Gets the UI control linked to the class representing a drawn entity on a designer surface that may have this attribute declared on it.
        /// </summary>
        public Type ControlType { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DesignerItemControlAttribute"/> class.
        /// </summary>
        /// <param name="typeControl">The UI control to link to the entity on the designer surface.</param>
        public DesignerItemControlAttribute(Type typeControl)
        {
            // The type is stored as given, with no null check and no check that it is a control.
            ControlType = typeControl;
        }
    }
}
