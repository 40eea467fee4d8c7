/*
 * Logs internal errors through Unity's error log, adding a fixed footer to every message and
 * passing an optional context object on to Debug.LogError.
 */
using UnityEngine;

namespace EnergyBarToolkit
{
	public class MadDebug
	{
		public static void Assert(bool condition, string text)
		{
		}

		public static void Internal(string message)
		{
			Debug.LogError(message + MadDebug.internalPostfix);
		}

		public static void Internal(string message, Object context)
		{
			Debug.LogError(message + MadDebug.internalPostfix, context);
		}

		public static string internalPostfix = "\nThis is an internal error. Please report this to support@toolkit-vendor.example";
	}
}
