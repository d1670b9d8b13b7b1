/*
 * Enumerates parameter names; the zero default, and so any unset value, is UNSUPPORTED.
 */
namespace Selnoren.Apps.Domain.API
{
    public enum EParameterName
    {
        UNSUPPORTED,
        OBJECT_LENGTH,
        NR_OF_PERSONS,
        OBJECT_NAME,
        OBJECT_LICENSEPLATE,
        FREEFORM_INT,
        EMAIL,
    }
}
