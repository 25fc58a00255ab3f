/*
 * Wraps strings in Unity rich-text tags for styled log output. Calls nest, so
 * "Hi".Bold().Colored(Colors.red) yields <color=red><b>Hi</b></color>. The string overload inserts
 * colorCode unchecked.
 */
using System;

public static class StringLoggingExtensions {
	public static string Colored(this string message, Colors color) {
		return String.Format("<color={0}>{1}</color>", color.ToString(), message);
	}
	
	public static string Colored(this string message, string colorCode) {
		return String.Format("<color={0}>{1}</color>", colorCode, message);
	}
	
	
	public static string Sized(this string message, int size) {
		return String.Format("<size={0}>{1}</size>", size, message);
	}
		
	public static string Bold(this string message) {
		return String.Format("<b>{0}</b>", message);
	}
	
	public static string Italics(this string message) {
		return String.Format("<i>{0}</i>", message);
	}
}
