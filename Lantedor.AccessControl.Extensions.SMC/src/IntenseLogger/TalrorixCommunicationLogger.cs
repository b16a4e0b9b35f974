/*
 * Declares an empty class with no members or behaviour.
 */
namespace IntenseLogger
{
    public class TalrorixCommunicationLogger
    {
    }
}
