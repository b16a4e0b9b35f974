namespace Lantedor.UnitAssistant.Interface.Model
{
    /// <summary>
    /// Represent Lantedor UnitAssistant operation type.
    /// </summary>
    public enum CommandType
    {
        /// <summary>
        /// Create and save a backup of the unit root password.
        /// </summary>
        BackupPassword,

        /// <summary>
        /// Change a unit role password.
        /// </summary>
        ChangePassword,

        /// <summary>
        /// Generate a new Lantedor UnitAssistant random password and change the current unit root password at the same time.
        /// </summary>
        GenerateAndChangePassword,

        /// <summary>
        /// Generate a Lantedor UnitAssistant random password.
        /// </summary>
        GeneratePassword,

        /// <summary>
        /// Gets the attempts for password change
        /// </summary>
        GetPasswordChangeAttempts,

        /// <summary>
        /// Recovers password from multiple provider items.
        /// </summary>
        MultiplePasswordsRecovery,

        /// <summary>
        /// Recovers password from a role provider item linked to an password backup item.
        /// </summary>
        PasswordBackupRecovery,

        /// <summary>
        /// Recovers password from a role provider item.
        /// </summary>
        PasswordRecovery,

        /// <summary>
        /// To quickly test if we can authenticate with a password.
        /// </summary>
        TestPassword,

        /// <summary>
        /// Updates the password change result
        /// </summary>
        UpdatePasswordChangeResult,

        /// <summary>
        /// Validate and change a unit role password.
        /// </summary>
        ValidateAndChangePassword,

        /// <summary>
        /// Validate if a password change is allowed
        /// </summary>
        ValidatePasswordChangeability,

        /// <summary>
        /// Validate a unit role password.
        /// </summary>
        ValidatePassword,

        /// <summary>
        /// Applies a certificate to a unit role.
        /// </summary>
        ApplyCertificate = 100,

        /// <summary>
        /// Generate CSR from unit role.
        /// </summary>
        GenerateCertificateSigningRequest,

        /// <summary>
        /// Gets a certificate from unit role.
        /// </summary>
        GetCertificate,

        /// <summary>
        /// Updates the certificate on the unit role from the WCA.
        /// </summary>
        UpdateCertificate,

        /// <summary>
        /// Validates if the certificate on the unit role needs to be updated.
        /// </summary>
        ValidateCertificateUpdateRequired,

        /// <summary>
        /// Certificate and password combined operation to enable secure mode.
        /// </summary>
        EnableSecureMode,

        /// <summary>
        /// To test if the change of password results in secure mode.
        /// </summary>
        TestSecureMode,

        /// <summary>
        /// To test if the unit has a certificate and is in secure mode.
        /// </summary>
        ValidateCertificateUpdate,

        /// <summary>
        /// To remove the unit from certificate managment.
        /// </summary>
        RemoveUnitFromCertificateManagement
    }
}
