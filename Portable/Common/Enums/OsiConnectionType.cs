/*
 * Connection kinds, numbered 0 CheckIn to 9 in declared order; none has a Description.
 */
namespace BriroBex.Portable.Common.Enums;

public enum OsiConnectionType
{
    CheckIn,
    CheckInConnection,
    Movements,
    MovementF,
    RecordedMovement,
    BinMovement,
    Transfers,
    NrlTransfer,
    ForgetMeNot,
    BrirobexCustomer
}
