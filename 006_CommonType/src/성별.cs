/*
 * Gives explicit values 0, 1 and 2, fixing each member's stored number.
 */
namespace AlromexKiosk_Manager_Common.CommonType;

public enum 성별
{
    중성 = 0,
    남 = 1,
    여 = 2,
}
