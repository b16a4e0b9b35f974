/*
 * Creates a new Debouncer on each call, passing the discard flag, action and timeout straight to
 * its constructor.
 */
using System;
using TelroTo.Common.Constants;

namespace TelroTo.Common.Helpers
{
    public class DebouncerFactory : IDebouncerFactory
    {
        public Debouncer GetDebouncer(bool discardOnAction, Action action, int timeout)
        {
            return new Debouncer(discardOnAction, action, timeout);
        }
    }
}
