/*
 * Extension-method forms of GlobalUtil.QuotedString: each overload forwards its arguments
 * unchanged, and a DateTime or DateTime? receiver binds to its own overload rather than the object
 * one.
 */
namespace LanmeVia.Util;

using System;

/// <summary>
/// GlobalUtil.QuotedString 의 확장 메서드 형태 (x.QuotedString())
/// </summary>
public static class QuotedStringExtensions
{
    public static string QuotedString(this object value) => GlobalUtil.QuotedString(value);

    public static string QuotedString(this DateTime datetime, bool isTimeIncluded = false) => GlobalUtil.QuotedString(datetime, isTimeIncluded);

    public static string QuotedString(this DateTime? datetime, bool isTimeIncluded = false) => GlobalUtil.QuotedString(datetime, isTimeIncluded);
}
