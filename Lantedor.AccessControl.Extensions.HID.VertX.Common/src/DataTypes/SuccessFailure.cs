/*
 * Holds either a value or an error. Two sealed nested cases are the only possible subclasses,
 * because the base constructor is private. The static extension methods change one side and carry
 * the other side across unchanged, so steps can be chained without try-catch blocks.
 */
using System;
namespace Lantedor.AccessControl.Extensions.HID.VertX.Common.DataTypes {
    /// <summary>
    /// Result type instead of try-catch block. See map, bind and try-get functions for example usage.
    /// </summary>
    public abstract class SuccessFailure<T, TEx> {
        /// <summary>
        /// Overrides only IsSuccess, so IsFailure keeps the base value false.
        /// </summary>
        public sealed class Success : SuccessFailure<T, TEx> {
            public T Value { get; private set; }

            public Success(T value) {
                Value = value;
            }

            public override bool IsSuccess => true;

            public override string ToString() {
                // A null value prints as empty text; for example, a Success holding 5 prints
                // "Success of Int32: 5".
                return $"Success of {typeof(T).Name}: {(Value == null ? "" : Value.ToString())}";
            }
        }

        public sealed class Failure : SuccessFailure<T, TEx> {
            public TEx Exception { get; private set; }

            public Failure(TEx exception) {
                Exception = exception;
            }

            public override bool IsFailure => true;

            public override string ToString() {
                return $"Failure of {typeof(TEx).Name}: {(Exception == null ? "" : Exception.ToString())}";
            }
        }

        /// <summary>
        /// Each case overrides only its own flag, so exactly one of the two flags is true on any
        /// instance.
        /// </summary>
        public virtual bool IsSuccess => false;

        public virtual bool IsFailure => false;

        /// <summary>
        /// Only the nested Success and Failure classes can reach this constructor, so no other case
        /// can exist.
        /// </summary>
        private SuccessFailure() { }

        /// <summary>
        /// The as cast yields null on a Failure, so check IsSuccess before reading Value.
        /// </summary>
        public SuccessFailure<T, TEx>.Success AsSuccess() {
            return this as SuccessFailure<T, TEx>.Success;
        }

        public SuccessFailure<T, TEx>.Failure AsFailure() {
            return this as SuccessFailure<T, TEx>.Failure;
        }

        public abstract override string ToString();
    }

    /// <summary>
    /// Extension methods for the SuccessFailure class.
    /// </summary>
    public static class SuccessFailure {
        /// <summary>
        /// A false IsSuccess can only mean Failure, so the exception is carried into the new result
        /// type and mapper is never called.
        /// </summary>
        public static SuccessFailure<TResult, TEx> MapSuccess<T, TResult, TEx>(this SuccessFailure<T, TEx> sf, Func<T, TResult> mapper) {
            if (sf.IsSuccess) {
                return new SuccessFailure<TResult, TEx>.Success(mapper(sf.AsSuccess().Value));
            }

            return new SuccessFailure<TResult, TEx>.Failure(sf.AsFailure().Exception);
        }

        /// <summary>
        /// Mirrors MapSuccess: the value passes through unchanged and only the exception is
        /// converted.
        /// </summary>
        public static SuccessFailure<T, TEx2> MapFailure<T, TEx, TEx2>(this SuccessFailure<T, TEx> sf, Func<TEx, TEx2> mapper) {
            if (sf.IsSuccess) {
                return new SuccessFailure<T, TEx2>.Success(sf.AsSuccess().Value);
            }

            return new SuccessFailure<T, TEx2>.Failure(mapper(sf.AsFailure().Exception));
        }

        /// <summary>
        /// Unlike MapSuccess, the binder returns a whole result, so a Success can become a Failure
        /// without any nesting.
        /// </summary>
        public static SuccessFailure<TResult, TEx> BindSuccess<T, TResult, TEx>(this SuccessFailure<T, TEx> sf, Func<T, SuccessFailure<TResult, TEx>> binder) {
            if (sf.IsSuccess) {
                return binder(sf.AsSuccess().Value);
            }

            return new SuccessFailure<TResult, TEx>.Failure(sf.AsFailure().Exception);
        }

        /// <summary>
        /// The binder may return a Success, which turns a failure into a recovered value.
        /// </summary>
        public static SuccessFailure<T, TEx2> BindFailure<T, TEx, TEx2>(this SuccessFailure<T, TEx> sf, Func<TEx, SuccessFailure<T, TEx2>> binder) {
            if (sf.IsSuccess) {
                return new SuccessFailure<T, TEx2>.Success(sf.AsSuccess().Value);
            }

            return binder(sf.AsFailure().Exception);
        }

        /// <summary>
        /// For example, a Failure with fallback 0 returns 0, and the exception is dropped.
        /// </summary>
        public static T TryGetSuccessValue<T, TEx>(this SuccessFailure<T, TEx> sf, T fallback) {
            if (sf.IsSuccess) {
                return sf.AsSuccess().Value;
            }

            return fallback;
        }
    }
}
