/*
 * Holds the formatting state of a rich-text email template editor as WPF dependency properties a
 * view can bind to, and converts a TextRange to and from HTML or plain text. When the selection
 * moves, the view calls ProcessTextSelection, which reads the selection's formatting into the
 * Selected* and Is*Selected properties. The Update*OfTextSelection and Toogle* methods push a
 * choice back onto the selection. Every edit path ends in MarkAsDirty, which raises Modified once
 * until MarkAsClean resets the flag. Adding formatting sets MustExportAsHtml, and any change of
 * that property also marks the presenter dirty.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using Lantedor.Html;

namespace Lantedor.Platform.Windows.Controls.EmailNotification
{
    /// <summary>
    /// Derives from DependencyObject only so its state can be exposed as bindable dependency
    /// properties; it holds no visual element itself.
    /// </summary>
    public sealed class EmailTemplateEditorPresenter : DependencyObject
    {
        public static readonly DependencyProperty FontFamiliesProperty;

        public static readonly DependencyProperty FontSizesProperty;

        public static readonly DependencyProperty IsBoldSelectedProperty;

        public static readonly DependencyProperty IsItalicSelectedProperty;

        public static readonly DependencyProperty IsUnderlineSelectedProperty;

        public static readonly DependencyProperty MustExportAsHtmlProperty;

        public static readonly DependencyProperty SelectedFontColorProperty;

        public static readonly DependencyProperty SelectedFontFamilyProperty;

        public static readonly DependencyProperty SelectedFontSizeProperty;

        /// <summary>
        /// Filled once in the static constructor; the instance constructor's default pick of 14
        /// relies on 14 being in this list, otherwise First throws.
        /// </summary>
        private static readonly double[] CommonlyUsedFontSizes;

        /// <summary>
        /// Set by MarkAsDirty and cleared only by MarkAsClean, so Modified fires at most once
        /// between two MarkAsClean calls.
        /// </summary>
        private bool m_isDirty;

        /// <summary>
        /// True only while UpdateFontColorSelection copies the selection's colour into
        /// SelectedFontColor, so a call to UpdateFontColorOfTextSelection made during that write
        /// returns without touching the text.
        /// </summary>
        private bool m_isBackgroundAction;

        public ObservableCollection<FontFamilyComboBoxItem> FontFamilies
        {
            get
            {
                return (ObservableCollection<FontFamilyComboBoxItem>) GetValue(FontFamiliesProperty);
            }
            private set
            {
                SetValue(FontFamiliesProperty, value);
            }
        }

        public ObservableCollection<FontSizeComboBoxItem> FontSizes
        {
            get
            {
                return (ObservableCollection<FontSizeComboBoxItem>) GetValue(FontSizesProperty);
            }
            private set
            {
                SetValue(FontSizesProperty, value);
            }
        }

        /// <summary>
        /// Null means the selection gave no single weight (mixed or unset); true or false
        /// otherwise.
        /// </summary>
        public bool? IsBoldSelected
        {
            get
            {
                return (bool?) GetValue(IsBoldSelectedProperty);
            }
            set
            {
                SetValue(IsBoldSelectedProperty, value);
            }
        }

        public bool? IsItalicSelected
        {
            get
            {
                return (bool?) GetValue(IsItalicSelectedProperty);
            }
            set
            {
                SetValue(IsItalicSelectedProperty, value);
            }
        }

        public bool? IsUnderlineSelected
        {
            get
            {
                return (bool?) GetValue(IsUnderlineSelectedProperty);
            }
            set
            {
                SetValue(IsUnderlineSelectedProperty, value);
            }
        }

        /// <summary>
        /// This class only ever sets it to true, from a formatting action; removing bold, italics
        /// or underline leaves it as it is.
        /// </summary>
        public bool MustExportAsHtml
        {
            get
            {
                return (bool) GetValue(MustExportAsHtmlProperty);
            }
            set
            {
                SetValue(MustExportAsHtmlProperty, value);
            }
        }

        public Color SelectedFontColor
        {
            get
            {
                return (Color) GetValue(SelectedFontColorProperty);
            }
            set
            {
                SetValue(SelectedFontColorProperty, value);
            }
        }

        public FontFamilyComboBoxItem SelectedFontFamily
        {
            get
            {
                return (FontFamilyComboBoxItem) GetValue(SelectedFontFamilyProperty);
            }
            set
            {
                SetValue(SelectedFontFamilyProperty, value);
            }
        }

        public FontSizeComboBoxItem SelectedFontSize
        {
            get
            {
                return (FontSizeComboBoxItem) GetValue(SelectedFontSizeProperty);
            }
            set
            {
                SetValue(SelectedFontSizeProperty, value);
            }
        }

        /// <summary>
        /// Only MustExportAsHtml gets metadata (default false plus a change callback); the other
        /// properties take their type's default until the instance constructor assigns them.
        /// </summary>
        static EmailTemplateEditorPresenter()
        {
            EmailTemplateEditorPresenter.CommonlyUsedFontSizes = new double[]
            {
                7,
                8,
                9,
                9.5,
                10,
                11,
                12,
                13,
                14,
                15,
                16,
                17,
                18,
                19,
                20,
                22,
                24,
                26,
                28,
                30
            };
            EmailTemplateEditorPresenter.SelectedFontFamilyProperty = DependencyProperty.Register("SelectedFontFamily", typeof(FontFamilyComboBoxItem), typeof(EmailTemplateEditorPresenter));
            EmailTemplateEditorPresenter.FontFamiliesProperty = DependencyProperty.Register("FontFamilies", typeof(ObservableCollection<FontFamilyComboBoxItem>), typeof(EmailTemplateEditorPresenter));
            EmailTemplateEditorPresenter.SelectedFontSizeProperty = DependencyProperty.Register("SelectedFontSize", typeof(FontSizeComboBoxItem), typeof(EmailTemplateEditorPresenter));
            EmailTemplateEditorPresenter.FontSizesProperty = DependencyProperty.Register("FontSizes", typeof(ObservableCollection<FontSizeComboBoxItem>), typeof(EmailTemplateEditorPresenter));
            EmailTemplateEditorPresenter.SelectedFontColorProperty = DependencyProperty.Register("SelectedFontColor", typeof(Color), typeof(EmailTemplateEditorPresenter));
            EmailTemplateEditorPresenter.IsBoldSelectedProperty = DependencyProperty.Register("IsBoldSelected", typeof(bool?), typeof(EmailTemplateEditorPresenter));
            EmailTemplateEditorPresenter.IsItalicSelectedProperty = DependencyProperty.Register("IsItalicSelected", typeof(bool?), typeof(EmailTemplateEditorPresenter));
            EmailTemplateEditorPresenter.IsUnderlineSelectedProperty = DependencyProperty.Register("IsUnderlineSelected", typeof(bool?), typeof(EmailTemplateEditorPresenter));
            PropertyMetadata metadata = new PropertyMetadata(false, new PropertyChangedCallback(EmailTemplateEditorPresenter.OnPropertyMustExportAsHtmlChanged));
            EmailTemplateEditorPresenter.MustExportAsHtmlProperty = DependencyProperty.Register("MustExportAsHtml", typeof(bool), typeof(EmailTemplateEditorPresenter), metadata);
        }

        /// <summary>
        /// Fills both lists and then selects the alphabetically first system font family, size 14
        /// and black; this needs at least one installed font family, or First throws.
        /// </summary>
        public EmailTemplateEditorPresenter()
        {
            this.FontFamilies = new ObservableCollection<FontFamilyComboBoxItem>();
            this.FontSizes = new ObservableCollection<FontSizeComboBoxItem>();
            this.FillAvailableFontFamiliesSelection();
            this.FillAvailableFontSizesSelection();
            this.SelectedFontFamily = this.FontFamilies.First<FontFamilyComboBoxItem>();
            // The difference must be below double.Epsilon, which in practice means exactly 14.0.
            this.SelectedFontSize = this.FontSizes.First((FontSizeComboBoxItem f) => Math.Abs(f.Value - 14.0) < double.Epsilon);
            this.SelectedFontColor = Colors.Black;
        }

        /// <summary>
        /// Raised only on the transition from clean to dirty, not on every edit.
        /// </summary>
        public event EventHandler<EventArgs> Modified;

        /// <summary>
        /// WPF runs this only when the stored value actually changes, so setting MustExportAsHtml
        /// to true a second time does not call MarkAsDirty again.
        /// </summary>
        private static void OnPropertyMustExportAsHtmlChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            EmailTemplateEditorPresenter emailTemplateEditorPresenter = o as EmailTemplateEditorPresenter;
            if (emailTemplateEditorPresenter == null)
            {
                return;
            }
            emailTemplateEditorPresenter.MarkAsDirty();
        }

        /// <summary>
        /// The format is chosen by the caller's asHtml argument; MustExportAsHtml is not consulted
        /// here.
        /// </summary>
        public string Export(TextRange textRange, bool asHtml)
        {
            if (!asHtml)
            {
                return EmailTemplateEditorPresenter.ExportAsPlainText(textRange);
            }
            return EmailTemplateEditorPresenter.ExportAsHtml(textRange);
        }

        /// <summary>
        /// For every text change in the view; only the first one after MarkAsClean raises Modified.
        /// </summary>
        public void HandleTextChange()
        {
            this.MarkAsDirty();
        }

        /// <summary>
        /// Replaces the content of textRange with the parsed input and does not mark the presenter
        /// dirty.
        /// </summary>
        public void Import(TextRange textRange, string importedText, bool asHtml)
        {
            if (asHtml)
            {
                EmailTemplateEditorPresenter.ImportAsHtml(textRange, importedText);
                return;
            }
            EmailTemplateEditorPresenter.ImportAsPlainText(textRange, importedText);
        }

        /// <summary>
        /// After this, the next edit raises Modified again.
        /// </summary>
        public void MarkAsClean()
        {
            this.m_isDirty = false;
        }

        /// <summary>
        /// Writing the bound properties here does not mark the presenter dirty, because none of
        /// them has a change callback.
        /// </summary>
        public void ProcessTextSelection(TextSelection textSelection)
        {
            this.UpdateFontFamilySelection(textSelection);
            this.UpdateFontSizeSelection(textSelection);
            this.UpdateFontColorSelection(textSelection);
            this.UpdateFontWeightSelection(textSelection);
            this.UpdateFontStyleSelection(textSelection);
            this.UpdateFontUnderlineSelection(textSelection);
        }

        /// <summary>
        /// Returns early during the colour sync in UpdateFontColorSelection, so only a colour the
        /// user chose is applied.
        /// </summary>
        public void UpdateFontColorOfTextSelection(TextSelection textSelection)
        {
            if (this.m_isBackgroundAction)
            {
                return;
            }
            textSelection.ApplyPropertyValue(TextElement.ForegroundProperty, new SolidColorBrush(this.SelectedFontColor));
            this.MustExportAsHtml = true;
            this.MarkAsDirty();
        }

        /// <summary>
        /// A null selection, as left by UpdateFontFamilySelection when no list entry matches,
        /// applies nothing.
        /// </summary>
        public void UpdateFontFamilyOfTextSelection(TextSelection textSelection)
        {
            if (this.SelectedFontFamily == null)
            {
                return;
            }
            textSelection.ApplyPropertyValue(TextElement.FontFamilyProperty, this.SelectedFontFamily.ToString());
            this.MustExportAsHtml = true;
            this.MarkAsDirty();
        }

        /// <summary>
        /// A size read from text that is not in FontSizes is still a valid item here and gets
        /// applied as is.
        /// </summary>
        public void UpdateFontSizeOfTextSelection(TextSelection textSelection)
        {
            if (this.SelectedFontSize == null)
            {
                return;
            }
            textSelection.ApplyPropertyValue(TextElement.FontSizeProperty, this.SelectedFontSize.Value);
            this.MustExportAsHtml = true;
            this.MarkAsDirty();
        }

        /// <summary>
        /// Only an exact Bold value counts as bold here, unlike IsFontWeightBold; SemiBold text
        /// therefore becomes Bold, and a mixed selection (which does not equal Bold) is bolded as a
        /// whole.
        /// </summary>
        public void ToogleFontWeightOfTextSelection(TextSelection textSelection)
        {
            object propertyValue = textSelection.GetPropertyValue(TextElement.FontWeightProperty);
            if (propertyValue.Equals(FontWeights.Bold))
            {
                textSelection.ApplyPropertyValue(TextElement.FontWeightProperty, FontWeights.Normal);
                this.IsBoldSelected = new bool?(false);
            }
            else
            {
                textSelection.ApplyPropertyValue(TextElement.FontWeightProperty, FontWeights.Bold);
                this.IsBoldSelected = new bool?(true);
                this.MustExportAsHtml = true;
            }
            this.MarkAsDirty();
        }

        /// <summary>
        /// As with weight, a mixed or Oblique selection is not Italic and so gets italics applied.
        /// </summary>
        public void ToogleFontItalicsOfTextSelection(TextSelection textSelection)
        {
            object propertyValue = textSelection.GetPropertyValue(TextElement.FontStyleProperty);
            if (propertyValue.Equals(FontStyles.Italic))
            {
                textSelection.ApplyPropertyValue(TextElement.FontStyleProperty, FontStyles.Normal);
                this.IsItalicSelected = new bool?(false);
            }
            else
            {
                textSelection.ApplyPropertyValue(TextElement.FontStyleProperty, FontStyles.Italic);
                this.IsItalicSelected = new bool?(true);
                this.MustExportAsHtml = true;
            }
            this.MarkAsDirty();
        }

        /// <summary>
        /// A mixed selection reads as a non-collection, which the as-cast turns into null, so
        /// IsTextUnderlined returns false and underline is applied.
        /// </summary>
        public void ToogleFontUnderlineOfTextSelection(TextSelection textSelection)
        {
            object propertyValue = textSelection.GetPropertyValue(Inline.TextDecorationsProperty);
            if (EmailTemplateEditorPresenter.IsTextUnderlined(propertyValue as TextDecorationCollection))
            {
                // Null clears the whole decorations value on the selection, not just the underline
                // entry.
                textSelection.ApplyPropertyValue(Inline.TextDecorationsProperty, null);
                this.IsUnderlineSelected = new bool?(false);
            }
            else
            {
                textSelection.ApplyPropertyValue(Inline.TextDecorationsProperty, TextDecorations.Underline);
                this.IsUnderlineSelected = new bool?(true);
                this.MustExportAsHtml = true;
            }
            this.MarkAsDirty();
        }

        /// <summary>
        /// Saves the range as XAML into memory, decodes it as UTF-8 and then converts that XAML to
        /// HTML.
        /// </summary>
        private static string ExportAsHtml(TextRange textRange)
        {
            MemoryStream memoryStream = new MemoryStream();
            textRange.Save(memoryStream, DataFormats.Xaml);
            string xaml = Encoding.UTF8.GetString(memoryStream.ToArray());
            return XamlConverter.ToHtml(xaml, false);
        }

        /// <summary>
        /// The Text format is read back as UTF-8, so the bytes Save writes are decoded that way.
        /// </summary>
        private static string ExportAsPlainText(TextRange textRange)
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                textRange.Save(memoryStream, DataFormats.Text);
                return Encoding.UTF8.GetString(memoryStream.ToArray());
            }
        }

        /// <summary>
        /// HTML is converted to XAML first; null or empty input skips the converter and loads an
        /// empty stream.
        /// </summary>
        public static void ImportAsHtml(TextRange textRange, string importedText)
        {
            byte[] bytes = new byte[0];
            if (!string.IsNullOrEmpty(importedText))
            {
                string s = HtmlConverter.ToXaml(importedText, false);
                bytes = Encoding.UTF8.GetBytes(s);
            }
            MemoryStream stream = new MemoryStream(bytes);
            textRange.Load(stream, DataFormats.Xaml);
        }

        /// <summary>
        /// Encodes the text as UTF-8 for Load; null or empty input loads an empty stream.
        /// </summary>
        public static void ImportAsPlainText(TextRange textRange, string importedText)
        {
            byte[] bytes = new byte[0];
            if (!string.IsNullOrEmpty(importedText))
            {
                bytes = Encoding.UTF8.GetBytes(importedText);
            }
            MemoryStream stream = new MemoryStream(bytes);
            textRange.Load(stream, DataFormats.Text);
        }

        /// <summary>
        /// Only Italic counts; Oblique and Normal return false.
        /// </summary>
        private static bool IsFontStyleItalic(FontStyle fontStyle)
        {
            return fontStyle == FontStyles.Italic;
        }

        /// <summary>
        /// Any of five heavy weights counts as bold, e.g. SemiBold gives true while Medium or Black
        /// give false.
        /// </summary>
        private static bool IsFontWeightBold(FontWeight fontWeight)
        {
            return fontWeight == FontWeights.Bold || fontWeight == FontWeights.DemiBold || fontWeight == FontWeights.ExtraBold || fontWeight == FontWeights.SemiBold || fontWeight == FontWeights.UltraBold;
        }

        /// <summary>
        /// Accepts null (no decorations) and returns true if any entry sits at the Underline
        /// location, whatever its pen.
        /// </summary>
        private static bool IsTextUnderlined(IEnumerable<TextDecoration> decorationCollection)
        {
            return decorationCollection != null && decorationCollection.Count((TextDecoration d) => d.Location == TextDecorationLocation.Underline) != 0;
        }

        /// <summary>
        /// Sorted by Source so the constructor's First pick is the alphabetically first family.
        /// </summary>
        private void FillAvailableFontFamiliesSelection()
        {
            foreach (System.Windows.Media.FontFamily fontFamily in from f in Fonts.SystemFontFamilies
            orderby f.Source
            select f)
            {
                this.FontFamilies.Add(new FontFamilyComboBoxItem(fontFamily.Source));
            }
        }

        /// <summary>
        /// Adds one item per entry, keeping the list's ascending order, so FontSizes ends up with
        /// 20 items.
        /// </summary>
        private void FillAvailableFontSizesSelection()
        {
            for (int i = 0; i < EmailTemplateEditorPresenter.CommonlyUsedFontSizes.Length; i++)
            {
                this.FontSizes.Add(new FontSizeComboBoxItem(EmailTemplateEditorPresenter.CommonlyUsedFontSizes[i]));
            }
        }

        /// <summary>
        /// Only the clean-to-dirty step raises Modified; further calls while dirty do nothing.
        /// </summary>
        private void MarkAsDirty()
        {
            if (this.m_isDirty)
            {
                return;
            }
            this.m_isDirty = true;
            this.RaiseModified();
        }

        private void RaiseModified()
        {
            // Copying the delegate first means a handler removed between the null check and the
            // call cannot leave a null to invoke.
            EventHandler<EventArgs> modified = this.Modified;
            if (modified != null)
            {
                modified(this, new EventArgs());
            }
        }

        /// <summary>
        /// Mixed or unset foregrounds fall back to black; the flag around the write keeps
        /// UpdateFontColorOfTextSelection from reapplying the colour.
        /// </summary>
        private void UpdateFontColorSelection(TextSelection textSelection)
        {
            SolidColorBrush solidColorBrush = null;
            object propertyValue = textSelection.GetPropertyValue(TextElement.ForegroundProperty);
            if (propertyValue != null && propertyValue != DependencyProperty.UnsetValue)
            {
                solidColorBrush = (SolidColorBrush) propertyValue;
            }
            this.m_isBackgroundAction = true;
            this.SelectedFontColor = ((solidColorBrush == null) ? Colors.Black : solidColorBrush.Color);
            this.m_isBackgroundAction = false;
        }

        /// <summary>
        /// Matches the selection's family source against the list entries case-insensitively; a
        /// mixed selection or a family not in the list leaves SelectedFontFamily null.
        /// </summary>
        private void UpdateFontFamilySelection(TextSelection textSelection)
        {
            FontFamilyComboBoxItem fontFamilyComboBoxItem = null;
            object propertyValue = textSelection.GetPropertyValue(TextElement.FontFamilyProperty);
            if (propertyValue != null && propertyValue != DependencyProperty.UnsetValue)
            {
                foreach (FontFamilyComboBoxItem fontFamilyComboBoxItem2 in this.FontFamilies)
                {
                    if (((System.Windows.Media.FontFamily) propertyValue).Source.ToLowerInvariant() == fontFamilyComboBoxItem2.ToString().ToLowerInvariant())
                    {
                        fontFamilyComboBoxItem = fontFamilyComboBoxItem2;
                        break;
                    }
                }
            }
            this.SelectedFontFamily = fontFamilyComboBoxItem;
        }

        /// <summary>
        /// Creates a new item instead of looking one up, so the view's list can match it only
        /// through FontSizeComboBoxItem.Equals; for example 14 matches the list entry while 21
        /// matches none.
        /// </summary>
        private void UpdateFontSizeSelection(TextSelection textSelection)
        {
            FontSizeComboBoxItem fontSizeComboBoxItem = null;
            object propertyValue = textSelection.GetPropertyValue(TextElement.FontSizeProperty);
            if (propertyValue != null && propertyValue != DependencyProperty.UnsetValue)
            {
                fontSizeComboBoxItem = new FontSizeComboBoxItem((double) propertyValue);
            }
            this.SelectedFontSize = fontSizeComboBoxItem;
        }

        /// <summary>
        /// Null for a mixed or unset style, otherwise whether it is exactly Italic.
        /// </summary>
        private void UpdateFontStyleSelection(TextSelection textSelection)
        {
            bool? flag = null;
            object propertyValue = textSelection.GetPropertyValue(TextElement.FontStyleProperty);
            if (propertyValue != null && propertyValue != DependencyProperty.UnsetValue)
            {
                flag = new bool?(EmailTemplateEditorPresenter.IsFontStyleItalic((FontStyle) propertyValue));
            }
            this.IsItalicSelected = flag;
        }

        /// <summary>
        /// Null for mixed decorations, otherwise whether any of them is an underline.
        /// </summary>
        private void UpdateFontUnderlineSelection(TextSelection textSelection)
        {
            bool? flag = null;
            object propertyValue = textSelection.GetPropertyValue(Inline.TextDecorationsProperty);
            if (propertyValue != null && propertyValue != DependencyProperty.UnsetValue)
            {
                flag = new bool?(EmailTemplateEditorPresenter.IsTextUnderlined((TextDecorationCollection) propertyValue));
            }
            this.IsUnderlineSelected = flag;
        }

        /// <summary>
        /// Null for a mixed weight, otherwise whether it is one of the bold-like weights in
        /// IsFontWeightBold.
        /// </summary>
        private void UpdateFontWeightSelection(TextSelection textSelection)
        {
            bool? flag = null;
            object propertyValue = textSelection.GetPropertyValue(TextElement.FontWeightProperty);
            if (propertyValue != null && propertyValue != DependencyProperty.UnsetValue)
            {
                flag = new bool?(EmailTemplateEditorPresenter.IsFontWeightBold((FontWeight) propertyValue));
            }
            this.IsBoldSelected = flag;
        }
    }
}
