/*
 * Enumerates sublabels; account and SMS requests send the member name as their sublabel field.
 */
namespace Selnoren.Apps.Domain.API
{
    public enum ESublabelConstants
    {
        AANUITNET,
        YOREON,
        EASYPOWERSUPPLY,
        MARKTSTROOM,
        NOMADPOWER,
        PARKANDPOWER,
        WALSTROOM,
        NONE,
        UNDEFINED,
        Both,
        ShowCategory
    }
}
