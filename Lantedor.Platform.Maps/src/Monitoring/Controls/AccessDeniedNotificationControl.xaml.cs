/*
 * Shows one access-denied event in a map bubble. Setting Event copies the event's name, timestamp
 * and cardholder into bindable properties, looks the cardholder up through the workspace proxy,
 * and re-evaluates the forgive-antipassback command against the event fields. The cardholder
 * lookup and the command refresh only run once Initialize has supplied a workspace. The
 * description panel's animater is shown by mouse movement and has its timer started on mouse
 * leave. Clicking the control selects the map entity, and the forgive button closes the bubble.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Lantedor.Platform.Maps.Items;
using Lantedor.Directory.Proxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Sentinel.Common.Interfaces.Services;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Epsilon.Common.Interfaces.Commands;

namespace Lantedor.Platform.Maps.Monitoring.Controls
{
    /// <summary>
    /// Interaction logic for AccessDeniedNotificationControl.xaml
    /// </summary>
    public partial class AccessDeniedNotificationControl : UserControl, Lantedor.Workspace.IWorkspaceExtension
    {
        /// <summary>
        /// Stays null until Initialize runs, and the event handling below skips its
        /// workspace-dependent steps while it is null.
        /// </summary>
        private IWorkspace m_workspace;
        /// <summary>
        /// Created in the constructor over the description panel and shared by the event handling
        /// and the mouse handlers.
        /// </summary>
        private readonly NotificationControlAnimater m_controlAnimater;

        #region Dependency Properties

        /// <summary>
        /// Bubble CardholderImage property
        /// </summary>
        public static readonly DependencyProperty CardholderImageProperty = DependencyProperty.Register(
            "CardholderImage", typeof(System.Windows.Media.ImageSource), typeof(AccessDeniedNotificationControl), new PropertyMetadata(null));

        /// <summary>
        /// Bubble EventName property
        /// </summary>
        public static readonly DependencyProperty EventNameProperty = DependencyProperty.Register(
            "EventName", typeof(string), typeof(AccessDeniedNotificationControl), new PropertyMetadata(string.Empty));

        /// <summary>
        /// Bubble EventTime property
        /// </summary>
        public static readonly DependencyProperty EventTimeProperty = DependencyProperty.Register(
            "EventTime", typeof(string), typeof(AccessDeniedNotificationControl), new PropertyMetadata(string.Empty));

        /// <summary>
        /// Bubble CardholderName property
        /// </summary>
        public static readonly DependencyProperty CardholderNameProperty = DependencyProperty.Register(
            "CardholderName", typeof(string), typeof(AccessDeniedNotificationControl), new PropertyMetadata(string.Empty));

        /// <summary>
        /// Bubble EventBox property
        /// </summary>
        public static readonly DependencyProperty EventProperty = DependencyProperty.Register(
            "Event", typeof(EventBox), typeof(AccessDeniedNotificationControl), new PropertyMetadata(null, OnEventPropertyChanged));

        /// <summary>
        /// Bubble Entity property
        /// </summary>
        public static readonly DependencyProperty EntityProperty = DependencyProperty.Register(
            "Entity", typeof(EntityMapItem), typeof(AccessDeniedNotificationControl), new PropertyMetadata(null));

        /// <summary>
        /// Any change calls OnEventPropertyChanged through the property metadata, so assigning a
        /// new EventBox refreshes the derived display properties.
        /// </summary>
        public EventBox Event
        {
            get => (EventBox)GetValue(EventProperty);
            set => SetValue(EventProperty, value);
        }

        public EntityMapItem Entity
        {
            get => (EntityMapItem)GetValue(EntityProperty);
            set => SetValue(EntityProperty, value);
        }

        public System.Windows.Media.ImageSource CardholderImage
        {
            get => (System.Windows.Media.ImageSource)GetValue(CardholderImageProperty);
            set => SetValue(CardholderImageProperty, value);
        }

        public string EventName
        {
            get => (string)GetValue(EventNameProperty);
            set => SetValue(EventNameProperty, value);
        }

        public string EventTime
        {
            get => (string)GetValue(EventTimeProperty);
            set => SetValue(EventTimeProperty, value);
        }

        public string CardholderName
        {
            get => (string)GetValue(CardholderNameProperty);
            set => SetValue(CardholderNameProperty, value);
        }

        #endregion

        public AccessDeniedNotificationControl()
        {
            InitializeComponent();

            // This must come after InitializeComponent, which creates the m_descriptionPanel
            // element the animater wraps.
            m_controlAnimater = new NotificationControlAnimater(m_descriptionPanel);
        }

        public void Initialize(Lantedor.Workspace.IWorkspace workspace)
        {
            // Casts the argument to the imported IWorkspace type that exposes Proxy and
            // CommandManager, so a workspace not implementing it throws InvalidCastException here.
            m_workspace = (IWorkspace)workspace;

            m_buttonForgiveAntiPassback.Initialize((Lantedor.Workspace.IWorkspace)m_workspace, WorkspaceCommands.ForgiveAntipassback);
        }

        /// <summary>
        /// This static callback is the one WPF requires, and it forwards the change to the instance
        /// that owns the property.
        /// </summary>
        private static void OnEventPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is AccessDeniedNotificationControl control)
            {
                control.OnEventChanged();
            }
        }

        /// <summary>
        /// Each field is applied only if the event contains it, so a field missing from a later
        /// event leaves the value from an earlier event in place.
        /// </summary>
        private void OnEventChanged()
        {
            if (Event != null)
            {
                if (Event.Fields.Contains("EventName"))
                {
                    // A non-string value gives a null EventName.
                    EventName = Event.Fields["EventName"] as string;
                }

                if (Event.Fields.Contains("EventTimestamp"))
                {
                    var timestamp = Event.Fields["EventTimestamp"];
                    // The displayed text is whatever the stored object's ToString returns.
                    EventTime = timestamp.ToString();
                }

                if (Event.Fields.Contains("CardholderGuid"))
                {
                    // Any value that is not a Guid is treated as Guid.Empty and falls into the
                    // clearing branch below.
                    var cardholderGuid = Event.Fields["CardholderGuid"] is Guid guid ? guid : Guid.Empty;

                    // For a non-empty guid with no workspace, or a lookup that returns null, the
                    // previous cardholder name and image stay unchanged.
                    if (cardholderGuid != Guid.Empty && m_workspace != null)
                    {
                        var cardholder = m_workspace.Proxy.EntityManager.GetEntity<IBOCardholder>(cardholderGuid);
                        if (cardholder != null)
                        {
                            // The first and last names are joined with one space, so an empty
                            // first name leaves a leading space.
                            CardholderName = $"{cardholder.FirstName} {cardholder.LastName}";
                            // The explicit cast throws InvalidCastException if the returned
                            // cardholder does not implement ISupportPicture.
                            CardholderImage = ((ISupportPicture)cardholder).GetPicture();

                            // Because a cardholder was found, the animater is told the panel need
                            // not stay always visible, which is the opposite of the empty-guid
                            // branch.
                            m_controlAnimater.SetIsControlAlwaysVisible(false);
                        }
                    }
                    else if (cardholderGuid == Guid.Empty)
                    {
                        CardholderName = string.Empty;
                        CardholderImage = null;
                        // With no cardholder to show, the panel is set to stay always visible.
                        m_controlAnimater.SetIsControlAlwaysVisible(true);
                    }
                }

                if (m_workspace != null)
                {
                    // Passes the current event fields so the forgive button's command is
                    // re-evaluated for this event.
                    m_workspace.CommandManager.InvalidateCommand(WorkspaceCommands.ForgiveAntipassback, Event.Fields);
                }
            }
        }

        /// <summary>
        /// KeepBubbleOpen is cleared and the event fields are handed to the map entity before it is
        /// selected.
        /// </summary>
        private void OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (Entity != null)
            {
                Entity.KeepBubbleOpen = false;
                Entity.BubbleEntityFields = Event.Fields;
                Entity.IsSelected = true;
            }
        }

        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            // Moving the mouse over the control shows the panel, and the hand cursor marks the
            // control as clickable.
            m_controlAnimater.DisplayControl();
            Cursor = Cursors.Hand;
        }

        private void OnMouseLeave(object sender, MouseEventArgs e)
        {
            // Starting the timer on leave lets the animater act after a delay rather than at once.
            m_controlAnimater.StartTimer();
            Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// As a preview handler it runs in the tunneling phase, ahead of the bubbling mouse-up
        /// handlers, and it hides the bubble rather than selecting the entity.
        /// </summary>
        private void OnBtnForgiveAntiPassbackPreviewMouseUp(object sender, RoutedEventArgs e)
        {
            if (Entity != null)
            {
                Entity.KeepBubbleOpen = false;
                Entity.IsBubbleVisible = false;
            }
        }
    }
}
