/*
 * An empty public class in the VertX.PAP namespace; it declares no members and has no behavior of
 * its own.
 */
namespace VertX.PAP
{
    [System.Reflection.Obfuscation(ApplyToMembers = true, Exclude = true, StripAfterObfuscation = true)]
    public class PostAccessProcessorHook
    {
    }
}
