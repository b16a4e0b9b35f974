namespace Lantedor.Platform.Maps.Common;

using System.Windows;
using System.Windows.Input;

/// <summary>
/// Keyboard short Cut item used for <see cref="KeyboardShortcutItemView"/>.
/// </summary>
public sealed class KeyboardShortcutItem : DependencyObject
{
    /// <summary>
    /// Modifier key dependency property of keyboard.
    /// </summary>
    public static readonly DependencyProperty ModifierKeysProperty = DependencyProperty.Register("ModifierKeys", typeof(ModifierKeys), typeof(KeyboardShortcutItem), new PropertyMetadata(ModifierKeys.None));

    /// <summary>
    /// Name dependency property.
    /// </summary>
    public static readonly DependencyProperty NameProperty = DependencyProperty.Register("Name", typeof(string), typeof(KeyboardShortcutItem), new PropertyMetadata(string.Empty));

    /// <summary>
    /// Key dependency property of keyboard.
    /// </summary>
    public static readonly DependencyProperty KeyProperty = DependencyProperty.Register("Key", typeof(Key), typeof(KeyboardShortcutItem), new PropertyMetadata(Key.None));

    /// <summary>
    /// Gets or sets the name of keyboard item.
    /// </summary>
    public string Name
    {
        // Defaults to string.Empty when never set. As with any DependencyObject, access from a
        // thread other than the creating one throws InvalidOperationException.
        get { return (string)GetValue(NameProperty); }

        set { SetValue(NameProperty, value); }
    }

    /// <summary>
    /// Gets or sets the value of <see cref="Key"/>.
    /// </summary>
    public Key Key
    {
        // Defaults to Key.None when never set.
        get { return (Key)GetValue(KeyProperty); }

        set { SetValue(KeyProperty, value); }
    }

    /// <summary>
    /// Gets or sets a value indicating the state of modifier.
    /// </summary>
    public ModifierKeys ModifierKeys
    {
        // ModifierKeys is a flags enum, so combinations such as Control | Shift are valid.
        // Defaults to ModifierKeys.None.
        get { return (ModifierKeys)GetValue(ModifierKeysProperty); }

        set { SetValue(ModifierKeysProperty, value); }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="KeyboardShortcutItem"/> class.
    /// </summary>
    /// <param name="name">The name of keyboard Item.</param>
    /// <param name="key">The value of <see cref="Key"/>.</param>
    /// <param name="modifierKey">The state of <see cref="ModifierKeys"/>.</param>
    public KeyboardShortcutItem(string name, Key key, ModifierKeys modifierKey)
    {
        // Each setter stores a local value through SetValue, which takes precedence over styles.
        this.Name = name;
        this.Key = key;
        this.ModifierKeys = modifierKey;
    }
}
