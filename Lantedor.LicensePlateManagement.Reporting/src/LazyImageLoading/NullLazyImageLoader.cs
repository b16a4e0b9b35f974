/*
 * Stands in for the lazy image loader when no lazy loading is wanted. Registration, clearing and
 * disposal do nothing, and DataIsMergingChanged is never raised. Both load methods return an
 * already completed task, so callers can await them as usual.
 */
using System;
using System.Threading.Tasks;
using Lantedor.Epsilon.Common.Interfaces.Reporting;

namespace Lantedor.Synergis.Reporting.AutoVu.LazyImageLoading
{
    /// <summary>
    /// An implementation that does nothing of an ILazyImageLoader.
    /// </summary>
    internal class NullLazyImageLoader : ILazyImageLoader, IDisposable
    {
        #region Events

        public event EventHandler<bool> DataIsMergingChanged;

        #endregion

        #region Public Methods

        public void Dispose()
        {
        }

        public void ClearPendingLoads()
        {
        }

        public Task LoadRangeAsync(int startIndex, int endIndex)
        {
            // Task.WhenAll with no tasks returns a task that has already completed successfully.
            return Task.WhenAll();
        }

        public void RegisterImageSet(string plateReadField, string lprImageField, string contextImageField)
        {
        }

        public void RegisterImageSet(string plateReadField, string lprImageField, string contextImageField,
            string tireOrOverviewImageField)
        {
        }

        public Task ReloadCurrentRangeAsync()
        {
            return Task.WhenAll();
        }
        #endregion
    }
}
