namespace TelroTo.Business.Model
{
    /// <summary>
    /// Error codes the update service engine puts on a <c>GenericException</c> (as <c>Error&lt;int&gt;</c>)
    /// or matches on a <c>ValidationException</c>. A refused slave certificate is raised by the slave
    /// enrollment as <see cref="SlaveEnrollmentValidationErrorType.InvalidCertificate"/>, so the
    /// thumbprint code shares its value.
    /// </summary>
    public enum GenericErrorCode
    {
        None = 0,
        InvalidGusCertificateThumbprint = (int)SlaveEnrollmentValidationErrorType.InvalidCertificate,
        InternalException = 100,
        InvalidDomainUserCredentials = 101
    }
}
