/*
 * Gives text for any value, with null and DBNull both becoming empty.
 */
using System;

namespace MqUtilsNET
{
	public static class DataConversion
	{
		public static string IfNull(object value)
		{
			if (value == null || value is DBNull)
			{
				return "";
			}
			return value.ToString();
		}
	}
}
