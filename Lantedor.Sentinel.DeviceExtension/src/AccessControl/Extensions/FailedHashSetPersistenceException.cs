// Thrown by PersistentHashSet when its file cannot be loaded, saved or removed.
using System;

namespace Lantedor.AccessControl.Extensions
{
    public class FailedHashSetPersistenceException : Exception
    {
        public FailedHashSetPersistenceException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
