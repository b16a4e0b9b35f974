// Stand-in for the host platform's auto-dispatching actor: a batched actor that hands each message to the Handle overload of its type.
using System.Threading.Tasks;
using Lantedor.AccessControl.Tools;

namespace Lantedor.AccessControl.Utils
{
    public abstract class StatefulMessageBasedServiceAutoDispatch<TMessage, TState, T1> : StatefulMessageBasedServiceBatched<TMessage, TState>
        where T1 : TMessage
    {
        protected StatefulMessageBasedServiceAutoDispatch(string friendlyName, TState initialState, IThreadPool threadPool)
            : base(friendlyName, threadPool, initialState)
        {
        }

        protected abstract Task<TState> Handle(TState enteringState, T1 message);

        protected override async Task<TState> Handler(TState enteringState, TMessage[] messages)
        {
            var state = enteringState;
            foreach (var message in messages)
                state = await DispatchIndividualMessageAsync(state, message).ConfigureAwait(false);
            return state;
        }

        /// <summary>Hands one message to the Handle overload of its type; a message of no handled type leaves the state as it is.</summary>
        protected virtual Task<TState> DispatchIndividualMessageAsync(TState enteringState, TMessage message)
        {
            switch (message)
            {
                case T1 m1: return Handle(enteringState, m1);
                default: return Task.FromResult(enteringState);
            }
        }
    }

    public abstract class StatefulMessageBasedServiceAutoDispatch<TMessage, TState, T1,T2,T3,T4,T5,T6,T7,T8> : StatefulMessageBasedServiceBatched<TMessage, TState>
        where T1 : TMessage
        where T2 : TMessage
        where T3 : TMessage
        where T4 : TMessage
        where T5 : TMessage
        where T6 : TMessage
        where T7 : TMessage
        where T8 : TMessage
    {
        protected StatefulMessageBasedServiceAutoDispatch(string friendlyName, TState initialState, IThreadPool threadPool)
            : base(friendlyName, threadPool, initialState)
        {
        }

        protected abstract Task<TState> Handle(TState enteringState, T1 message);
        protected abstract Task<TState> Handle(TState enteringState, T2 message);
        protected abstract Task<TState> Handle(TState enteringState, T3 message);
        protected abstract Task<TState> Handle(TState enteringState, T4 message);
        protected abstract Task<TState> Handle(TState enteringState, T5 message);
        protected abstract Task<TState> Handle(TState enteringState, T6 message);
        protected abstract Task<TState> Handle(TState enteringState, T7 message);
        protected abstract Task<TState> Handle(TState enteringState, T8 message);

        protected override async Task<TState> Handler(TState enteringState, TMessage[] messages)
        {
            var state = enteringState;
            foreach (var message in messages)
                state = await DispatchIndividualMessageAsync(state, message).ConfigureAwait(false);
            return state;
        }

        /// <summary>Hands one message to the Handle overload of its type; a message of no handled type leaves the state as it is.</summary>
        protected virtual Task<TState> DispatchIndividualMessageAsync(TState enteringState, TMessage message)
        {
            switch (message)
            {
                case T1 m1: return Handle(enteringState, m1);
                case T2 m2: return Handle(enteringState, m2);
                case T3 m3: return Handle(enteringState, m3);
                case T4 m4: return Handle(enteringState, m4);
                case T5 m5: return Handle(enteringState, m5);
                case T6 m6: return Handle(enteringState, m6);
                case T7 m7: return Handle(enteringState, m7);
                case T8 m8: return Handle(enteringState, m8);
                default: return Task.FromResult(enteringState);
            }
        }
    }
}
