/*
 * Two message box kinds with implicit values: YesOrNO is 0, OK is 1.
 */
namespace AlromexKiosk_Manager_Common.CommonType;

public enum MessageBoxType
{
    YesOrNO,
    OK
}
