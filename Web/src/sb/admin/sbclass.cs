/*
 * Declares an empty internal class, sbClass, with no members.
 */
namespace Web.sb.admin
{
    class sbClass
    {
    }
}
