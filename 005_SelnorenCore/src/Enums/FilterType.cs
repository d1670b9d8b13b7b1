namespace Selnoren.Core.Enums
{
    /// <summary>
    /// Invoice list filter.
    /// </summary>
    public enum FilterType
    {
        All,
        Paid,
        NotPaid
    }
}
