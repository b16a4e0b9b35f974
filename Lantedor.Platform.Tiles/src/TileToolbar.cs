using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Lantedor.Synergis.Tiles.Controls;

namespace Lantedor.Synergis.Tiles
{
    /// <summary>
    /// The bar at the top of a tile: the tile's number (shown from 1) before the information
    /// viewers of its views. While it blinks, the overlay keeps it shown.
    /// </summary>
    public class TileToolbar : SimpleTileToolbar
    {
        public static readonly DependencyProperty TileNumberProperty = DependencyProperty.Register(nameof(TileNumber), typeof(int), typeof(TileToolbar), new PropertyMetadata(0));

        public static readonly DependencyProperty IsBlinkingProperty = DependencyProperty.Register(nameof(IsBlinking), typeof(bool), typeof(TileToolbar), new PropertyMetadata(false, OnPropertyIsBlinkingChanged));

        /// <summary>Raised when <see cref="IsBlinking"/> changes.</summary>
        public event EventHandler BlinkingChanged;

        /// <summary>The zero-based position of the tile in its layout.</summary>
        public int TileNumber
        {
            get => (int)GetValue(TileNumberProperty);
            set => SetValue(TileNumberProperty, value);
        }

        public bool IsBlinking
        {
            get => (bool)GetValue(IsBlinkingProperty);
            set => SetValue(IsBlinkingProperty, value);
        }

        protected override UIElement CreateContent(Panel viewersPanel)
        {
            var number = new TextBlock { Margin = new Thickness(4, 0, 4, 0), VerticalAlignment = VerticalAlignment.Center };
            number.SetBinding(TextBlock.TextProperty, new Binding(nameof(TileNumber)) { Source = this, Converter = new TileNumberToStringConverter() });
            var dock = new DockPanel { LastChildFill = true };
            DockPanel.SetDock(number, Dock.Left);
            dock.Children.Add(number);
            dock.Children.Add(viewersPanel);
            return dock;
        }

        private static void OnPropertyIsBlinkingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var toolbar = (TileToolbar)d;
            toolbar.BlinkingChanged?.Invoke(toolbar, EventArgs.Empty);
        }
    }
}
