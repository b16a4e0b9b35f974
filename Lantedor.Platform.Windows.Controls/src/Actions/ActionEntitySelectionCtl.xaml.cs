using System;
using System.Collections.Generic;
using System.Windows;

using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Actions;
using Lantedor.Synergis.Routables.Actions;
using Lantedor.Windows.Controls;

namespace Lantedor.Platform.Windows.Controls.Actions
{
    /// <summary>
    /// Action config control base class for controls allowing the selection of a resource or a source entity.
    /// </summary>
    public class ActionEntitySelectionCtl : ActionConfigCtlBase
    {
        #region Static Members

        /// <summary>
        /// Identifies the EntityTypeText dependency property.
        /// </summary>
        public static readonly DependencyProperty EntityTypeTextProperty =
            DependencyProperty.Register("EntityTypeText",
            typeof(string),
            typeof(ActionEntitySelectionCtl),
            new PropertyMetadata(string.Empty));

        /// <summary>
        /// Identifies the SelectedEntity dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedEntityProperty =
            DependencyProperty.Register("SelectedEntity",
            typeof(Guid),
            typeof(ActionEntitySelectionCtl),
            new PropertyMetadata(Guid.Empty, OnPropertySelectedEntityChanged));

        #endregion

        #region Fields

        ComboEntityBrowser m_comboEntityBrowser = null;
        bool m_isRefreshing = false;
        ToggleSwitchText m_sourceEntityToggle;

        #endregion

        #region Constructors

        /// <summary>
        /// Static constructor
        /// </summary>
        static ActionEntitySelectionCtl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ActionEntitySelectionCtl), new FrameworkPropertyMetadata(typeof(ActionEntitySelectionCtl)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ActionEntitySelectionCtl"/> class.
        /// </summary>
        public ActionEntitySelectionCtl() : this(false)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ActionEntitySelectionCtl"/> class.
        /// </summary>
        /// <param name="supportUseSource">if set to <c>true</c> [support use source].</param>
        public ActionEntitySelectionCtl(bool supportUseSource)
            : base(supportUseSource)
        { }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the type of the selected entity.
        /// </summary>
        public string EntityTypeText
        {
            get => (string)GetValue(EntityTypeTextProperty);
            private set => SetValue(EntityTypeTextProperty, value);
        }

        /// <summary>
        /// Gets the State validation of the control.
        /// </summary>
        /// <remarks>
        /// No part of the workbench can receive an invalid action. The state should always be tested and the <see cref="ActionConfigCtlBase.StateInvalidMessage"/> should explain the reason for the state as invalid.
        /// </remarks>
        public override bool IsStateValid
        {
            get
            {
                // A state is valid with a concrete entity, with the wildcard, or with the
                // use-source option.
                return SelectedEntity != Guid.Empty || SupportsWildcard || UseSource;
            }
        }

        /// <summary>
        /// Gets or sets the selected entity.
        /// </summary>
        public Guid SelectedEntity
        {
            get => (Guid)GetValue(SelectedEntityProperty);
            private set => SetValue(SelectedEntityProperty, value);
        }

        /// <summary>
        /// Gets or sets if the entity locked forms can be selected.
        /// </summary>
        protected virtual bool AllowSynchronizedEntities => true;

        /// <summary>
        /// Gets or sets the list of excluded entities.
        /// </summary>
        protected virtual List<Guid> ExcludedEntities
        {
            get
            {
                // A new list is returned on every read, so changes made to it are not kept.
                return new List<Guid>();
            }
        }

        /// <summary>
        /// Gets or sets the supported entity types.
        /// </summary>
        protected virtual IEntityTypeCollection SupportedEntityTypes
        {
            get
            {
                return null;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Dispose this instance.
        /// </summary>
        public override void Dispose()
        {
            // The handler is detached before the browser is disposed and cleared, so the browser
            // keeps no reference to this control.
            UnsubscribeEntityBrowser();
            if (m_comboEntityBrowser != null)
            {
                m_comboEntityBrowser.Dispose();
                m_comboEntityBrowser = null;
            }

            base.Dispose();
        }

        private static void OnPropertySelectedEntityChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ActionEntitySelectionCtl c)
                c.OnSelectedEntityChanged();
        }

        /// <summary>
        /// Called when the template is applied.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The template parts are optional. If either part is missing, its field stays null and
            // the code that uses it is skipped.
            m_comboEntityBrowser = Template.FindName("PART_ComboEntityBrowser", this) as ComboEntityBrowser;

            m_sourceEntityToggle = Template.FindName("PART_SourceEntityToggle", this) as ToggleSwitchText;

            InitializeEntityBrowser();
            if (Action != null)
            {
                UpdateAction(Action);
            }
        }

        /// <summary>
        /// Called when use source is modified
        /// </summary>
        protected override void OnUseSourceChanged()
        {
            if (!m_isRefreshing)
            {
                // A user toggle replaces the selection with the use-source marker or Guid.Empty.
                // During UpdateAction the flag skips this so the recipient is not overwritten.
                SelectedEntity = UseSource ? Guids.UseSourceEntityRecipient : Guid.Empty;
            }

            base.OnUseSourceChanged();
        }

        /// <summary>
        /// raised when the combo box selection changed.
        /// </summary>
        private void OnComboEntityBrowserSelectionChanged(object sender, EventArgs e)
        {
            if (m_comboEntityBrowser != null && SelectedEntity != m_comboEntityBrowser.SelectedEntity)
            {
                SelectedEntity = m_comboEntityBrowser.SelectedEntity;
            }
        }

        /// <summary>
        /// Initializes the specified workspace.
        /// </summary>
        public override void Initialize(IWorkspace workspace, RoutableAction action, ActionUsage actionUsage)
        {
            base.Initialize(workspace, action, actionUsage);
            EntityTypeText = string.Empty;
            // A type name is shown only when the action has exactly one recipient type that is not
            // Unknown. Otherwise a generic resource string is used.
            if (Action.RecipientEntityTypes.Count == 1)
            {
                EntityType entityType = Action.RecipientEntityTypes[0];
                if (entityType != EntityType.Unknown)
                {
                    var attribute = entityType.GetEnumerationAttribute();
                    if (attribute != null)
                    {
                        EntityTypeText = TLanguage.GetString(attribute.ResourceId);
                    }
                }
            }
            if (string.IsNullOrEmpty(EntityTypeText))
            {
                EntityTypeText = TLanguage.GetString(712);
            }
        }

        /// <summary>
        /// Updates the specified action.
        /// </summary>
        /// <param name="action">The action.</param>
        public override void UpdateAction(ParameterizedAction action)
        {
            base.UpdateAction(action);

            try
            {
                m_isRefreshing = true;

                // The selection is loaded inside the flag, so OnSelectedEntityChanged does not
                // write the recipient back or raise OnModified. The combo is synced here instead.
                SelectedEntity = Action.Recipient;
                if (m_comboEntityBrowser != null && SelectedEntity != m_comboEntityBrowser.SelectedEntity)
                {
                    m_comboEntityBrowser.SelectEntity(SelectedEntity);
                }

                // UseSource is set from the recipient inside the flag, so OnUseSourceChanged does
                // not reset SelectedEntity.
                UseSource = SupportUseSource && Action.Recipient == Guids.UseSourceEntityRecipient;
            }
            finally
            {
                m_isRefreshing = false;
            }
        }

        /// <summary>
        /// When the selected entity has changed.
        /// </summary>
        protected virtual void OnSelectedEntityChanged()
        {
            if (m_isRefreshing)
            {
                return;
            }

            // The combo is updated only when it differs from the selection, so its
            // SelectionChanged does not echo back.
            if (m_comboEntityBrowser != null && SelectedEntity != m_comboEntityBrowser.SelectedEntity)
            {
                m_comboEntityBrowser.SelectEntity(SelectedEntity);
            }

            Action.Recipient = SelectedEntity;
            OnModified();
        }

        /// <summary>
        /// Initializes the entity browser.
        /// </summary>
        private void InitializeEntityBrowser()
        {
            if (m_comboEntityBrowser != null)
            {
                m_comboEntityBrowser.Initialize(Workspace);

                if (SupportsWildcard)
                {
                    m_comboEntityBrowser.IsEmptyGuidAllowed = true;
                    m_comboEntityBrowser.EmptySelectionMessage = TLanguage.GetString(345);
                }

                // The type lists are cleared first because this runs on every template
                // application, which could otherwise add duplicate types.
                m_comboEntityBrowser.EntityTypes.Clear();
                m_comboEntityBrowser.SelectableEntityTypes.Clear();

                m_comboEntityBrowser.ExcludedEntities = ExcludedEntities;

                if (SupportedEntityTypes != null && SupportedEntityTypes.Count > 0)
                {
                    foreach (EntityType entityType in SupportedEntityTypes)
                    {
                        // Each subtype gets its own filter entry. The selectable list gets one
                        // entry per type, with no subtypes.
                        List<byte> subtypes = SupportedEntityTypes[entityType];

                        if (subtypes.Count > 0)
                        {
                            foreach (byte subType in subtypes)
                            {
                                m_comboEntityBrowser.EntityTypes.Add(entityType, new byte[] { subType });
                            }
                        }
                        else
                        {
                            m_comboEntityBrowser.EntityTypes.Add(entityType, Array.Empty<byte>());
                        }

                        m_comboEntityBrowser.SelectableEntityTypes.Add(entityType, Array.Empty<byte>());
                    }
                    m_comboEntityBrowser.AllowSynchronizedEntities = AllowSynchronizedEntities;
                }
                else
                {
                    foreach (EntityType entityType in Action.RecipientEntityTypes)
                    {
                        m_comboEntityBrowser.EntityTypes.Add(entityType, Array.Empty<byte>());
                        m_comboEntityBrowser.SelectableEntityTypes.Add(entityType, Array.Empty<byte>());
                    }
                }

                if (EntityBrowserViewType != null)
                {
                    // When a view type is forced, the filter is cleared before the view type is set on the browser.
                    m_comboEntityBrowser.ClearFilter();
                    m_comboEntityBrowser.ViewType = EntityBrowserViewType;
                }
                else
                {
                    m_comboEntityBrowser.AutoDetermineMode();
                }
                m_comboEntityBrowser.AllowSynchronizedEntities = AllowSynchronizedEntities;
                m_comboEntityBrowser.Refresh();
                // The subscription happens after Refresh. The SelectEntity call below does raise
                // SelectionChanged, but the handler ignores it because the values already match.
                SubscribeEntityBrowser();

                if (SelectedEntity != m_comboEntityBrowser.SelectedEntity)
                {
                    m_comboEntityBrowser.SelectEntity(SelectedEntity);
                }
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="ViewType"/> to be used by the entity browser.
        /// </summary>
        /// <remarks>
        /// If null, user will be able to switch between views and the <see cref="ViewType"/> will be computed automatically.
        /// </remarks>
        protected virtual Type EntityBrowserViewType => null;

        /// <summary>
        /// Subscribes to the entity browser.
        /// </summary>
        private void SubscribeEntityBrowser()
        {
            if (m_comboEntityBrowser != null)
            {
                m_comboEntityBrowser.SelectionChanged += OnComboEntityBrowserSelectionChanged;
            }
        }

        /// <summary>
        /// Unsubscribes from the entity browser.
        /// </summary>
        private void UnsubscribeEntityBrowser()
        {
            if (m_comboEntityBrowser != null)
            {
                m_comboEntityBrowser.SelectionChanged -= OnComboEntityBrowserSelectionChanged;
            }
        }
        #endregion
    }
}
