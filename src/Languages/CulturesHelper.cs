/*
 * Declares CulturesHelper in the Languages namespace, with no members.
 */
namespace Norremex.Languages
{
    class CulturesHelper
    {
    }
}
