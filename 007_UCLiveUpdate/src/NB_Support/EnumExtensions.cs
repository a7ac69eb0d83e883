/*
 * Turns enum values into display text by reading the DescriptionAttribute on the matching field
 * through reflection, and turns description text back into a value. The extension method falls
 * back to the value's name with underscores changed to spaces, EnumUtils falls back to a default
 * the caller passes in, and Enum<T>.Count counts the declared names.
 */
using System;
using System.Reflection;
using System.ComponentModel;

namespace NB_Support
{
    public static class EnumExtensions
    {
        /// <summary>
        /// 取得列舉值的 Description Attribute，如果沒有設定 Description 則取列舉值的字串
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string GetDescription(this Enum value)
        {
            // 反射取得型態下指定的欄位值
            var fieldValue = value.GetType().GetField(value.ToString());
            // 取得欄位上的 DescriptionAttribute 屬性
            var attributes = fieldValue == null ? null : (DescriptionAttribute[])fieldValue.GetCustomAttributes(typeof(DescriptionAttribute), false);

            // 如果有設定 Attribute，則返回第一組 Description.
            if (attributes != null && attributes.Length > 0)
            {
                // When several DescriptionAttribute instances are returned, only the first one is
                // used.
                return attributes[0].Description;
            }
            // 否則回傳列舉值的字串，並將 '_' 置換成空白
            else
            {
                // A flags combination such as "A, B" or an undefined number such as "5" matches no
                // field, so GetField returns null and this branch runs. For example, Big_Box gives
                // "Big Box".
                return value.ToString().Replace("_", " ");
            }
        }
    }

    public class Enum<T> where T : struct, IConvertible
    {
        public static int Count
        {
            get
            {
                // The struct, IConvertible constraint still admits types such as int, so the enum
                // check has to happen at run time.
                if (!typeof(T).IsEnum)
                {
                    throw new ArgumentException("T must be an enumerated type");
                }

                // Names are counted, not distinct values, so two names that share one value count
                // twice.
                return Enum.GetNames(typeof(T)).Length;
            }
        }
    }

    public static class EnumUtils<T>
    {
        public static string GetDescription(T enumValue, string defDesc)
        {
            // The field is found by the value's name, so combined or undefined values find no
            // field and return defDesc.
            FieldInfo field = enumValue.GetType().GetField(enumValue.ToString());
            if (null != field)
            {
                object[] objs = field.GetCustomAttributes(typeof(DescriptionAttribute), true);
                if (objs != null && objs.Length != 0)
                    return ((DescriptionAttribute)objs[0]).Description;
            }
            return defDesc;
        }

        public static string GetDescription(T enumValue)
        {
            return GetDescription(enumValue, string.Empty);
        }

        public static T FromDescription(string description)
        {
            var fields = typeof(T).GetFields();
            foreach (var field in fields)
            {
                // Description matching is exact and case-sensitive, and the first field in
                // declaration order whose description matches wins.
                object[] objs = field.GetCustomAttributes(typeof(DescriptionAttribute), true);
                if (objs != null && objs.Length != 0)
                {
                    foreach (object obj in objs)
                    {
                        if (((DescriptionAttribute)obj).Description.Equals(description))
                        {
                            // Enum members are static fields, so GetValue needs no instance.
                            return (T)field.GetValue(null);
                        }
                    }
                }
            }
            // When nothing matches, the result is default(T), which for an enum is the zero value.
            // A miss therefore cannot be told apart from a member whose value is zero.
            return default(T);
        }
    }

}
