namespace LanmeVia.Helper;

using System;
using System.Linq;

public static class ObjectHelper
{
    /// <summary>
    /// DB 의 시각 컬럼 값(TimeSpan, DateTime, 문자열)을 TimeSpan 으로. 없으면 00:00:00
    /// </summary>
    public static TimeSpan GetTimeSpanFromObj(object value)
    {
        switch (value)
        {
            case TimeSpan timeSpan:
                return timeSpan;
            case DateTime dateTime:
                return dateTime.TimeOfDay;
            case string text when TimeSpan.TryParse(text, out var parsed):
                return parsed;
            default:
                return TimeSpan.Zero;
        }
    }

    /// <summary>
    /// 값이 목록 중 하나인지
    /// </summary>
    public static bool In<T>(this T value, params T[] values)
    {
        return values.Contains(value);
    }
}
