/*
 * Handles four one-time initialization requests: setting the service password on a master or on a
 * standalone slave, and starting enrollment with a main from either of those modes. Each handler
 * first checks that no password is set yet and that IGusTypeManager reports the matching mode. It
 * then checks that the credentials belong to an administrator, using Config Tool credentials
 * against the Directory on localhost for a master and Windows credentials for a standalone. Only
 * after that does it store the password, or save the enrollment state and address and send
 * InitializeMasterConnection through the mediator.
 */
using TelroTo.Business.Exceptions;
using TelroTo.Business.Helpers;
using TelroTo.Business.Interfaces;
using TelroTo.Business.Model;
using TelroTo.Business.Model.Initialization;
using TelroTo.Common;
using TelroTo.Common.Logging;
using TelroTo.Common.RequestHandlers;
using System;

namespace TelroTo.Business.Initialization
{
    public class GusInitializationHandler :
        IRequestHandler<InitializeMasterPasswordRequest>,
        IRequestHandler<InitializeMasterPasswordRequest, VoidType>,
        IRequestHandler<InitializeStandalonePasswordRequest>,
        IRequestHandler<InitializeStandalonePasswordRequest, VoidType>,
        IRequestHandler<InitializeMasterEnrollmentRequest>,
        IRequestHandler<InitializeMasterEnrollmentRequest, VoidType>,
        IRequestHandler<InitializeStandaloneEnrollmentRequest>,
        IRequestHandler<InitializeStandaloneEnrollmentRequest, VoidType>
    {
        private readonly ILoggerHelper _logger;
        private readonly IMediator _mediator;
        private readonly IUpdaterServiceParameters _updaterServiceParameters;
        private readonly IMasterGusParameters _masterGusParameters;
        private readonly IGusTypeManager _gusTypeManager;
        private readonly ICredentialsHelper _credentialsHelper;
        private readonly ISettingBusiness _settingBusiness;
        private readonly IScRestManager _scRestManager;
        private readonly ISlaveEnrollmentBusiness _slaveEnrollmentBusiness;

        public GusInitializationHandler(IMediator mediator, ILogHelperFactory logHelperFactory, IUpdaterServiceParameters updaterServiceParameters,
            IMasterGusParameters masterGusParameters, IGusTypeManager gusTypeManager,
            ICredentialsHelper credentialsHelper, ISettingBusiness settingBusiness, IScRestManager scRestManager, ISlaveEnrollmentBusiness slaveEnrollmentBusiness)
        {
            _logger = logHelperFactory.CreateLoggerHelper(nameof(GusInitializationHandler));
            _mediator = mediator;
            _updaterServiceParameters = updaterServiceParameters;
            _masterGusParameters = masterGusParameters;
            _gusTypeManager = gusTypeManager;
            _credentialsHelper = credentialsHelper;
            _settingBusiness = settingBusiness;
            _scRestManager = scRestManager;
            _slaveEnrollmentBusiness = slaveEnrollmentBusiness;
        }

        /// <summary>
        /// The synchronous handler runs to the end before VoidType.Task is returned, so its
        /// exceptions escape this call directly rather than through a task. The cancellation token
        /// is not used.
        /// </summary>
        public System.Threading.Tasks.Task<VoidType> HandleAsync(InitializeMasterPasswordRequest request, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            Handle(request);
            return VoidType.Task;
        }

        public System.Threading.Tasks.Task<VoidType> HandleAsync(InitializeStandalonePasswordRequest request, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            Handle(request);
            return VoidType.Task;
        }

        public System.Threading.Tasks.Task<VoidType> HandleAsync(InitializeMasterEnrollmentRequest request, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            Handle(request);
            return VoidType.Task;
        }

        public System.Threading.Tasks.Task<VoidType> HandleAsync(InitializeStandaloneEnrollmentRequest request, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            Handle(request);
            return VoidType.Task;
        }   

        public void Handle(InitializeMasterPasswordRequest initializeMasterPasswordRequest)
        {
            if (initializeMasterPasswordRequest == null)
            {
                throw new ArgumentNullException(nameof(initializeMasterPasswordRequest));
            }

            // Null Config Tool credentials become empty strings before the admin check, whereas
            // the standalone handlers pass their Windows credentials on unchanged.
            var configToolUsername = initializeMasterPasswordRequest.ConfigToolUsername ?? string.Empty;
            var configToolUserPassword = initializeMasterPasswordRequest.ConfigToolUserPassword ?? string.Empty;

            EnsureMasterCanBeInitialized(configToolUsername, configToolUserPassword);

            // Reached only after all three checks in EnsureMasterCanBeInitialized pass. Password
            // is handed on without any check here.
            _settingBusiness.SetGusPassword(initializeMasterPasswordRequest.Password);
        }

        public void Handle(InitializeStandalonePasswordRequest initializeStandalonePasswordRequest)
        {
            if (initializeStandalonePasswordRequest == null)
            {
                throw new ArgumentNullException(nameof(initializeStandalonePasswordRequest));
            }

            EnsureStandaloneCanBeInitialized(initializeStandalonePasswordRequest.DomainUsername, initializeStandalonePasswordRequest.DomainUserPassword);

            _settingBusiness.SetGusPassword(initializeStandalonePasswordRequest.Password);
        }

        public void Handle(InitializeMasterEnrollmentRequest initializeMasterEnrollmentRequest)
        {
            if (initializeMasterEnrollmentRequest == null)
            {
                throw new ArgumentNullException(nameof(initializeMasterEnrollmentRequest));
            }

            var configToolUsername = initializeMasterEnrollmentRequest.ConfigToolUsername ?? string.Empty;
            var configToolUserPassword = initializeMasterEnrollmentRequest.ConfigToolUserPassword ?? string.Empty;

            EnsureMasterCanBeInitialized(configToolUsername, configToolUserPassword);

            // The master is demoted after the checks and before enrollment. With IsMaster false
            // and the state saved as Enrolling by InitializeEnrollment, GetGusType reports
            // SlaveStandalone until the state becomes Enrolled, then SlaveWithMain.
            _masterGusParameters.IsMaster = false;
            _masterGusParameters.Save();

            // All slave enrollment records are cleared before this service starts enrolling with
            // another main.
            _slaveEnrollmentBusiness.DeleteAll();

            InitializeEnrollment(initializeMasterEnrollmentRequest.MainGusAddress);
        }

        public void Handle(InitializeStandaloneEnrollmentRequest initializeStandaloneEnrollmentRequest)
        {
            if (initializeStandaloneEnrollmentRequest == null)
            {
                throw new ArgumentNullException(nameof(initializeStandaloneEnrollmentRequest));
            }

            EnsureStandaloneCanBeInitialized(initializeStandaloneEnrollmentRequest.DomainUsername, initializeStandaloneEnrollmentRequest.DomainUserPassword);

            // Nothing is demoted or cleared here, because the mode check has already required
            // SlaveStandalone.
            InitializeEnrollment(initializeStandaloneEnrollmentRequest.MainGusAddress);
        }

        #region Private Methods

        /// <summary>
        /// The checks run in a fixed order: already initialized, then mode, then credentials, so
        /// the Directory is contacted only when local state allows initialization. For example, a
        /// master whose password is already set fails with AlreadyInitializedException before any
        /// credential check.
        /// </summary>
        private void EnsureMasterCanBeInitialized(string configToolUsername, string configToolUserPassword)
        {
            if (IsGusInitialized())
            {
                throw new AlreadyInitializedException("Failed to initialize GUS. GUS is already initialized.");
            }

            var gusMode = GetGusType();

            if (gusMode != GusType.MainStandalone)
            {
                var exceptionMessage = $"Failed to initialize GUS. Invalid GUS Mode. (Mode={gusMode})";
                throw new InvalidGusModeException(exceptionMessage);
            }

            // A false result becomes InvalidConfigToolUserException, and this includes any failure
            // other than an unreachable Directory.
            if (!IsConfigToolUserAdminOrDefault("localhost", configToolUsername, configToolUserPassword))
            {
                throw new InvalidConfigToolUserException("Invalid Config Tool credentials or user not member of Administrators group.");
            }
        }

        private void EnsureStandaloneCanBeInitialized(string windowsUsername, string windowsUserPassword)
        {
            if (IsGusInitialized())
            {
                throw new AlreadyInitializedException("Failed to initialize GUS. GUS is already initialized.");
            }

            var gusMode = GetGusType();

            if (gusMode != GusType.SlaveStandalone)
            {
                var exceptionMessage = $"Failed to initialize GUS. Invalid GUS Mode. (Mode={gusMode})";
                throw new InvalidGusModeException(exceptionMessage);
            }

            // A wrong password, an unknown user and a non-admin user all arrive here as false,
            // because IsUserAdminOrDefault turns every exception into false.
            if (!IsUserAdminOrDefault(windowsUsername, windowsUserPassword))
            {
                throw new InvalidWindowsUserException("The specified user account is not valid. The user must be a member of the Administrators group and have the correct credentials.");
            }
        }  
        
        private void InitializeEnrollment(string mainGusAddress)
        {
            // The Enrolling state and the main address are both saved before
            // InitializeMasterConnection is sent. The task from SendAsync is not awaited, so
            // Handle does not wait for it.
            _updaterServiceParameters.SaveEnrollmentState(SlaveEnrollmentState.Enrolling);
            _updaterServiceParameters.SaveMasterGus(new MasterGus() { Address = mainGusAddress });

            _mediator.SendAsync(new InitializeMasterConnection());
        }

        /// <summary>
        /// Initialization is judged only by whether a service password is set.
        /// </summary>
        private bool IsGusInitialized()
        {
            return _settingBusiness.IsPasswordInitialized();
        }

        private GusType GetGusType()
        {
            return _gusTypeManager.GetGusType();
        }

        /// <summary>
        /// An unreachable Directory is rethrown so the caller sees a connectivity error rather than
        /// a credentials error. Any other exception is logged and treated as the user not being an
        /// administrator.
        /// </summary>
        private bool IsConfigToolUserAdminOrDefault(string directoryAddress, string configToolUsername, string configToolPassword)
        {
            try
            {
                return _scRestManager.IsConfigToolUserAdministrator(directoryAddress, configToolUsername, configToolPassword);
            }
            catch (ScDirectoryUnreachableException e)
            {
                _logger.TraceError(e, "Failed to communicate with Directory.");
                throw;
            }
            catch (Exception e)
            {
                _logger.TraceError(e, "Failed to verify if config tool user is admin.");
                return false;
            }
        }

        /// <summary>
        /// With CredentialsHelper a failed logon throws, so bad credentials reach the catch and
        /// return false. The error is logged here, not rethrown.
        /// </summary>
        private bool IsUserAdminOrDefault(string userName, string password)
        {
            try
            {
                return _credentialsHelper.IsUserAdmin(userName, password);
            }
            catch (Exception e)
            {
                _logger.TraceError(e, "Failed to validate admin user. This could be because of invalid credentials.");
                return false;
            }
        }
        #endregion
    }
}
