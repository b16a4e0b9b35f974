/*
 * Wraps a stored HotAction so the UI can treat it as an IHotAction: it rebuilds a runnable
 * RoutableAction from the hot action's type and XML payload, checks the workspace's action
 * service, privileges and feature availability before running it, and hands it to the action
 * service with a notification message. The Workspace given at construction supplies those services
 * and privileges, so CanExecute and Execute always return false when it is null. Update rewrites
 * the wrapped HotAction in place, and equality compares type, description and payload text.
 */
using System;
using System.Text;
using System.Xml;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.Common.Interfaces.Services;
using Lantedor.Sentinel.Common.XmlBusinessObjects.User;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.HotAction;
using Lantedor.Synergis.Routables.Actions;

namespace Lantedor.Synergis.Windows.Data
{
    /// <summary>
    /// Implements IHotAction by decorating an HotAction
    /// </summary>
    public sealed class HotActionAdapter : IHotAction
    {
        #region Constructor
        /// <summary>
        /// Constructs an HotActionAdapter.
        /// </summary>
        /// <param name="workspace"></param>
        /// <param name="hotActionToAdapt"></param>
        public HotActionAdapter(IWorkspace workspace, HotAction hotActionToAdapt)
        {
            m_hotAction = hotActionToAdapt;
            Workspace = workspace;
        }
        #endregion

        #region IHotAction implementation

        /// <summary>
        /// <see cref="IHotAction.ActionType"/>
        /// </summary>
        public ActionType ActionType
        {
            get
            {
                // With no wrapped hot action, the type falls back to ActionType.Nothing.
                return m_hotAction?.ActionType ?? ActionType.Nothing;
            }
        }

        /// <summary>
        /// <see cref="IHotAction.Description"/>
        /// </summary>
        public string Description
        {
            get
            {
                // Falls back to an empty string so Equals can call Description.Equals without a
                // null check.
                return m_hotAction?.Description ?? string.Empty;
            }
        }

        /// <summary>
        /// The workspace theat created/owns this action
        /// </summary>
        IWorkspace Workspace { get; set; }

        /// <summary>
        /// <see cref="IHotAction.CanExecute"/>
        /// </summary>
        public bool CanExecute()
        {
            var ret = false;

            // The action is rebuilt from the payload on every call; a null result means the
            // payload could not be deserialized.
            var action = ToAction();

            if (action != null && Workspace != null)
            {
                var service = Workspace.Services.Get<IActionService>();

                if (service != null && service.CanExecute(action))
                {
                    // An action with no recipient (Guid.Empty) is checked against the global
                    // privilege, otherwise against the privilege on that specific recipient.
                    ret = action.Recipient == Guid.Empty ? Workspace.Privileges.HasPrivilege(action.ActionType)
                                                         : Workspace.Privileges.HasPrivilege(action.Recipient, action.ActionType);

                    // Epsilon specific condition: When the hotaction is not enabled QL :165936
                    if (ret)
                    {
                        ret = FeatureManager.FeatureAvailabilityManager.Instance.IsAvailable(action.ActionType);
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// <see cref="IHotAction.Execute"/>
        /// </summary>
        public bool Execute()
        {
            var ret = false;

            // Execute relies on CanExecute for the workspace, service and privilege checks, so
            // Workspace is known to be non-null below.
            if (this.CanExecute())
            {
                // The service and action are fetched again here, so the payload is deserialized a
                // second time.
                var service = Workspace.Services.Get<IActionService>();
                var action = ToAction();

                if (service != null && action != null)
                {
                    var message = string.Format(TLanguage.GetString(18643), m_hotAction.Description);
                    // Execute returns true once the launch has been handed to the service, not
                    // after the action itself finishes.
                    service.LaunchActionWithNotification(action, message);
                    ret = true;
                }
            }

            return ret;
        }
        #endregion

        #region Public methods
        /// <summary>
        ///  Updates the underlying hot action with the given description and action
        /// </summary>
        /// <param name="description">The action's new description</param>
        public void Update(string description, RoutableAction action)
        {
            // Both arguments are validated before any field is written, so a rejected call leaves
            // the hot action unchanged.
            Guard.ArgumentNotNull(action, "action");
            Guard.ArgumentNotNullOrEmptyString(description, "description");

            // The wrapped HotAction is changed in place, so the object returned by ToHotAction
            // reflects the update.
            m_hotAction.ActionType = action.ActionType;
            m_hotAction.Description = description;
            m_hotAction.Payload = action.SerializeToXml();
        }

        /// <summary>
        /// <see cref="object.Equals(object)"/>
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Only another HotActionAdapter can be equal; comparison then goes to the private
            // field-by-field overload.
            return obj is HotActionAdapter && Equals((HotActionAdapter)obj);
        }

        /// <summary>
        /// <see cref="object.GetHashCode"/>
        /// </summary>
        public override int GetHashCode()
        {
            return m_hotAction == null ? 0 : m_hotAction.GetHashCode();
        }

        public RoutableAction ToAction()
        {
            return ToAction(m_hotAction);
        }

        /// <summary>
        /// Builds an empty action of the hot action's type, then fills it from the XML payload. It
        /// returns null when the hot action is null, when the type has no builder, or when loading
        /// or deserializing the payload throws.
        /// </summary>
        public static RoutableAction ToAction(HotAction hotAction)
        {
            RoutableAction ret = null;

            if (hotAction != null)
            {
                ret = ActionBuilder.Build(hotAction.ActionType);
                if (ret != null)
                {
                    try
                    {
                        var document = new System.Xml.XmlDocument();
                        document.LoadXml(hotAction.Payload);
                        ret.DeserializePayload(document);

                        // Adjusts the handle by server flag if this is a custom action.  Backward compatibility "nightmare" :(
                        if (ret is CustomAction custom)
                        {
                            // For custom actions, the handle-by-server flag comes from
                            // ActionBuilder for the custom type rather than from the stored
                            // payload.
                            custom.SetHandleByServer(ActionBuilder.HandleByServer(custom.CustomActionType));
                        }
                    }
                    catch
                    {
                        // Any failure, such as a null or malformed payload, turns into a null
                        // action instead of an exception.
                        ret = null;
                    }

                }
            }

            return ret;
        }


        /// <summary>
        /// <see cref="object.ToString"/>
        /// </summary>
        public override string ToString()
        {
            // Produces text such as "SomeType : My description", or the default type name when
            // nothing is wrapped.
            return m_hotAction != null ? $"{m_hotAction.ActionType} : {m_hotAction.Description}" : base.ToString();
        }


        /// <summary>
        /// Converts the action to an HotAction
        /// </summary>
        /// <returns>The corresponding HotAction</returns>
        public HotAction ToHotAction()
        {
            return m_hotAction;
        }
        #endregion

        #region Private methods
        private bool Equals(HotActionAdapter y)
        {
            if (y == null)
            {
                return false;
            }

            // Two adapters are equal only when type, description and payload text all match.
            if (!ActionType.Equals(y.ActionType))
            {
                return false;
            }

            if (!Description.Equals(y.Description))
            {
                return false;
            }

            // A missing hot action counts as an empty payload, so two empty adapters compare
            // equal.
            var x = m_hotAction != null ? m_hotAction.Payload : string.Empty;
            var other = string.Empty;

            if (y.m_hotAction != null)
            {
                other = y.m_hotAction.Payload;
            }

            return string.Equals(x, other);
        }
        #endregion

        #region Private Data
        /// <summary>
        /// The wrapped hot action; it is returned by ToHotAction and mutated by Update.
        /// </summary>
        readonly HotAction m_hotAction;
        #endregion
    }
}
