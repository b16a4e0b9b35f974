namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Api
{
    /// <summary>
    /// For a given start value, and given upper limit, a generator that generates a unique long integer value each time it is asked.
    /// Derive to add thread safety.
    /// </summary>
    public interface IUniqueCookieGenerator
    {
        /// <summary>
        /// Yields a different cookie on each call; implementations are not required to be thread
        /// safe.
        /// </summary>
        int GetNextUniqueCookie();
        /// <summary>
        /// Sets the point from which later cookies continue, so new values do not repeat cookies
        /// still in the list.
        /// </summary>
        void SetCurrentCookieValue(int currentValue); //This method is used when the cookie list has at least one element.
    }
}
