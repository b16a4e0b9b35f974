/*
 * A WPF editor control for an ordered list of rule actions, kept in step with a text editor that
 * holds one serialized action per line. Editing the text calls ParseActions, which rebuilds
 * m_actions and sets AreActionsValid. The create, edit and delete commands change m_actions
 * through ActionSelectionDlg, and UpdateCode then writes the whole list back as text. Setting
 * RuleDefinition rebuilds the tokens and source identities that the dialog is given. While the
 * text cannot be parsed, coercion keeps ShowCode true. Initialize must run before RuleDefinition
 * is set or any command runs, because both read Workspace and Proxy.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Lantedor.Platform.Common.Core.Actions;
using Lantedor.Sentinel.Common.Interfaces.Services;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Interfaces.Actions;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Routables.Actions;
using Lantedor.Synergis.Routables.Events;
using Lantedor.Synergis.Windows.Data.Actions;
using Lantedor.Synergis.Windows.Data.Events;
using Lantedor.Windows.Controls;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Interfaces.Rules;
using Lantedor.Platform.Interfaces.Correlation;
using Lantedor.Platform.Windows.Data.Rules;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Windows.Controls.TextEditor;
using Lantedor.Windows.Data;

namespace Lantedor.Platform.Windows.Controls.ActionPlans
{
    /// <summary>
    /// Interaction logic for WorkflowEditor.xaml
    /// </summary>
    public partial class WorkflowEditor : UserControl, IDisposable
    {
        #region Nested Types

        /// <summary>
        /// Class ActionItem
        /// </summary>
        /// <seealso cref="System.Windows.DependencyObject" />
        public sealed class ActionItem : DependencyObject
        {
            #region Fields

            /// <summary>
            /// The description property
            /// </summary>
            public static readonly DependencyProperty DescriptionProperty = DependencyProperty.Register(@"Description", typeof(string), typeof(ActionItem));

            /// <summary>
            /// The icon property
            /// </summary>
            public static readonly DependencyProperty IconProperty = DependencyProperty.Register(@"Icon", typeof(ImageSource), typeof(ActionItem));

            /// <summary>
            /// Used only to look up a custom action's icon in the file cache, so it must be set
            /// before Update runs.
            /// </summary>
            private IDatastoreProxy m_proxy;

            #endregion Fields

            #region Constructors

            /// <summary>
            /// Initializes a new instance of the <see cref="ActionItem" /> class.
            /// </summary>
            /// <param name="proxy">The entity proxy.</param>
            /// <param name="action">The action.</param>
            public ActionItem(IDatastoreProxy proxy, ParameterizedAction action)
            {
                // Assigned before Update because Update reads m_proxy when the action is a
                // CustomAction.
                m_proxy = proxy;
                Update(action);
            }

            #endregion Constructors

            #region Properties

            /// <summary>
            /// Gets the action.
            /// </summary>
            /// <value>The action.</value>
            public ParameterizedAction Action { get; private set; }

            /// <summary>
            /// Gets the description.
            /// </summary>
            /// <value>The description.</value>
            public string Description
            {
                get { return (string)GetValue(DescriptionProperty); }
                set { SetValue(DescriptionProperty, value); }
            }

            /// <summary>
            /// Gets the icon.
            /// </summary>
            /// <value>The icon.</value>
            public ImageSource Icon
            {
                get { return (System.Windows.Media.ImageSource)GetValue(IconProperty); }
                private set { SetValue(IconProperty, value); }
            }

            #endregion Properties

            #region Methods

            /// <summary>
            /// Updates the specified action.
            /// </summary>
            /// <param name="action">The action.</param>
            public void Update(ParameterizedAction action)
            {
                Action = action;

                // Custom actions first take the action's own icon. A descriptor found for their
                // CustomActionType then replaces both icon and description. With no descriptor,
                // Description keeps its previous value, which is null on a new item.
                if (action.Action is CustomAction customAction)
                {
                    Icon = ImageProvider.GetImageSource(action.Action.Icon);

                    var desc = ActionBuilder.GetCustomActionTypeDescriptor(customAction.CustomActionType);
                    if (desc != null)
                    {
                        var imageSource = m_proxy.FileCacheManager.GetFile(desc.GetIconGuid());
                        // If the cache returns no file, Icon becomes null, which overrides the
                        // fallback icon set a few lines above.
                        Icon = imageSource?.GetImageSource();
                        // The type name is read with the invariant culture, whereas other actions
                        // get a localized name through TLanguage.
                        Description = desc.GetTypeName(CultureInfo.InvariantCulture);
                    }
                }
                else
                {
                    // ActionName is treated as a resource key and translated.
                    Description = TLanguage.GetString(action.Action.ActionName);
                    Icon = ImageProvider.GetImageSource(action.Action.Icon);
                }
            }

            #endregion Methods
        } //End Class

        #endregion Nested Types

        #region Fields

        /// <summary>
        /// The are actions valid property
        /// </summary>
        public static readonly DependencyProperty AreActionsValidProperty = DependencyProperty.Register("AreActionsValid",
                                                                                                        typeof(bool),
                                                                                                        typeof(WorkflowEditor),
                                                                                                        new PropertyMetadata(true, OnPropertyAreActionsValidChanged));

        /// <summary>
        /// The rule definition property
        /// </summary>
        public static readonly DependencyProperty RuleDefinitionProperty = DependencyProperty.Register(@"RuleDefinition",
                                                                                                        typeof(IRuleDefinition),
                                                                                                        typeof(WorkflowEditor),
                                                                                                        new PropertyMetadata(null, OnPropertyRuleDefinitionChanged));

        /// <summary>
        /// The selected action property
        /// </summary>
        public static readonly DependencyProperty SelectedActionProperty = DependencyProperty.Register(@"SelectedAction",
                                                                                                        typeof(WorkflowEditor.ActionItem),
                                                                                                        typeof(WorkflowEditor));

        /// <summary>
        /// The show code property
        /// </summary>
        public static readonly DependencyProperty ShowCodeProperty = DependencyProperty.Register(@"ShowCode",
                                                                                                 typeof(bool),
                                                                                                 typeof(WorkflowEditor),
                                                                                                 new PropertyMetadata(false, OnPropertyShowCodeChanged, OnPropertyShowCodeCoerceValue));

        /// <summary>
        /// Backs Actions. RetrieveCode serializes each item's Action in this order, one per line,
        /// and ParseActions clears and refills it.
        /// </summary>
        private readonly ObservableCollection<ActionItem> m_actions;
        /// <summary>
        /// Rebuilt on every RuleDefinition change and handed to ActionSelectionDlg.UpdateSource
        /// when an action is created or edited.
        /// </summary>
        private readonly ObservableCollection<SourceIdentity> m_sourceIdentities;
        /// <summary>
        /// Tokens gathered by AddTokens. Dialogs get a copy made with ToList, so they cannot change
        /// this collection.
        /// </summary>
        private readonly ObservableCollection<ITokenItem> m_tokens;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkflowEditor"/> class.
        /// </summary>
        public WorkflowEditor()
        {
            m_actions = new ObservableCollection<ActionItem>();
            m_sourceIdentities = new ObservableCollection<SourceIdentity>();
            m_tokens = new ObservableCollection<ITokenItem>();
            // The collections are created before InitializeComponent, so XAML bindings that read
            // Actions during loading find a non-null collection.
            this.InitializeComponent();
        }

        #endregion Constructors

        #region Events

        /// <summary>
        /// Occurs when [modified].
        /// </summary>
        public event EventHandler Modified;

        #endregion Events

        #region Properties

        /// <summary>
        /// Gets the actions.
        /// </summary>
        /// <value>The actions.</value>
        public ObservableCollection<ActionItem> Actions
        {
            get { return m_actions; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the actions are valid.
        /// </summary>
        /// <value><c>true</c> if [are actions valid]; otherwise, <c>false</c>.</value>
        public bool AreActionsValid
        {
            get { return (bool)GetValue(AreActionsValidProperty); }
            private set { SetValue(AreActionsValidProperty, value); }
        }

        /// <summary>
        /// Gets or sets the entity proxy.
        /// </summary>
        /// <value>The entity proxy.</value>
        public IDatastoreProxy Proxy { get; private set; }

        /// <summary>
        /// Gets or sets the rule definition.
        /// </summary>
        /// <value>The rule definition.</value>
        public IRuleDefinition RuleDefinition
        {
            get { return (IRuleDefinition)GetValue(RuleDefinitionProperty); }
            set { SetValue(RuleDefinitionProperty, value); }
        }

        /// <summary>
        /// Gets or sets the selected action.
        /// </summary>
        /// <value>The selected action.</value>
        public ActionItem SelectedAction
        {
            get { return (ActionItem)GetValue(SelectedActionProperty); }
            set { SetValue(SelectedActionProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [show code].
        /// </summary>
        /// <value><c>true</c> if [show code]; otherwise, <c>false</c>.</value>
        public bool ShowCode
        {
            get { return (bool)GetValue(ShowCodeProperty); }
            set { SetValue(ShowCodeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the workspace.
        /// </summary>
        /// <value>The workspace.</value>
        public IWorkspace Workspace { get; private set; }

        #endregion Properties

        #region Members

        /// <summary>
        /// Initializes the specified workspace.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        public void Initialize(IWorkspace workspace)
        {
            // Passing a null workspace throws when Proxy is read. Until this runs, Workspace and
            // Proxy are null, and OnRuleDefinitionChanged and the dialogs depend on them.
            Workspace = workspace;
            Proxy = workspace.Proxy;
        }

        /// <summary>
        /// Applies the code.
        /// </summary>
        /// <param name="value">The value.</param>
        public void ApplyCode(string value)
        {
            // AreActionsValid is set to true first; otherwise the coercion callback would turn
            // ShowCode = false back into true. Setting the text afterwards can reparse it through
            // the text-changed handler, which may set AreActionsValid to false and force the code
            // view on again.
            AreActionsValid = true;
            ShowCode        = false;
            m_workflowEditor.Text = value;
        }

        /// <summary>
        /// Retrieves the code.
        /// </summary>
        /// <returns>System.String.</returns>
        public string RetrieveCode()
        {
            try
            {
                // When the list is valid, the text is rebuilt from m_actions. When it is not, the
                // user's unparsable text is returned as it is, so UpdateCode does not overwrite
                // it.
                if (AreActionsValid)
                {
                    var sb = new StringBuilder();
                    foreach (var item in m_actions)
                    {
                        var json = ActionsHelper.SerializeActionPlanWorkflow(item.Action);
                        if (!string.IsNullOrEmpty(json))
                        {
                            // A serializer result that is null or empty is skipped, so that action
                            // leaves no line in the text.
                            sb.AppendLine(json + @",");
                        }
                    }

                    // Removes the trailing comma and the line break, which AppendLine writes as
                    // "\r\n" on Windows. For actions A and B, "A,\r\nB,\r\n" becomes "A,\r\nB". An
                    // empty list gives "".
                    if (sb.Length > 3)
                    {
                        sb = sb.Remove(sb.Length - 3, 3);
                    }

                    return sb.ToString();
                }

                return m_workflowEditor.Text;
            }
            catch (Exception ex)
            {
                Lantedor.Windows.Data.Diagnostics.ApplicationDiagnostic.Trace("Error occurred while updating the code", ex);
                // On any exception the error is traced and null is returned, so UpdateCode would
                // then set the editor text to null.
                return null;
            }
        }

        /// <summary>
        /// Adds the tokens of fields that implement ISupportTokens to m_tokens, and tags each with
        /// groupItem unless the field is named "Source". A token whose group display name plus
        /// field name is already present is skipped; an ungrouped token counts as "&lt;null&gt;".
        /// </summary>
        private void AddTokens(IList<IFieldDescriptor> fields, TokenGroupItem groupItem = null)
        {
            static string GetKey(ITokenItem item)
            {
                return (item.Group?.DisplayName ?? "<null>") + "||" + item.FieldName;
            }

            //Be sure to not add fields that are already in the list.
            var existingVariablesKey = m_tokens?.Select(GetKey).ToHashSet();

            foreach (var field in fields)
            {
                // Tokens of the "Source" field keep the group they already carry, so source fields
                // from different events can share one key and be added only once.
                var noGroup = field.FieldName == "Source";
                if (field is ISupportTokens supportTokens)
                {
                    foreach (var item in supportTokens.Tokens)
                    {
                        if (!noGroup)
                        {
                            // The group is written onto the token object itself, before the
                            // duplicate check, so the key uses the new group. A null groupItem
                            // clears any earlier group.
                            item.Group = groupItem;
                        }

                        if (existingVariablesKey?.Contains(GetKey(item)) != true)
                        {
                            m_tokens.Add(item);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Opens the action dialog for a new action, giving it the current sources and a copy of
        /// the tokens. Only a confirmed, non-null result is added, at the end of the list, and the
        /// text is then regenerated.
        /// </summary>
        private void CreateAction()
        {
            using (var dlg = new ActionSelectionDlg())
            {
                dlg.Initialize(Workspace, ActionUsage.Action, false);
                dlg.UpdateSource(m_sourceIdentities);
                dlg.Tokens = m_tokens.ToList();
                if (dlg.ShowDialog() == true)
                {
                    var parameterizedAction = dlg.ParameterizedAction;
                    if (parameterizedAction != null)
                    {
                        var item = new ActionItem(Workspace.Proxy, parameterizedAction);

                        m_actions.Add(item);
                        UpdateCode();
                    }
                }
            }
        }

        private void DeleteAction(ActionItem item)
        {
            m_actions.Remove(item);
            UpdateCode();
        }

        /// <summary>
        /// The dialog edits a clone, so cancelling leaves the item's action untouched. On confirm,
        /// Update replaces the action in place, so the item keeps its position in the list.
        /// </summary>
        private void EditAction(ActionItem item)
        {
            using (var dlg = new ActionSelectionDlg())
            {
                dlg.Tokens = m_tokens.ToList();
                dlg.Initialize(Workspace, ActionUsage.Action, item.Action.Clone());
                dlg.UpdateSource(m_sourceIdentities);
                if (dlg.ShowDialog() == true)
                {
                    var parameterizedAction = dlg.ParameterizedAction;
                    if (parameterizedAction != null)
                    {
                        item.Update(parameterizedAction);
                        UpdateCode();
                    }
                }
            }
        }

        /// <summary>
        /// An invalid parse switches the control to the code view, so the user sees the text that
        /// failed.
        /// </summary>
        private void OnAreActionsValidChanged()
        {
            if (!AreActionsValid)
            {
                ShowCode = true;
            }
        }

        private void OnModified()
        {
            Modified?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Rebuilds the tokens and source identities from the current rule definition. Any
        /// definition that is not an event rule definition, or one with no triggers, leaves both
        /// collections empty.
        /// </summary>
        private void OnRuleDefinitionChanged()
        {
            m_tokens.Clear();
            m_sourceIdentities.Clear();
            var definition = RuleDefinition;
            if (definition is IEventRuleDefinition eventRuleDefinition)
            {
                if (eventRuleDefinition?.Triggers?.Any() == true)
                {
                    // Only the transitions of the first state are examined. A rule without states
                    // gives an empty sequence, so every trigger falls back to the generic Source
                    // type.
                    var transitions = eventRuleDefinition.States.FirstOrDefault()?.Transitions ?? Enumerable.Empty<IRuleTransition>();
                    var dataSourceRules = Proxy.CorrelationManager?.Registrations;

                    // Distinct stops a trigger listed twice from adding duplicate source
                    // identities.
                    foreach (var trigger in eventRuleDefinition.Triggers.Distinct())
                    {
                        var eventTypeItem = EventTypeItem.Build(Workspace.Proxy, trigger);
                        var typeData = eventTypeItem?.EventTypeData;
                        // Triggers whose event type cannot be built are skipped completely: they
                        // add no source identity and no tokens.
                        if (typeData != null)
                        {
                            // A transition applies to this trigger when one of its EventType
                            // conditions holds a string that parses as a GUID equal to the
                            // trigger. The first Source condition of that transition, possibly
                            // null, is then taken.
                            var sourceRules = transitions.Where(t => t.Conditions.Any(c => c.FieldName == "EventType" && Guid.TryParse(c.Value as string, out var guid) && guid == trigger))
                                                         .Select(t => t.Conditions.FirstOrDefault(c => c.FieldName == "Source"));

                            var eventTypes = new HashSet<EntityTypeData>();

                            foreach (var cond in sourceRules)
                            {
                                // Only Source conditions whose Value is a non-empty sequence of
                                // GUIDs add entity types. GUIDs that resolve to no entity are
                                // ignored.
                                if (cond is { Value: IEnumerable<Guid> entityGuids } && entityGuids.Any())
                                {
                                    foreach (var guid in entityGuids)
                                    {
                                        var entity = Proxy.EntityManager.GetEntity<IBOEntity>(guid);
                                        if (entity != null)
                                        {
                                            eventTypes.Add(entity.EntityTypeData);
                                        }
                                    }
                                }
                            }

                            // With no specific source entities, the event is tied to the generic
                            // Source entity type.
                            if (!eventTypes.Any())
                            {
                                eventTypes.Add(new EntityTypeData(EntityType.Source));
                            }

                            m_sourceIdentities.Add(new SourceIdentity(eventTypeItem.EventTypeData, eventTypes.ToList()));

                            TokenGroupItem eventGroup = null;
                            var eventName = TLanguage.GetString(typeData.GetSubtypeName());
                            // A group is created only when the localized subtype name is
                            // non-empty. Otherwise the event's tokens are added with a null group.
                            if (!string.IsNullOrEmpty(eventName))
                            {
                                var icon = ImageProvider.GetImageSource(typeData.GetIcon());
                                eventGroup = new TokenGroupItem(eventName, icon);
                            }

                            // Uses the first correlation registration whose DataType equals the
                            // event type's UniqueId, if the correlation manager exists.
                            var sourceIdDataSourceRule = dataSourceRules?.FirstOrDefault(x => x.DataType == eventTypeItem.UniqueId);
                            if (sourceIdDataSourceRule != null)
                            {
                                var sourceFields = Workspace.ExtractFilters(sourceIdDataSourceRule);
                                if (sourceFields != null)
                                {
                                    // Source fields from the registration are added without a
                                    // group.
                                    AddTokens(sourceFields);
                                }
                            }
                            var eventTypeDataSourceRule = Workspace.ExtractFilters(typeData);
                            if (eventTypeDataSourceRule != null)
                            {
                                // Fields of the event type itself are grouped under the event's
                                // name and icon.
                                AddTokens(eventTypeDataSourceRule, eventGroup);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Coerces ShowCode: while AreActionsValid is false it stays true whatever value is
        /// proposed.
        /// </summary>
        private bool OnShowCodeCoerceValue(bool proposedValue)
        {
            if (!AreActionsValid)
            {
                return true;
            }

            return proposedValue;
        }

        /// <summary>
        /// Clears m_actions first, so after a failure it holds only the actions parsed before the
        /// first bad line. Empty or null code succeeds and leaves the list empty.
        /// </summary>
        private bool ParseActions(string code)
        {
            var success = true;
            try
            {
                m_actions.Clear();
                if (!string.IsNullOrEmpty(code))
                {
                    // Each line is one action. Blank lines, or lines that only hold a comma, are
                    // skipped.
                    var actions = code.Split('\n');
                    foreach (var actionJson in actions)
                    {
                        // The trims run in order: "\r", then trailing spaces, then every trailing
                        // comma. "{...},\r" becomes "{...}", but "{...} ," keeps its space.
                        // Leading whitespace is not trimmed.
                        var json = actionJson.TrimEnd('\r').TrimEnd(' ').TrimEnd(',');
                        if (!string.IsNullOrEmpty(json))
                        {
                            if (ActionsHelper.TryDeserializeActionPlanWorkflow(json, out var action))
                            {
                                m_actions.Add(new ActionItem(Workspace.Proxy, action));
                            }
                            else
                            {
                                success = false;
                                // Parsing stops at the first line that fails to deserialize, and
                                // the result is reported as invalid.
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Lantedor.Windows.Data.Diagnostics.ApplicationDiagnostic.Trace("Error occurred while parsing actions", ex);
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Writes the serialized list, or the current text when it is invalid, back into the
        /// editor.
        /// </summary>
        private void UpdateCode()
        {
            m_workflowEditor.Text = RetrieveCode();
        }

        private static void OnPropertyAreActionsValidChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as WorkflowEditor)?.OnAreActionsValidChanged();
        }

        private static void OnPropertyRuleDefinitionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as WorkflowEditor)?.OnRuleDefinitionChanged();
        }

        /// <summary>
        /// A non-bool base value passes through unchanged. A bool is forwarded to the instance's
        /// coercion rule.
        /// </summary>
        private static object OnPropertyShowCodeCoerceValue(DependencyObject d, object basevalue)
        {
            if (basevalue is bool proposedValue)
            {
                return (d as WorkflowEditor)?.OnShowCodeCoerceValue(proposedValue);
            }

            return basevalue;
        }

        private static void OnPropertyShowCodeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion Members

        #region Overridden Methods

        /// <summary>
        /// Invoked whenever an unhandled <see cref="E:System.Windows.Controls.Control.MouseDoubleClick" /> event reaches this class in its route.
        /// </summary>
        /// <param name="e">The <see cref="T:System.Windows.Input.MouseButtonEventArgs" /> that contains the event data.</param>
        protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
        {
            // Ctrl plus double-click toggles the code view, and only the left Ctrl key is checked.
            // While the actions are invalid, toggling to false is coerced back to true.
            base.OnMouseDoubleClick(e);
            if (Keyboard.IsKeyDown(Key.LeftCtrl))
            {
                ShowCode = !ShowCode;
                e.Handled = true;
            }
        }

        #endregion Overridden Methods

        #region EventHandlers

        private void OnCommandCreateExecuted(object sender, ExecutedRoutedEventArgs args)
        {
            CreateAction();
        }

        private void OnCommandCreateCanExecute(object sender, CanExecuteRoutedEventArgs args)
        {
            // Creating is always allowed. Access is checked inside the dialog, not here.
            args.CanExecute = true;
        }

        private void OnCommandEditCanExecute(object sender, CanExecuteRoutedEventArgs args)
        {
            // Edit is enabled only when the selected item has an action type and ActionBrowser
            // grants access to it in this workspace.
            args.CanExecute = CanAccessActionType(SelectedAction?.Action?.Action?.ActionType);
        }

        private void OnCommandEditExecuted(object sender, ExecutedRoutedEventArgs args)
        {
            if (SelectedAction is ActionItem actionItem)
            {
                EditAction(actionItem);
            }
        }

        private void OnCommandDeleteCanExecute(object sender, CanExecuteRoutedEventArgs args)
        {
            // Delete uses the same access rule as edit.
            args.CanExecute = CanAccessActionType(SelectedAction?.Action?.Action?.ActionType);
        }

        private void OnCommandDeleteExecuted(object sender, ExecutedRoutedEventArgs args)
        {
            if (SelectedAction is ActionItem actionItem)
            {
                DeleteAction(actionItem);
            }
        }

        private void OnMacroEditorTextChanged(object sender, EventArgs e)
        {
            // Every text change reparses the whole text and raises Modified. This includes changes
            // written by UpdateCode, which then rebuild m_actions as new ActionItem objects.
            AreActionsValid = ParseActions(m_workflowEditor.Text);
            OnModified();
        }

        private bool CanAccessActionType(ActionType? actionType)
        {
            // A null action type is refused before ActionBrowser is consulted.
            return actionType != null &&
                   ActionBrowser.CanAccessActionType(new ActionTypeItem(actionType.Value), Workspace);
        }

        #endregion EventHandlers

        #region IDisposable Implementation

        /// <summary>
        /// Dispose of this object.
        /// </summary>
        public void Dispose()
        {
            // Dispose only detaches the text-changed handler, so later edits no longer reparse or
            // raise Modified.
            m_workflowEditor.TextChanged -= OnMacroEditorTextChanged;
        }

        #endregion IDisposable Implementation
    }
}
