namespace LanmeVia.Helper;

using System;
using System.Globalization;
using System.Linq;

public static class StringHelper
{
    /// <summary>
    /// 숫자가 아닌 문자를 지운다.
    /// </summary>
    public static string RemoveNonDigit(string value)
    {
        return new string((value ?? string.Empty).Where(char.IsDigit).ToArray());
    }

    /// <summary>
    /// null 이면 빈 문자열
    /// </summary>
    public static string ToEmptyString(object value)
    {
        return value == null ? string.Empty : Convert.ToString(value);
    }

    /// <summary>
    /// yyyyMMdd (또는 날짜 형식) 문자열을 날짜로. 변환할 수 없으면 기본값(yyyyMMdd)
    /// </summary>
    public static DateTime ToDate(this string value, string defaultValue)
    {
        if (DateTime.TryParseExact(value, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date)
            || DateTime.TryParse(value, out date))
        {
            return date.Date;
        }

        return DateTime.ParseExact(defaultValue, "yyyyMMdd", CultureInfo.InvariantCulture);
    }
}
