using System;
using System.ComponentModel;
using System.Resources;
using System.Reflection;

namespace API_Live_Update
{
	public static class EnumExtensions
	{
		/// <summary>  
		/// Returns the value of the DescriptionAttribute if available else a friendly name  
		/// </summary>  
		/// <param name="value"></param>  
		/// <returns></returns>  
		public static string GetDescription(this Enum value)
		{
			// A value with no named field, such as an undefined number or combined flags, makes
			// GetField return null; it falls back to the value string.
			DescriptionAttribute[] attributes = (DescriptionAttribute[])value.GetType().GetField(value.ToString())
			   ?.GetCustomAttributes(typeof(DescriptionAttribute), false);
			if (attributes != null && attributes.Length > 0) return attributes[0].Description;
			else return value.ToString().Replace("_", " ");
		}
	}

	public static class EnumUtils<T>
	{
		public static string GetDescription(T enumValue, string defDesc)
		{
			FieldInfo fieldInfo = enumValue.GetType().GetField(enumValue.ToString());
			// An undefined value falls back to defDesc instead of throwing.
			if (null != fieldInfo)
			{
				object[] attrs = fieldInfo.GetCustomAttributes(typeof(DescriptionAttribute), true);
				if (attrs != null && attrs.Length > 0)
					return ((DescriptionAttribute)attrs[0]).Description;
			}
			return defDesc;
		}

		public static string GetDescription(T enumValue)
		{
			return GetDescription(enumValue, string.Empty);
		}

		public static T FromDescription(string description)
		{
			// Matching is exact and case-sensitive. With no match the result is default(T), the
			// zero value, whether or not it is named.
			foreach (FieldInfo item in typeof(T).GetFields())
			{
				object[] attrs = item.GetCustomAttributes(typeof(DescriptionAttribute), true);
				if (attrs != null && attrs.Length > 0)
				{
					foreach (object attr in attrs)
					{
						if (((DescriptionAttribute)attr).Description.Equals(description))
							return (T)item.GetValue(null);
					}
				}
			}

			return default(T);
		}
	}
}
