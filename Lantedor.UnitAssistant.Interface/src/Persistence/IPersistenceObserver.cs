namespace Lantedor.UnitAssistant.Interface.Persistence
{
    /// <summary>
    /// Interface for observing changes on a PersistenceModel.
    /// </summary>
    /// <typeparam name="TXml">Type of PersistenceModel</typeparam>
    public interface IPersistenceObserver<in TXml>
        where TXml : class
    {
        /// <summary>
        /// Called when the PersistenceModel from XML was udpated.
        /// </summary>
        /// <param name="updatedModuleConfig">The updated PersistenceModel loaded from XML.</param>
        /// <returns>Return true if the PersistenceModel was modified by the observer, false otherwise.</returns>
        bool OnUpdated(TXml updatedModuleConfig);
    }
}
