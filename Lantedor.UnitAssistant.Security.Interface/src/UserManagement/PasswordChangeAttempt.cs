using System;
using Lantedor.Synergis.Routables.Actions.Unit;

namespace Lantedor.UnitAssistant.Security.Interface.UserManagement
{
    /// <summary>
    /// One attempt to change the password of a unit's active user: when, and how it ended.
    /// </summary>
    public sealed class PasswordChangeAttempt
    {
        public PasswordChangeAttempt(DateTime timestamp, ChangePasswordResultAction.ChangePasswordResult result)
        {
            Timestamp = timestamp;
            Result = result;
        }

        public DateTime Timestamp { get; }

        public ChangePasswordResultAction.ChangePasswordResult Result { get; }
    }
}
