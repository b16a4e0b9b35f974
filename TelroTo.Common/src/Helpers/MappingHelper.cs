/*
 * Wraps AutoMapper's static Mapper behind IMappingHelper. Every overload forwards to the one
 * global configuration, so that configuration must be set up before any call.
 */
using AutoMapper;
using System;

namespace TelroTo.Common.Helpers
{
    public class MappingHelper : IMappingHelper
    {
        public TDest Map<TSrc, TDest>(TSrc source)
        {
            return Mapper.Map<TSrc, TDest>(source);
        }

        public TDest Map<TSrc, TDest>(TSrc source, TDest existing)
        {
            return Mapper.Map<TSrc, TDest>(source, existing);
        }

        /// <summary>
        /// Uses as, so a mapped result that isn't a TDest comes back as null instead of throwing.
        /// </summary>
        public TDest Map<TDest>(object source, Type sourceType) where TDest : class
        {
            return Mapper.Map(source, sourceType, typeof(TDest)) as TDest;
        }

        public object Map(object source, Type sourceType, Type destinationType)
        {
            return Mapper.Map(source, sourceType, destinationType);
        }

        /// <summary>
        /// Throws only when both types are enums and the global configuration has no explicit map
        /// between them; any other pair of types passes without a check.
        /// </summary>
        private void EnsureEnumMappingExist<TSrc, TDest>()
        {
            if (typeof(TSrc).IsEnum && typeof(TDest).IsEnum)
            {
                // Fail fast: mapping all Enum by default was causing issues.
                if (Mapper.Configuration.FindTypeMapFor<TSrc, TDest>() == null)
                {
                    throw new Exception($"No type map found." +
                        $"\nEnsure a mapping exist from {typeof(TSrc).FullName} -> {typeof(TDest).FullName}.");
                }
            }
        }
    }
}
