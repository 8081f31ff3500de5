/*
 * String extension helpers that parse numbers and dates with Global.DefaultCulture and return a
 * nullable result, or a default supplied by the caller, instead of throwing. A join helper is
 * included as well.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace EvidenciaUctov.Utils
{
	public static class StringUtils
	{
		public static bool IsInt(this string value)
		{
			return value.ToInt() != null;
		}
		
		public static int? ToInt(this string value, int? defaultValue = null)
		{
			int result;
			
			// Any text that int.TryParse rejects under this culture, null included, yields
			// defaultValue, which is null unless one is given.
			if(! int.TryParse(value, NumberStyles.Float, Global.DefaultCulture, out result))
			{
				return defaultValue;
			}
			
			return result;
		}
		
		public static double? ToDouble(this string value, double? defaultValue = null)
		{
			double result;
			
			if(double.TryParse(value, NumberStyles.Float, Global.DefaultCulture, out result))
			{
			 return result;
			}

			// A second try replaces dots with the culture's currency decimal separator, so "12.50"
			// parses even when the culture uses a comma. Null or empty input skips the replacement
			// and returns defaultValue.
			if(! string.IsNullOrEmpty(value))
			{
				value = value.Replace(".", Global.DefaultCulture.NumberFormat.CurrencyDecimalSeparator);
			}
			
			if(! double.TryParse(value, NumberStyles.Float, Global.DefaultCulture, out result))
			{
				return defaultValue;
			}
			
			return result;
		}
		
		public static bool IsDateTime(this string value)
		{
			return value.ToDateTime() != null;
		}
		
		public static DateTime? ToDateTime(this string value, DateTime? defaultValue = null)
		{
			DateTime result;
			
			// AdjustToUniversal converts a parsed time that carries an offset to UTC.
			if(! DateTime.TryParse(value, Global.DefaultCulture.DateTimeFormat, DateTimeStyles.AdjustToUniversal, out result))
			{
				return defaultValue;
			}
			
			return result;
		}
		
		public static string ToDelimitedString(this List<string> texts, string delimiter = ", ", bool removeEmpty = true)
		{
			if(removeEmpty)
			{
				// RemoveAll changes the caller's own list, dropping null and empty entries before
				// the join.
				texts.RemoveAll(item => string.IsNullOrEmpty(item));
			}
			
			return string.Join(delimiter, texts.ToArray());
		}
	}
}
