/*
 * Converts dates to and from a fixed 24-hour "yyyy-MM-dd HH:mm:ss" text form.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public static class DateTimeExtension {
		
		public static string FormattedString(this DateTime dateTime) {
			return dateTime.ToString("yyyy-MM-dd HH:mm:ss");
		}
		
		public static DateTime DateFromString(this string dateString) {
			DateTime returnedDate;
			// On a parse failure TryParse leaves DateTime.MinValue, which is returned without any
			// error.
			DateTime.TryParse(dateString, out returnedDate);
			return returnedDate;
		}
}
