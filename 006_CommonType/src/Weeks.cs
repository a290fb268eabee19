/*
 * Weekdays start at Monday 0, unlike DayOfWeek, where Sunday is 0.
 */
namespace AlromexKiosk_Manager_Common.CommonType;

public enum Weeks
{
    Monday,
    Tuesday,
    Wednesday,
    Thursday,
    Friday,
    Saturday,
    Sunday
}
