using System;
using System.Runtime.Serialization;

namespace Lantedor.Media.Common
{
    /// <summary>
    /// Helpers that create IFactory instances; each refuses a non-interface target type.
    /// </summary>
    public static class Factory
    {
        /// <summary>
        /// A factory built from a lambda, which is simply a function.
        /// </summary>
        /// <typeparam name="TConcreteType">The concrete type that will really be returned</typeparam>
        /// <typeparam name="TInterface">The interface type that the factory promises to build</typeparam>
        /// <param name="builder">a function that returns a TConcreteType instance</param>
        /// <returns>a <see cref="FromLambdaFactory{TConcreteType,TInterface}"/> which implements IFactory{TInterface}</returns>
        public static IFactory<TInterface>
            FromLambda<TConcreteType, TInterface>(Func<TConcreteType> builder)
            where TConcreteType : TInterface
        {
            // Same interface-only rule as Factories, checked at creation rather than at
            // registration.
            if (!typeof(TInterface).IsInterface)
            {
                throw new ArgumentException("The type " + typeof(TInterface).GetFriendlyTypeFullName() + " must be an interface.");
            }

            return new FromLambdaFactory<TConcreteType, TInterface>(builder);
        }

        /// <summary>
        /// A factory around a single instance.  Build() will always return the same instance.
        /// </summary>
        /// <typeparam name="TInterface">Interface type</typeparam>
        /// <param name="x">The single instance.  This instance will <i>not</i> be disposed of by the factory</param>
        /// <returns>a factory around a single instance</returns>
        public static IFactory<TInterface>
            FromInstance<TInterface>(TInterface x)
        {
            // The instance is not checked for null here.
            if (!typeof(TInterface).IsInterface)
            {
                throw new ArgumentException("The type " + typeof(TInterface).GetFriendlyTypeFullName() + " must be an interface.");
            }

            return new SingleInstanceFactory<TInterface>(x);
        }

        /// <summary>
        /// A factory for a concrete type created with the default constructor
        /// </summary>
        /// <typeparam name="TConcreteType">Concrete type</typeparam>
        /// <typeparam name="TInterface">Interface supported</typeparam>
        /// <returns>A factory object</returns>
        /// <example>
        /// Factory.New{Clock2,IClock}() will return a factory that builds IClocks using
        /// the standard C# call <code>IClock clock = new Clock2()</code>;
        /// </example>
        public static IFactory<TInterface>
            New<TConcreteType, TInterface>()
            where TConcreteType : TInterface, new()
        {
            if (!typeof(TInterface).IsInterface)
            {
                throw new ArgumentException("The type " + typeof(TInterface).GetFriendlyTypeFullName() + " must be an interface.");
            }

            return new NewFactory<TConcreteType, TInterface>();
        }

        class FromLambdaFactory<TConcreteType, TInterface>
            : IFactory<TInterface>
            where TConcreteType : TInterface
        {
            /// <summary>
            /// The delegate runs on each Build, so whether instances are shared is up to the
            /// caller's lambda.
            /// </summary>
            readonly Func<TConcreteType> m_builder;

            public Type ConcreteType
            {
                get { return typeof(TConcreteType); }
            }

            public FromLambdaFactory(Func<TConcreteType> builder)
            {
                Guard.ArgumentNotNull(builder, "builder");

                this.m_builder = builder;
            }

            public TInterface Build()
            {
                return m_builder();
            }

            public override bool Equals(object obj)
            {
                var other = obj as FromLambdaFactory<TConcreteType, TInterface>;
                // Two lambda factories are equal only when their delegates are equal, so two
                // separately written but identical lambdas may compare unequal.
                return other != null && Equals(m_builder, other.m_builder);
            }

            public override int GetHashCode()
            {
                return m_builder.GetHashCode();
            }
        }

        /// <summary>
        /// a new instance on each build
        /// </summary>
        [DataContract]
        class NewFactory<TConcreteType, TInterface>
            : IFactory<TInterface>
            where TConcreteType : TInterface, new()
        {
            public Type ConcreteType
            {
                get { return typeof(TConcreteType); }
            }

            public TInterface Build()
            {
                // A fresh instance on every Build.
                return new TConcreteType();
            }

            public override bool Equals(object obj)
            {
                // Any two factories of the same generic arguments are equal, since they hold no
                // state.
                return obj is NewFactory<TConcreteType, TInterface>;
            }

            public override int GetHashCode()
            {
                return ConcreteType.GetHashCode();
            }
        }

        /// <summary>
        /// one instance only
        /// </summary>
        [DataContract]
        class SingleInstanceFactory<T>
            : IFactory<T>
        {
            [DataMember]
            readonly T m_x;

            public Type ConcreteType
            {
                get
                {
                    // GetType throws NullReferenceException if the held instance is null, which
                    // also breaks GetHashCode.
                    var x = m_x;
                    return x.GetType();
                }
            }

            public SingleInstanceFactory(T x)
            {
                m_x = x;
            }

            public T Build()
            {
                // Every Build returns the same instance; the factory never disposes it.
                return m_x;
            }

            public override bool Equals(object obj)
            {
                var other = obj as SingleInstanceFactory<T>;
                return other != null && Equals(m_x, other.m_x);
            }

            public override int GetHashCode()
            {
                return ConcreteType.GetHashCode();
            }
        }
    }
}
