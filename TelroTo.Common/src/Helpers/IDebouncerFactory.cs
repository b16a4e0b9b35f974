/*
 * Builds a Debouncer from an action, a timeout and a discard-on-action flag.
 */
using System;

namespace TelroTo.Common.Helpers
{
    public interface IDebouncerFactory
    {
        Debouncer GetDebouncer(bool discardOnAction, Action action, int timeout);
    }
}
