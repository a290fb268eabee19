/*
 * Converts between values of the enum T and their text forms, using DescriptionAttribute where a
 * member has one. GetEnumDescription goes from a value to its description, or to its name when
 * there is none. The GetEnum methods scan T's public fields and match the input against each
 * field's description. Fields without a description are matched by name, and in GetEnum and
 * GetEnumVer2 also by numeric value. Failed lookups throw ArgumentException, and GetNoneOrDefault
 * gives a fallback value.
 */
using System;
using System.Linq;
using static DalviVia.Consts.Messages;

namespace DalviVia.Utils
{
    public static class EnumUtil<T> where T : struct, IConvertible
    {
        public static string GetEnumDescription(Enum enumValue)
        {
            // Only the value's name is used, and the lookup runs against T; a name that T lacks
            // gives an empty string. Combined or undefined values print as text that matches no
            // single name.
            string enumValueAsString = enumValue.ToString();
            Type type = typeof(T);

            // Names are compared case-insensitively under the current culture, and the name then
            // used for GetField keeps its declared casing.
            var descriptionStr = (from name in Enum.GetNames(type)
                                  where name.Equals(enumValueAsString, StringComparison.CurrentCultureIgnoreCase)
                                  select name).Select(s => s).FirstOrDefault();

            if (string.IsNullOrEmpty(descriptionStr))
            {
                return string.Empty;
            }

            var results = type.GetField(descriptionStr).GetCustomAttributes(
                                                           typeof(System.ComponentModel.DescriptionAttribute), false);
            // A member without a description is described by its own name.
            if (results.Length == 0)
            {
                return descriptionStr;
            }
            return ((System.ComponentModel.DescriptionAttribute)results[0]).Description;
        }

        public static T GetEnumFromDescription(string description)
        {
            var type = typeof(T);
            if (!type.IsEnum)
            {
                throw new ArgumentException(DevErrors.MustBeEnumType);
            }
            // GetFields also returns the special value__ field as well as the declared constants,
            // and the numeric comparison in GetEnum skips it via IsSpecialName.
            foreach (var field in type.GetFields())
            {
                var attribute = System.Attribute.GetCustomAttribute(field,
                                                                    typeof(System.ComponentModel.DescriptionAttribute))
                as System.ComponentModel.DescriptionAttribute;

                // A field that has a description matches only by that description and never by its
                // name. Matching is exact and case-sensitive, and the first match in reflection
                // order wins.
                if (attribute != null)
                {
                    if (attribute.Description == description)
                    {
                        return (T)field.GetValue(null);
                    }
                }
                else if (field.Name == description)
                {
                    return (T)field.GetValue(null);
                }
            }
            // The second argument fills ArgumentException's parameter-name slot, so the searched
            // description is reported there.
            throw new ArgumentException("Not found", "Description : " + description);
        }

        public static T GetEnum(string value)
        {
            var type = typeof(T);
            if (!type.IsEnum)
            {
                throw new ArgumentException(DevErrors.MustBeEnumType);
            }
            foreach (var field in type.GetFields())
            {
                var attribute = System.Attribute.GetCustomAttribute(field,
                                                                    typeof(System.ComponentModel.DescriptionAttribute))
                as System.ComponentModel.DescriptionAttribute;

                // A field with a description is still matched only by that description, so its
                // numeric value is never accepted here.
                if (attribute != null)
                {
                    if (attribute.Description == value)
                    {
                        return (T)field.GetValue(null);
                    }
                }
                else
                {
                    if (field.Name == value)
                    {
                        return (T)field.GetValue(null);
                    }
                    else if (!field.IsSpecialName)
                    {
                        // For fields without a description the integer value is compared as text,
                        // so for a member None = 0 the input "0" returns None.
                        if (Convert.ToInt32((T)field.GetValue(null)).ToString() == value)
                        {
                            return (T)field.GetValue(null);
                        }
                    }
                }
            }
            throw new ArgumentException("Not found", "Argument Value : " + value);
        }

        public static T GetEnumVer2(string value)
        {
            var type = typeof(T);
            if (!type.IsEnum)
            {
                throw new ArgumentException(DevErrors.MustBeEnumType);
            }
            foreach (var field in type.GetFields())
            {
                var attribute = System.Attribute.GetCustomAttribute(field,
                                                                    typeof(System.ComponentModel.DescriptionAttribute))
                as System.ComponentModel.DescriptionAttribute;

                if (attribute != null)
                {
                    // This works like GetEnum, but descriptions, names and numeric text are
                    // compared ordinal and case-insensitively, so "none" finds a member named
                    // None.
                    if (string.Equals(attribute.Description, value, StringComparison.OrdinalIgnoreCase))
                    {
                        return (T)field.GetValue(null);
                    }
                }
                else
                {
                    if (string.Equals(field.Name, value, StringComparison.OrdinalIgnoreCase))
                    {
                        return (T)field.GetValue(null);
                    }
                    else if (!field.IsSpecialName)
                    {
                        if (string.Equals(Convert.ToInt32((T)field.GetValue(null)).ToString(), value, StringComparison.OrdinalIgnoreCase))
                        {
                            return (T)field.GetValue(null);
                        }
                    }
                }
            }
            throw new ArgumentException("Not found", "Argument Value : " + value);
        }

        public static T GetNoneOrDefault()
        {
            var t = typeof(T);
            if (!t.IsEnum)
            {
                throw new ArgumentException(DevErrors.MustBeEnumType);
            }
            // Dropping special-name fields leaves only the declared constants, in the order
            // reflection returns them.
            var fixedFields = typeof(T).GetFields().Where(field => !field.IsSpecialName).ToList();
            var noneFields = fixedFields.Where(x => x.Name == "None");
            // The loop returns on its first item, so it simply takes a member named None when one
            // exists.
            foreach (var none in noneFields)
            {
                return (T)none.GetValue(null);
            }
            // Without a None member the first constant is returned; for an enum with no members
            // the list is empty and this indexing throws.
            return (T)fixedFields[0].GetValue(null);
        }
    }
}
