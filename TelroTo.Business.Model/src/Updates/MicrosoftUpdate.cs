/*
 * Update subtype with no members. Only its type distinguishes it from other updates.
 */
namespace TelroTo.Business.Model.Updates
{
    public class MicrosoftUpdate : Update
    {
    }
}
