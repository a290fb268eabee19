/*
 * Numeric answer counts, where each member's value equals its count.
 */
namespace AlromexKiosk_Manager_Common.CommonType;

public enum AnswerCount
{
    One = 1,
    Two = 2
}
