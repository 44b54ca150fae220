/*
 * Static debug helpers that forward to UnityEngine.Debug. Every method carries
 * Conditional("TEST"), so calls to them, including the evaluation of their arguments, are dropped
 * from builds where the TEST symbol is not defined.
 */
using UnityEngine;
using System;
using System.Diagnostics;

public class D
{
	[Conditional("TEST")]
	static public void Log(string format, params UnityEngine.Object[] paramList)
	{
		UnityEngine.Debug.Log( string.Format(format, paramList ) );
	}

	[Conditional("TEST")]
	static public void Warning(string format, params UnityEngine.Object[] paramList)
	{
		UnityEngine.Debug.LogWarning( string.Format(format, paramList ) );
	}

	[Conditional("TEST")]
	static public void Error(string format, params UnityEngine.Object[] paramList)
	{
		UnityEngine.Debug.LogError( string.Format(format, paramList ) );
	}

	// Line
	[Conditional("TEST")]
	static public void DrawLine(Vector3 start, Vector3 end, Color color = new Color(), float duration = 0, bool depthTest = true)
	{
		UnityEngine.Debug.DrawLine( start, end, color, duration, depthTest );
	}

	// Ray
	[Conditional("TEST")]
	static public void DrawRay(Vector3 start, Vector3 end, Color color = new Color(), float duration = 0, bool depthTest = true)
	{
		// The second argument goes to Debug.DrawRay as the ray's direction and length, so the
		// drawn line ends at start + end.
		UnityEngine.Debug.DrawRay( start, end, color, duration, depthTest );
	}

	[Conditional("TEST")]
	static public void assert(bool condition, string assertString, bool pauseOnFail)
	{
		// A failed condition logs an error and, if pauseOnFail is set, also pauses the editor
		// through Debug.Break; a true condition does nothing.
		if( condition == false )
		{
			UnityEngine.Debug.LogError("assert Failed! " + assertString );
			if( pauseOnFail == true )
				UnityEngine.Debug.Break();
		}
	}
}
