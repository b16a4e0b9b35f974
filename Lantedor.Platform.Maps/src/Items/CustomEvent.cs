/*
 * Shows a custom-event map object as a WPF map item whose template image displays the object's
 * icon and responds to clicks according to its action string. The image part is located in
 * OnApplyTemplate, so the icon and the hand cursor appear only after a template containing an
 * Image named PART_Image is applied. A single click with action "TILE" builds tile content and
 * asks the map host to display it. A double click with action "URL" starts a process with the
 * address in the action data. Both handlers upper-case the action, so "tile" or "Url" match too.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

using Lantedor.Mapping.Interface;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.MapObjects;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Synergis.Common.Interfaces.Tiles;

namespace Lantedor.Platform.Maps.Items
{
    /// <summary>
    /// Represents a map item representing a custom event.
    /// </summary>
    public sealed class CustomEvent : MapItem
    {
        /// <summary>
        /// Source of Icon, Action, ActionData and TileContent; assigned once in the constructor.
        /// </summary>
        private readonly MOCustomEvent m_customEventMapObject;
        /// <summary>
        /// Stays null when the template has no Image named PART_Image, which turns off the icon and
        /// cursor setup.
        /// </summary>
        private Image m_image;

        public override Guid Type
        {
            get
            {
                return new Guid("{859BF9FB-7184-4453-935A-771AA17AFCE9}");
            }
        }

        static CustomEvent()
        {
            // Makes WPF look up this item's default style by the CustomEvent type.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CustomEvent), new FrameworkPropertyMetadata(typeof(CustomEvent)));
        }
        

        public CustomEvent(MOCustomEvent mapObject) : base(mapObject, true)
        {
            m_customEventMapObject = mapObject;
            MinHeight = 20;
            MinWidth = 20;
        }

        protected override IMapObject CreateMapObject()
        {
            return null;
        }

        private bool TryGetValidHttpUri(string text, out Uri uri)
        {
            uri = null;
            bool valid = false;

            if (!string.IsNullOrEmpty(text) && Uri.TryCreate(text, UriKind.Absolute, out Uri tempUri))
            {
                if (tempUri.Scheme == Uri.UriSchemeHttp || tempUri.Scheme == Uri.UriSchemeHttps)
                {
                    uri = tempUri;
                    valid = true;
                }
            }

            return valid;
        }

        public override void OnApplyTemplate()
        {
            // The as-cast yields null when the part is missing or is not an Image.
            m_image = Template?.FindName("PART_Image", this) as Image;

            base.OnApplyTemplate();

            if (m_image != null)
            {
                m_image.MinHeight = 16;
                m_image.MinWidth = 16;

                // An invalid or empty Icon leaves Source as the template set it.
                if (TryGetValidHttpUri(m_customEventMapObject.Icon, out var uri))
                {
                    m_image.Source = new BitmapImage(uri);
                }

                if (!string.IsNullOrEmpty(m_customEventMapObject.Action))
                {
                    m_image.Cursor = Cursors.Hand;
                }
            }
        }

        protected override bool HandleSingleClick()
        {
            // The base result is kept, so a click that shows no tile still reports what the base
            // handled.
            bool handled = base.HandleSingleClick();

            string upperAction = m_customEventMapObject.Action?.ToUpperInvariant();

            if (!string.IsNullOrEmpty(upperAction) && upperAction == "TILE")
            {
                var contentBuilderService = Workspace.Services.Get<ITileContentBuilderService>();

                if (contentBuilderService != null)
                {
                    // ActionData is tried first; TileContent is used only when that build returns
                    // null.
                    ITileContentGroup content = contentBuilderService.Build(m_customEventMapObject.ActionData);

                    if (content == null)
                    {
                        content = contentBuilderService.Build(m_customEventMapObject.TileContent);
                    }

                    if (content != null && MapHost != null)
                    {
                        MapHost.DisplayTile(this, content, false);

                        handled = true;
                    }
                }
            }

            return handled;
        }

        protected override bool HandleDoubleClick()
        {
            // The base result is discarded; the method returns true only when a URL was started.
            base.HandleDoubleClick();

            bool handled = false;

            string upperAction = m_customEventMapObject.Action?.ToUpperInvariant();

            if (!string.IsNullOrEmpty(upperAction) && upperAction == "URL")
            {
                if (TryGetValidHttpUri(m_customEventMapObject.ActionData, out Uri uri))
                {
                    Process.Start(uri.AbsoluteUri);

                    handled = true;
                }
            }

            return handled;
        }

    }

}
