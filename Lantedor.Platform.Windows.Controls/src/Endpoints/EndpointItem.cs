using Lantedor.Windows.Controls;

using System;
using System.Windows;

namespace Lantedor.Platform.Windows.Controls.Endpoints
{
    /// <summary>
    /// Represents a single endpoint item that can be used with an EndpointConfigurationBox
    /// </summary>
    public class EndpointItem : DependencyObject
    {
        #region Dependency properties
        /// <summary>
        /// Backing store for the <see cref="IsEditable"/> property
        /// </summary>
        public static readonly DependencyProperty IsEditableProperty = DependencyProperty.Register(nameof(IsEditable),
                                                                                            typeof(bool),
                                                                                            typeof(EndpointItem),
                                                                                            new PropertyMetadata(false));

        /// <summary>
        /// Backing store for the <see cref="Error"/> property
        /// </summary>
        public static readonly DependencyProperty ErrorProperty = DependencyProperty.Register(nameof(Error),
                                                                                        typeof(string),
                                                                                        typeof(EndpointItem),
                                                                                        new PropertyMetadata(null));

        /// <summary>
        /// Backing store for the <see cref="IsInEditMode"/> property
        /// </summary>
        public static readonly DependencyProperty IsInEditModeProperty = DependencyProperty.Register(
            nameof(IsInEditMode),
            typeof(bool),
            typeof(EndpointItem),
            new PropertyMetadata(false, OnPropertyIsInEditModeChanged));

        /// <summary>
        /// Backing store for the <see cref="IsInvalidURL"/> property
        /// </summary>
        public static readonly DependencyProperty IsInvalidURLProperty = DependencyProperty.Register(
            nameof(IsInvalidURL),
            typeof(bool),
            typeof(EndpointItem),
            new PropertyMetadata(true));

        /// <summary>
        /// Backing store for the <see cref="URL"/> property
        /// </summary>
        public static readonly DependencyProperty URLProperty = DependencyProperty.Register(
            nameof(URL),
            typeof(string),
            typeof(EndpointItem),
            new PropertyMetadata(string.Empty, OnPropertyURLChanged));

        /// <summary>
        /// Backing store for the <see cref="Role"/> property
        /// </summary>
        public static readonly DependencyProperty RoleProperty = DependencyProperty.Register(
            nameof(Role),
            typeof(Guid),
            typeof(EndpointItem),
            new PropertyMetadata(Guid.Empty));

        /// <summary>
        /// Backing store for the <see cref="Server"/> property
        /// </summary>
        public static readonly DependencyProperty ServerProperty = DependencyProperty.Register(
            nameof(Server),
            typeof(Guid),
            typeof(EndpointItem),
            new PropertyMetadata(Guid.Empty));

        /// <summary>
        /// Backing store for the <see cref="Overwritten"/> property
        /// </summary>
        public static readonly DependencyProperty OverwrittenProperty = DependencyProperty.Register(
            nameof(Overwritten),
            typeof(bool),
            typeof(EndpointItem),
            new PropertyMetadata(false));

        /// <summary>
        /// Backing store for the <see cref="IsNew"/> property
        /// </summary>
        public static readonly DependencyProperty IsNewProperty = DependencyProperty.Register(
            nameof(IsNew),
            typeof(bool),
            typeof(EndpointItem),
            new PropertyMetadata(false));

        /// <summary>
        /// Backing store for the <see cref="IsCopied"/> property
        /// </summary>
        public static readonly DependencyProperty IsCopiedProperty = DependencyProperty.Register(
            nameof(IsCopied),
            typeof(bool),
            typeof(EndpointItem),
            new PropertyMetadata(false));

        /// <summary>
        /// Backing store for the <see cref="IsValid"/> property
        /// </summary>
        public static readonly DependencyProperty IsValidProperty = DependencyProperty.Register(
            nameof(IsValid),
            typeof(bool),
            typeof(EndpointItem),
            new PropertyMetadata(true));

        /// <summary>
        /// Backing store for the <see cref="EndpointDescription"/> property
        /// </summary>
        public static readonly DependencyProperty EndpointDescriptionProperty = DependencyProperty.Register(
            nameof(EndpointDescription),
            typeof(string),
            typeof(EndpointItem),
            new PropertyMetadata(string.Empty));

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the id of the EndpointItem.
        /// This field is used to find the linked Datastore endpoint
        /// </summary>
        public Guid EntityGuid
        {
            // A plain CLR property, so changes raise no WPF notification and bindings to it do not
            // refresh.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets whether the EndpointItem is editable
        /// </summary>
        public bool IsEditable
        {
            get
            {
                // The registered default is false, which matches the bool type of this
                // property.
                return (bool)GetValue(IsEditableProperty);
            }
            set
            {
                SetValue(IsEditableProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the error string
        /// </summary>
        public string Error
        {
            get
            {
                return (string)GetValue(ErrorProperty);
            }
            set
            {
                SetValue(ErrorProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether or not the entry is currently being modified
        /// </summary>
        public bool IsInEditMode
        {
            get
            {
                return (bool)GetValue(IsInEditModeProperty);
            }
            set
            {
                SetValue(IsInEditModeProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether or not the URL is in valid format.
        /// </summary>
        public bool IsInvalidURL
        {
            get
            {
                return (bool)GetValue(IsInvalidURLProperty);
            }
            set
            {
                SetValue(IsInvalidURLProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the URL of the endpoint
        /// </summary>
        public string URL
        {
            get
            {
                return (string)GetValue(URLProperty);
            }
            set
            {
                SetValue(URLProperty, value);
            }
        }

        /// <summary>
        /// Gets the endpoint's role
        /// </summary>
        public Guid Role
        {
            get
            {
                return (Guid)GetValue(RoleProperty);
            }
            set
            {
                SetValue(RoleProperty, value);
            }
        }

        /// <summary>
        /// Gets the endpoint's server
        /// </summary>
        public Guid Server
        {
            get
            {
                return (Guid)GetValue(ServerProperty);
            }
            set
            {
                SetValue(ServerProperty, value);
            }
        }

        /// <summary>
        /// Gets whether if the endpoint will override another
        /// </summary>
        public bool Overwritten
        {
            get
            {
                return (bool)GetValue(OverwrittenProperty);
            }
            set
            {
                SetValue(OverwrittenProperty, value);
            }
        }

        /// <summary>
        /// Gets whether if the endpoint is new
        /// </summary>
        public bool IsNew
        {
            get
            {
                return (bool)GetValue(IsNewProperty);
            }
            set
            {
                SetValue(IsNewProperty, value);
            }
        }

        /// <summary>
        /// Gets whether if the endpoint was a copy of an another
        /// </summary>
        public bool IsCopied
        {
            get
            {
                return (bool)GetValue(IsCopiedProperty);
            }
            set
            {
                SetValue(IsCopiedProperty, value);
            }
        }

        /// <summary>
        /// Gets whether if the endpoint is valid
        /// </summary>
        public bool IsValid
        {
            get
            {
                return (bool)GetValue(IsValidProperty);
            }
            set
            {
                SetValue(IsValidProperty, value);
            }
        }

        /// <summary>
        /// Gets the endpoint's Roles associated with Guid's catalog
        /// </summary>
        public ObservableDictionary<Guid, string> Roles
        {
            // Left null until the owner assigns it; the dialog's role combo then has no items.
            get;
            set;
        }

        /// <summary>
        /// Gets the endpoint's Servers associated with Guid's catalog
        /// </summary>
        public ObservableDictionary<Guid, string> Servers
        {
            // Must be assigned before the role selection changes, because the dialog clears and
            // refills it without a null check.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the description of the endpoint.
        /// </summary>
        public string EndpointDescription
        {
            get
            {
                return (string)GetValue(EndpointDescriptionProperty);
            }
            set
            {
                SetValue(EndpointDescriptionProperty, value);
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Fires when the edit mode status changes on an <see cref="EndpointItem"/>
        /// </summary>
        public event EventHandler EditModeChanged;
        /// <summary>
        /// Invoked when a property of an <see cref="EndpointItem"/> is changed
        /// </summary>
        public event EventHandler Modified;

        #endregion
        
        #region Overridden methods

        /// <summary>
        /// Returns the string representation of the <see cref="EndpointItem"/>
        /// </summary>
        /// <returns>The string representation of the <see cref="EndpointItem"/></returns>
        public override string ToString()
        {
            // Returns the raw URL, so the text is empty for a new item and may be an invalid
            // address.
            return URL;
        }
        #endregion

        #region Handler methods

        private void OnConfigurationChanged()
        {
            // Only URL changes reach this method; other properties change without raising
            // Modified.
            Modified?.Invoke(this, EventArgs.Empty);
        }

        private void OnEditModeChanged()
        {
            if (IsInEditMode)
            {
                // Entering edit mode wipes the previous URL error so a stale tooltip does not
                // carry over; leaving edit mode keeps whatever error is set.
                ClearValue(ErrorProperty);
            }
            EditModeChanged?.Invoke(this, EventArgs.Empty);
        }

        private void OnURLChanged()
        {
            if (string.IsNullOrEmpty(URL)
                || !Uri.IsWellFormedUriString(URL, UriKind.Absolute)
                || !Uri.TryCreate(URL, UriKind.Absolute, out Uri uri)
                || uri.Scheme != Uri.UriSchemeHttps)
            {
                IsInvalidURL = true;
            }
            else
            {
                try
                {
                    // Any failure here falls back to treating the URL as invalid.
                    IsInvalidURL = false;
                }
                catch (Exception)
                {
                    IsInvalidURL = true;
                }
            }
            // Raised for every URL change, whether the address turned out valid or not.
            OnConfigurationChanged();
        }

        /// <summary>
        /// OnPropertyChange method to detect changes to IsInEditMode property.
        /// </summary>
        private static void OnPropertyIsInEditModeChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // The callback is shared through the dependency property, so the sender is checked
            // before the instance method is called.
            if (sender is EndpointItem instance)
            {
                instance.OnEditModeChanged();
            }
        }

        /// <summary>
        /// OnPropertyChange method to detect changes to URL property.
        /// </summary>
        private static void OnPropertyURLChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // Only fires when the stored value actually changes; setting the same URL again does
            // not re-run validation.
            if (sender is EndpointItem endpointItem)
            {
                endpointItem.OnURLChanged();
            }
        }
        #endregion
    }
}
