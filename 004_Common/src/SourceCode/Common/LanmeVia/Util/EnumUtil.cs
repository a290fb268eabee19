/*
 * Converts between values of an enum type T and text, where the text is a member's
 * DescriptionAttribute when it has one, and otherwise its name or, for the GetEnum variants, its
 * numeric value. Every lookup reflects over T's public fields at call time with no caching, so
 * each call walks the field list again. GetEnumDescription maps a value to text.
 * GetEnumFromDescription, GetEnum and GetEnumVer2 map text back and throw ArgumentException when
 * nothing matches. GetNoneOrDefault picks a fallback member.
 */
namespace LanmeVia.Util;

using System.ComponentModel;
using System.Linq;

using LanmeVia.Constant;

/// <summary>
/// Enum 설명 속성을 이용한 Enum 변환
/// </summary>
public static class EnumUtil<T>
    where T : struct, System.IConvertible
{
    /// <summary>
    /// 자신 자리에 해당하는 Enum의 설명
    /// </summary>
    /// <param name="enumValue">Enum 값</param>
    /// <returns>해당하는 Enum의 설명</returns>
    public static string GetEnumDescription(System.Enum enumValue)
    {
        // ToString gives the member name for a defined value, but a number or a comma-separated
        // list for undefined or combined flag values; those match no single name below and lead to
        // the empty result.
        var enumValueAsString = enumValue.ToString();

        var type = typeof(T);

        // The name is matched against T's names ignoring case under the current culture, so the
        // argument may belong to another enum type as long as a member name lines up; the casing
        // carried forward is T's own.
        var info = System.Enum.GetNames(type)
                             .Where(
                                 d => d.Equals(
                                     enumValueAsString, System.StringComparison.CurrentCultureIgnoreCase))
                             .Select(s => s);
        var enumName = info.FirstOrDefault();

        // A value whose text matches no name in T gives an empty string rather than an exception.
        if (string.IsNullOrEmpty(enumName))
        {
            return string.Empty;
        }

        // Only the first DescriptionAttribute counts; a member without one falls back to its plain
        // name.
        var attributes =
            type.GetField(enumName).GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false);

        if (attributes.Length == 0)
        {
            return enumName;
        }

        return ((System.ComponentModel.DescriptionAttribute)attributes[0]).Description;
    }

    /// <summary>
    /// Enum Description에 해당하는 Enum을 반환
    /// </summary>
    /// <param name="description">해당하는 Enum의 설명</param>
    /// <returns></returns>
    public static T GetEnumFromDescription(string description)
    {
        var type = typeof(T);

        // T's constraints also admit non-enum structs such as int, so the enum check has to happen
        // at run time.
        if (!type.IsEnum)
        {
            throw new System.ArgumentException(Constants.Messages.DevErrors.MustBeEnumType);
        }

        // Matching is exact and case-sensitive, and a member that carries a Description is matched
        // only by that text, never by its name; the first matching field reached is returned.
        foreach (var field in type.GetFields())
        {
            // Description을 기준으로 검색한다.
            if (System.Attribute.GetCustomAttribute(field, typeof(System.ComponentModel.DescriptionAttribute)) is DescriptionAttribute attribute)
            {
                if (attribute.Description == description)
                {
                    return (T)field.GetValue(null);
                }
            }
            else
            {
                // Description 셋팅이 안되어 있는경우는 Enum.Name과 비교
                if (field.Name == description)
                {
                    return (T)field.GetValue(null);
                }
            }
        }

        throw new System.ArgumentException("Not found", "Description : " + description);
    }
    
    /// <summary>
    /// Description 속성과 enum 타입 명과 숫자값(string 형식)을 이용해서 Get
    /// </summary>
    /// <param name="value"> Enum ToString한 값</param>
    /// <returns></returns>
    public static T GetEnum(string value)
    {
        var type = typeof(T);

        if (!type.IsEnum)
        {
            throw new System.ArgumentException(Constants.Messages.DevErrors.MustBeEnumType);
        }

        // A described member matches only by its description; an undescribed member matches by
        // name or by its value as a decimal string, so "2" finds an undescribed member whose value
        // is 2.
        foreach (var field in type.GetFields())
        {
            // Description을 기준으로 검색한다.
            if (System.Attribute.GetCustomAttribute(field, typeof(System.ComponentModel.DescriptionAttribute)) is DescriptionAttribute attribute)
            {
                if (attribute.Description == value)
                {
                    return (T)field.GetValue(null);
                }
            }
            else
            {
                // Description 셋팅이 안되어 있는경우 Type 이름이나 숫자로 비교한다.
                if (field.Name == value)
                {
                    return (T)field.GetValue(null);
                }

                // IsSpecialName excludes the enum's instance value field, which is not a member
                // and cannot be read with a null target.
                if (!field.IsSpecialName)
                {
                    // Convert.ToInt32 throws OverflowException when an underlying value lies
                    // outside int range.
                    if (System.Convert.ToInt32((T)field.GetValue(null)).ToString() == value)
                    {
                        return (T)field.GetValue(null);
                    }
                }
            }
        }

        throw new System.ArgumentException("Not found", "Argument Value : " + value);
    }
    
    /// <summary>
    /// Description 속성과 enum 타입 명과 숫자값(string 형식)을 이용해서 Get (대소문자 구분X)
    /// </summary>
    /// <param name="value"> Enum ToString한 값</param>
    /// <returns></returns>
    public static T GetEnumVer2(string value)
    {
        var type = typeof(T);

        if (!type.IsEnum)
        {
            throw new System.ArgumentException(Constants.Messages.DevErrors.MustBeEnumType);
        }

        // Same search order as GetEnum, but every comparison is ordinal and ignores case, so
        // "none" matches a member named None; case makes no difference to the numeric comparison.
        foreach (var field in type.GetFields())
        {
            // Description을 기준으로 검색한다.
            if (System.Attribute.GetCustomAttribute(field, typeof(System.ComponentModel.DescriptionAttribute)) is DescriptionAttribute attribute)
            {
                if (string.Equals(attribute.Description, value, System.StringComparison.OrdinalIgnoreCase))
                {
                    return (T)field.GetValue(null);
                }
            }
            else
            {
                // Description 셋팅이 안되어 있는경우 Type 이름이나 숫자로 비교한다.
                if (string.Equals(field.Name, value, System.StringComparison.OrdinalIgnoreCase))
                {
                    return (T)field.GetValue(null);
                }

                if (!field.IsSpecialName)
                {
                    if (string.Equals(System.Convert.ToInt32((T)field.GetValue(null)).ToString(), value,
                        System.StringComparison.OrdinalIgnoreCase))
                    {
                        return (T)field.GetValue(null);
                    }
                }
            }
        }

        throw new System.ArgumentException("Not found", "Argument Value : " + value);
    }

    /// <summary>
    /// None Value 또는 첫번째 Value 반환
    /// </summary>
    /// <returns></returns>
    public static T GetNoneOrDefault()
    {
        var type = typeof(T);

        if (!type.IsEnum)
        {
            throw new System.ArgumentException(Constants.Messages.DevErrors.MustBeEnumType);
        }

        // Dropping special-name fields leaves just the declared members.
        var fields = type.GetFields().Where(field => !field.IsSpecialName).ToList();

        // Only a member spelled exactly None qualifies, and the loop returns on its first hit.
        foreach (var field in fields.Where(x => x.Name == "None"))
        {
            return (T)field.GetValue(null);
        }

        // Without a None member, the first remaining field is returned; an enum with no members
        // makes this index throw ArgumentOutOfRangeException.
        return (T)fields[0].GetValue(null);
    }
}
