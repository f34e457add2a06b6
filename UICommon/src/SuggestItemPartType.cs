/*
 * Three states a part of a suggested item can have.
 */
namespace UI.Common
{
    public enum SuggestItemPartType
    {
        Valid = 0,
        New = 1,
        Erroneous = 2
    }
}
