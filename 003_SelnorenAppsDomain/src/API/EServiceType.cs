/*
 * Enumerates service types; LocationConnectorsRequest sends the member name, so renaming a member
 * changes the JSON it writes, and an unset value means TIME.
 */
namespace Selnoren.Apps.Domain.API
{
    public enum EServiceType
    {
        TIME,
        ELECTRICITY,
        WATER,
        WASHING_MACHINE,
        DRYER,
        TOILET,
        WASTE_WATER,
        TRANSIT,
        RENTAL,
        Null,
        OTHER,
        AllNoDistinction,
        DayRental,
        Lockers,
        Parking,
        ParkingZone,
        PhoneCharging,
        SmartAccess,
        WashCenter
    }
}
