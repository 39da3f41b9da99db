/*
 * Margin restriction choices: None, or the LeftTop restriction.
 */
namespace Common
{
    public enum MarginRestrictionTypes
    {
        None,
        LeftTop
    }
}
