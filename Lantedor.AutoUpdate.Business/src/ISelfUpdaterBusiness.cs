/*
 * Entry point for a self update: callers subscribe to CommandStatusChanged, then pass a string
 * array of arguments to SelfUpdate.
 */
namespace Lantedor.AutoUpdate.Business
{
    using System;

    using TelroTo.Common.Events;

    public interface ISelfUpdaterBusiness
    {
        #region Public Events

        event EventHandler<CommandStatusChangedArgs> CommandStatusChanged;

        #endregion

        #region Public Methods and Operators

        void SelfUpdate(object parameters);

        #endregion
    }
}
