namespace Lantedor.UnitAssistant.Interface.Common
{
    using global::Lantedor.UnitAssistant.Interface.Settings;

    using System.Threading.Tasks;

    /// <summary>
    /// Use this class to access and update the Lantedor Unit Assistant settings.
    /// </summary>
    public interface IUnitAssistantSettingsFacade
    {
        /// <summary>
        /// Asynchronously gets the Lantedor Unit Assistant settings.
        /// </summary>
        /// <returns>Returns the Unit Assistant module settings or null if an error occurs.</returns>
        /// <exception cref="ServiceModel.CommunicationFailureException">The service is not responding because an exception occured in the service proxy pool.</exception>
        /// <exception cref="ServiceModel.CommunicationFailureException">The service is not responding because an exception occured in the service proxy.</exception>
        /// <exception cref="ServiceModel.CommunicationFailureException">The service is not responding because the proxy is in closed state.</exception>
        Task<UnitAssistantSettings> GetSettingsAsync();

        /// <summary>
        /// Gets the Lantedor Unit Assistant settings.
        /// </summary>
        /// <returns>Returns the Unit Assistant module settings or null if an error occurs.</returns>
        /// <exception cref="ServiceModel.CommunicationFailureException">The service is not responding because an exception occured in the service proxy pool.</exception>
        /// <exception cref="ServiceModel.CommunicationFailureException">The service is not responding because an exception occured in the service proxy.</exception>
        /// <exception cref="ServiceModel.CommunicationFailureException">The service is not responding because the proxy is in closed state.</exception>
        UnitAssistantSettings GetSettings();

        /// <summary>
        /// Updates Lantedor UnitAssistant settings.
        /// </summary>
        /// <param name="newSettings">New settings.</param>
        /// <exception cref="ServiceModel.CommunicationFailureException">The service is not responding because an exception occured in the service proxy pool.</exception>
        /// <exception cref="ServiceModel.CommunicationFailureException">The service is not responding because an exception occured in the service proxy.</exception>
        /// <exception cref="ServiceModel.CommunicationFailureException">The service is not responding because the proxy is in closed state.</exception>
        Task UpdateAndPersistSettingsAsync(UnitAssistantSettings newSettings);

        /// <summary>
        /// Updates Lantedor UnitAssistant settings.
        /// </summary>
        /// <param name="newSettings">New settings.</param>
        /// <exception cref="ServiceModel.CommunicationFailureException">The service is not responding because an exception occured in the service proxy pool.</exception>
        /// <exception cref="ServiceModel.CommunicationFailureException">The service is not responding because an exception occured in the service proxy.</exception>
        /// <exception cref="ServiceModel.CommunicationFailureException">The service is not responding because the proxy is in closed state.</exception>
        void UpdateAndPersistSettings(UnitAssistantSettings newSettings);

        /// <summary>
        /// Updates Lantedor UnitAssistant settings without persisting to the database.
        /// </summary>
        /// <param name="newSettings">New settings.</param>
        /// <exception cref="ServiceModel.CommunicationFailureException">The service is not responding because an exception occured in the service proxy pool.</exception>
        /// <exception cref="ServiceModel.CommunicationFailureException">The service is not responding because an exception occured in the service proxy.</exception>
        /// <exception cref="ServiceModel.CommunicationFailureException">The service is not responding because the proxy is in closed state.</exception>
        Task UpdateSettingsAsync(UnitAssistantSettings newSettings);

        /// <summary>
        /// Updates Lantedor UnitAssistant settings without persisting to the database.
        /// </summary>
        /// <param name="newSettings">New settings.</param>
        /// <exception cref="ServiceModel.CommunicationFailureException">The service is not responding because an exception occured in the service proxy pool.</exception>
        /// <exception cref="ServiceModel.CommunicationFailureException">The service is not responding because an exception occured in the service proxy.</exception>
        /// <exception cref="ServiceModel.CommunicationFailureException">The service is not responding because the proxy is in closed state.</exception>
        void UpdateSettings(UnitAssistantSettings newSettings);
    }
}
