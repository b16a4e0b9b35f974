/*
 * Runs a self update by asking the command manager for a fresh command, relaying its status
 * notifications through this object's own event, and executing it with the caller's parameters.
 */
namespace Lantedor.AutoUpdate.Business
{
    using System;

    using Lantedor.AutoUpdate.Business.Commands;

    using TelroTo.Common.Events;

    public class SelfUpdaterBusiness : ISelfUpdaterBusiness
    {
        #region Fields

        private readonly ISelfUpdaterCommandManager m_commandManager;

        #endregion

        #region Events

        public event EventHandler<CommandStatusChangedArgs> CommandStatusChanged;

        #endregion

        #region Constructors and Destructors

        public SelfUpdaterBusiness(ISelfUpdaterCommandManager commandManager)
        {
            this.m_commandManager = commandManager;
        }

        #endregion

        #region Public Methods and Operators

        public void SelfUpdate(object parameters)
        {
            var command = this.m_commandManager.CreateSelfUpdateCommand();
            // Adds the delegate the event holds at this moment, so handlers subscribed later are
            // not forwarded; with no subscribers nothing is added.
            command.CommandStatusChanged += this.CommandStatusChanged;
            command.Execute(parameters);
        }

        #endregion
    }
}
