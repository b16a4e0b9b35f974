using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Lantedor.Windows.Controls;

namespace Lantedor.Platform.Windows.Controls;

/// <summary>
/// A <see cref="ComboBox"/> that always displays the SelectedItem in a ContentPresenter with IsItemsHost="False"
/// </summary>
public class ContainerComboBox : EmoComboBox
{
    #region Dependency properties
    /// <summary>
    /// Gets or sets the image displayed as the selected item.
    /// </summary>
    public ImageSource DisplayedImage
    {
        // The cast is safe because the property is registered with type ImageSource; an unset
        // value reads back as null.
        get { return (ImageSource)GetValue(DisplayedImageProperty); }
        set { SetValue(DisplayedImageProperty, value); }
    }

    /// <summary>
    /// Registers DisplayedImageProperty as a dependency property
    /// </summary>
    public static readonly DependencyProperty DisplayedImageProperty =
        DependencyProperty.Register(
            nameof(DisplayedImage), typeof(ImageSource), typeof(ContainerComboBox));

    /// <summary>
    /// Gets or sets the text displayed as the selected item.
    /// </summary>
    public string DisplayedText
    {
        get { return (string)GetValue(DisplayedTextProperty); }
        set { SetValue(DisplayedTextProperty, value); }
    }

    /// <summary>
    /// Registers <see cref="DisplayedTextProperty"/> as a dependency property.
    /// </summary>
    public static readonly DependencyProperty DisplayedTextProperty =
        DependencyProperty.Register(
            nameof(DisplayedText), typeof(string), typeof(ContainerComboBox));
    #endregion

    /// <summary>
    /// Initializes an instance of <see cref="ContainerComboBox"/>.
    /// </summary>
    public ContainerComboBox()
    {
        // Set once here so every instance supports transparency without each caller having to set
        // it.
        SupportsTransparency = true;
    }

    /// <summary>
    /// Overrides the trigger to open a ComboBox's drop-down portion when the control has received focus.
    /// </summary>
    protected override void OnIsKeyboardFocusWithinChanged(DependencyPropertyChangedEventArgs e)
    {
    }

    /// <summary>
    /// Provides class handling for when a keyboard key is pressed while the mouse pointer is over this control.
    /// </summary>
    /// <param name="e">The key event data.</param>
    protected override void OnKeyDown(KeyEventArgs e)
    {
        //we do not want to scroll selection on combobox with up/down but we need the scrollviewer to scroll when selecting an item
        e.Handled = false;
    }

    /// <summary>
    /// Always create ContentePresenters instead of using the default behavior which creates a TextBlock
    /// </summary>
    protected override DependencyObject GetContainerForItemOverride()
    {
        // Every generated item container is a ContentPresenter, which keeps item presentation
        // consistent with the selected-item display.
        return new ContentPresenter();
    }

    /// <summary>
    /// Will prevent WPF from using this control's default behavior by returning true if contentPresenter
    /// </summary>
    protected override bool IsItemItsOwnContainerOverride(object item)
    {
        // Items that are already ContentPresenters are used directly as their own containers, so
        // no second presenter wraps them.
        return item is ContentPresenter;
    }
}
