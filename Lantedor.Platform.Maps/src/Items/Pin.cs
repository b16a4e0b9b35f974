/*
 * A map marker control that shows an MOPin's text and tooltip above other map items, using a
 * display priority and z-index of 1000. It cannot be edited. When it is created with a removable
 * pin, pressing any mouse button on it asks its host map to remove its map object.
 */
namespace Lantedor.Platform.Maps.Items
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using Lantedor.Platform.Interfaces.Maps;
    using Lantedor.Platform.Maps.MapObjects;

    public sealed class Pin : MapItem
    {
        /// <summary>
        /// Text is backed by a dependency property so that styles and bindings can read it, but the
        /// setter is private, so it is only set at construction.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(Pin));

        public bool Removable
        {
            get;
        }

        public string Text
        {
            get
            {
                return (string)GetValue(Pin.TextProperty);
            }
            private set
            {
                SetValue(Pin.TextProperty, value);
            }
        }

        public override Guid Type => MOPin.TypeId;

        public override bool CanEdit => false;

        /// <summary>
        /// Makes WPF look for a default style keyed to Pin instead of the style of its base type.
        /// </summary>
        static Pin()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(Pin), 
                new FrameworkPropertyMetadata(typeof(Pin)));
        }

        /// <summary>
        /// With this constructor, Text and tooltip keep their default values and Removable stays
        /// false.
        /// </summary>
        public Pin()
        {

        }

        public Pin(MOPin pin) : base(pin, true)
        {
            DisplayPriority = 1000;
            Text = pin.Text;
            ToolTipText = pin.ToolTipText;
            Removable = pin.Removable;
            SetValue(Panel.ZIndexProperty, 1000);
        }

        protected override IMapObject CreateMapObject()
        {
            return null;
        }

        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseDown(e);
            if(Removable)
            {
                IMapObject objectToRemove = MapObject;
                // MapHost is cast directly, so a host that is not an IMapInstance throws, and a
                // null host skips the removal. Setting Handled also makes later handlers see this
                // press as already handled.
                if(objectToRemove != null)
                {
                    ((IMapInstance)MapHost)?.Remove(objectToRemove);
                    e.Handled = true;
                }
            }
        }
    }
}
