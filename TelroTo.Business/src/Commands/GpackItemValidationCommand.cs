/*
 * Validates a single package item by choosing a validator that matches the item's type and letting
 * that validator record its findings on the item. Execute(object) accepts only a GpackItem. It
 * builds a new validator from the injected registry manager, service manager and logger factory,
 * stores it in m_validator and calls Validate on it. The parameterless Execute is not supported.
 * The status event can only be raised through OnCommandStatusChanged.
 */
using TelroTo.Business.Model;
using TelroTo.Business.Model.Items;
using TelroTo.Business.Validators;
using TelroTo.Common;
using TelroTo.Common.CommandStructure;
using TelroTo.Common.Events;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Resources;
using System;
using System.Diagnostics.CodeAnalysis;

namespace TelroTo.Business.Commands
{
    public class GpackItemValidationCommand : CommandExecutor, IBusinessCommand
    {
        /// <summary>
        /// Holds the validator chosen by the most recent Execute(object) call, because a new
        /// instance is created on every call.
        /// </summary>
        internal GpackItemValidator m_validator;
        private readonly IRegistryManager m_registryManager;
        private readonly IServiceManager m_serviceManager;
        private readonly ILogHelperFactory _logHelperFactory;

        [ExcludeFromCodeCoverage]
        public GpackItemValidationCommand(IRegistryManager registryManager, IServiceManager serviceManager,
            ILogHelperFactory logHelperFactory)
        {
            m_registryManager = registryManager;
            m_serviceManager = serviceManager;
            _logHelperFactory = logHelperFactory;
        }

        public event EventHandler<CommandStatusChangedArgs> CommandStatusChanged;
        [ExcludeFromCodeCoverage]
        public void Execute()
        {
            // Callers must use Execute(object) with a GpackItem; this overload always throws.
            throw new NotSupportedException();
        }

        public void Execute(object parameters)
        {
            // Using `as` gives null both for a null argument and for a non-GpackItem, so both
            // cases end in the InvalidCastException below.
            var item = parameters as GpackItem;
            if (item == null)
                throw new InvalidCastException(CommonResources.STE_ERROR_INVALID_PARAMETER_TYPE);

            // Each validator gets only the dependencies it needs, and only the two Security Center
            // validators receive the service manager.
            switch (item.Type)
            {
                case GpackItemType.SecurityCenterServer:
                    m_validator = new SecurityCenterSrValidator(m_serviceManager, m_registryManager, _logHelperFactory);
                    break;
                case GpackItemType.SecurityCenterClient:
                    m_validator = new SecurityCenterCuValidator(m_serviceManager, m_registryManager, _logHelperFactory);
                    break;
                case GpackItemType.UpdateTool:
                    // The two update tool types share one validator class and differ only in the
                    // product display name they are given.
                    m_validator = new UpdateToolValidator(m_registryManager, "Lantedor Auto Update", _logHelperFactory);
                    break;
                case GpackItemType.OldUpdateTool:
                    m_validator = new UpdateToolValidator(m_registryManager, "Lantedor Update Service", _logHelperFactory);
                    break;
                case GpackItemType.SystemAvailabilityMonitoringAgent:
                    m_validator = new SystemAvailabilityMonitorAgentValidator(m_registryManager, _logHelperFactory);
                    break;
                case GpackItemType.Patroller:
                    m_validator = new PatrollerValidator(m_registryManager, _logHelperFactory);
                    break;
                case GpackItemType.SecurityCenterSdk:
                    m_validator = new SecurityCenterSdkValidator(m_registryManager, _logHelperFactory);
                    break;
                case GpackItemType.SecurityCenterMobileServer:
                    m_validator = new SecurityCenterMobileValidator(m_registryManager, _logHelperFactory);
                    break;
                case GpackItemType.WindowsUpdate:
                    m_validator = new WindowsUpdateValidator(m_registryManager, _logHelperFactory);                    
                    break;
                case GpackItemType.StreamvaultServer:
                    m_validator = new StreamvaultValidator(m_registryManager, _logHelperFactory);
                    break;
                case GpackItemType.Generic:
                    m_validator = new GenericItemValidator(m_registryManager, _logHelperFactory);
                    break;
                default:
                    // Any type not listed above falls back to the base validator, which is built
                    // with no dependencies.
                    m_validator = new GpackItemValidator();
                    break;
            }

            // Nothing is returned. The outcome is whatever the chosen validator writes onto the
            // item, such as its installable or installed flags.
            m_validator.Validate(item);
        }

        protected virtual void OnCommandStatusChanged(CommandStatusChangedArgs e)
        {
            // The null-conditional invoke makes raising the event a no-op when there are no
            // subscribers.
            CommandStatusChanged?.Invoke(this, e);
        }
    }
}
