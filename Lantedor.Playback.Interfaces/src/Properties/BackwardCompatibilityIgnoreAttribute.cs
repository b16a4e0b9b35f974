/*
 * Declares an internal marker attribute with no members or usage limits.
 */
using System;

namespace Lantedor.Playback.Interfaces.Properties
{
    class BackwardCompatibilityIgnoreAttribute : Attribute { }
}
