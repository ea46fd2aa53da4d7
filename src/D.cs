/*
 * Static logging helpers over UnityEngine.Debug whose calls are compiled out unless a listed
 * symbol is defined: warn is kept under DEBUG_LEVEL_WARN or DEBUG_LEVEL_ERROR, and error only
 * under DEBUG_LEVEL_ERROR. Both treat a string first argument as a string.Format pattern and log
 * any other object as is. The assert overloads all end in the three-argument form, which logs an
 * error on a false condition.
 */
using UnityEngine;
using System.Diagnostics;

public class D 
{
	[Conditional ("DEBUG_LEVEL_LOG")]
	[Conditional ("DEBUG_LEVEL_WARN")]
	[Conditional ("DEBUG_LEVEL_ERROR")]
	public static void log (object format, params object[] paramList)
	{
	}
	
	[Conditional ("DEBUG_LEVEL_WARN")] 
	[Conditional ("DEBUG_LEVEL_ERROR")]
	public static void warn (object format, params object[] paramList)
	{
		if (format is string) {
			UnityEngine.Debug.LogWarning (string.Format (format as string, paramList));
		} else {
			UnityEngine.Debug.LogWarning (format);
		}
	}

	[Conditional("DEBUG_LEVEL_ERROR")]
	public static  void error  ( object format, params object[] paramList )
	{
		if ( format is string )
		{
			UnityEngine.Debug.LogError ( string.Format(format as string, paramList) );
		}
		else
		{
			UnityEngine.Debug.LogError(format);
		}
	}
	
	[Conditional("UNITY_EDITOR")]
	[Conditional("DEBUG_LEVEL_LOG")]
	public static  void assert ( bool condition )
	{
		// The one-argument form pauses the editor on failure; the two-argument form does not.
		assert(condition, string.Empty, true);
	}
	
	[Conditional("UNITY_EDITOR")]
	[Conditional("DEBUG_LEVEL_LOG")]
	public static void assert ( bool condition, string assertString )
	{
		assert(condition, assertString, false);
	}

	[Conditional("UNITY_EDITOR")]
	[Conditional("DEBUG_LEVEL_LOG")]
	public static  void assert ( bool condition, string assertString, bool pauseOnFail )
	{
		if ( false == condition )
		{
			UnityEngine.Debug.LogError("assert failed! " + assertString);
			if (pauseOnFail)
				UnityEngine.Debug.Break();
		}
	}
}
