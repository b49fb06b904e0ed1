/*
 * Declares an empty internal class with no members.
 */
namespace Lorrivan.Core.AsposeExtensions.Excel
{
    internal class StyleExtensions
    {
    }
}
