// Stand-in for the host platform's object initialiser helper: applies an action to an object and gives the object back.
using System;

namespace Lantedor.AccessControl.BusinessObjects
{
    public static class ObjectExtensions
    {
        public static T Set<T>(this T value, Action<T> set)
        {
            set(value);
            return value;
        }
    }
}
