// Stand-in for the host platform's base of the actions a unit sends back with the result of a request.
using System;

namespace Lantedor.Synergis.Routables.Actions.Unit
{
    public abstract class UnitRoutableActionResultBase<TResult> : RoutableAction
    {
        /// <summary>The request this result answers.</summary>
        public Guid RequestId { get; set; }

        public TResult Result { get; set; }
    }
}
