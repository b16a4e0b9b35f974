// Stand-in for the host platform's developer-attention helper: writes what needs a developer's attention to the trace.
using System;
using System.Diagnostics;

namespace Lantedor.AccessControl.Common.Tools
{
    public static class Developer
    {
        public static void RaiseAttention(string message)
            => Trace.TraceWarning("Developer attention: {0}", message);

        /// <summary>Raises an attention with the formatted message.</summary>
        public static void RaiseAttention(string format, params object[] args)
            => RaiseAttention(string.Format(format, args));

        public static void RaiseAttentionWithContext(object context, string message)
            => Trace.TraceWarning("Developer attention ({0}): {1}", context, message);

        public static void RaiseAttentionWithContext(this Exception ex, string message)
            => Trace.TraceWarning("Developer attention: {0}: {1}", message, ex);

        /// <summary>Raises an attention when <paramref name="condition"/> is false.</summary>
        public static void RaiseAttentionIfNot(bool condition, string message)
        {
            if (!condition)
                RaiseAttention(message);
        }

        /// <summary>Raises an attention with the formatted message when <paramref name="condition"/> is false.</summary>
        public static void RaiseAttentionIfNot(bool condition, string format, params object[] args)
        {
            if (!condition)
                RaiseAttention(string.Format(format, args));
        }

        /// <summary>Raises an attention, with its context, when <paramref name="condition"/> is false.</summary>
        public static void RaiseAttentionWithContextIfNot(bool condition, object context, string message)
        {
            if (!condition)
                RaiseAttentionWithContext(context, message);
        }
    }
}
