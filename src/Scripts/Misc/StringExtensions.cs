using System;

public static class StringExtensions {

	// Escapes a string for a URL's query (spaces as %20, which mail links read as spaces).
	public static string EscapeURL(this string text) {
		return Uri.EscapeDataString(text);
	}
}
