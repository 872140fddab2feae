// Stand-in for the social-network plugin's ResultLogger, which writes a request's result object to
// the log: it prints it through Debug.Log.
using UnityEngine;

public static class ResultLogger
{
	public static void logObject(object result)
	{
		Debug.Log(result);
	}
}
