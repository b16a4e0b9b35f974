/*
 * Object mapping: typed, into an existing destination, or with types given at run time as Type
 * values.
 */
using System;
using AutoMapper;

namespace TelroTo.Common.Helpers
{
    public interface IMappingHelper
    {
        TDest Map<TSrc, TDest>(TSrc source);

        TDest Map<TSrc, TDest>(TSrc source, TDest existing);

        TDest Map<TDest>(object source, Type sourceType) where TDest : class;

        object Map(object source, Type sourceType, Type destinationType);
    }
}
