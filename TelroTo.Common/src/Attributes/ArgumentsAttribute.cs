/*
 * Marks a property as an argument, at most once per property and not inherited, with its names and
 * two flags.
 */
using System;

namespace TelroTo.Common.Attributes
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = false)]  
    public class ArgumentsAttribute : Attribute 
    {
        public bool IsDefault { get; set; }
        
        public string[] Names { get; set; }
        
        public bool RequiredValue { get; set; }
    }
}
