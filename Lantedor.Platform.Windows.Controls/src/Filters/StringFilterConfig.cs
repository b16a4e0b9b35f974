namespace Lantedor.Platform.Windows.Controls.Filters
{
    using System.Windows;
    using Lantedor.Synergis.Common.Enumerations;

    /// <summary>
    /// Subclasses describe what the text box of a <see cref="StringFilter"/> accepts and how it looks; the filter gets the
    /// subclass's type through <see cref="FilterBase.SetParameters"/>.
    /// </summary>
    public abstract class StringFilterConfig
    {
        /// <summary>Gets whether spaces may be typed.</summary>
        public virtual bool AllowSpaces => true;

        /// <summary>Gets whether only a number may be typed.</summary>
        public virtual bool IsNumeric => false;

        /// <summary>Gets the most characters the text may hold; 0 for no limit.</summary>
        public virtual int MaxLength => 0;

        /// <summary>Gets the callback told of every change of the text, or null.</summary>
        public virtual StringFilter.TextSearchChangedHandler TextSearchChangedCallback => null;

        /// <summary>Gets setters applied to the text box's style, or null.</summary>
        public virtual SetterBaseCollection StyleSetterCollection => null;

        /// <summary>Gets the text shown for a search mode, or null for none.</summary>
        public abstract string GeSearchModeText(StringSearchMode searchMode);
    }
}
