using UnityEngine;

/// <summary>
/// Plain stand-in of the analytics service: it only logs the events it is asked to send.
/// </summary>
public class GAManager : SingeltonBase<GAManager>
{
	public void LogDesignEvent(string eventName)
	{
		Debug.Log("Analytics design event: " + eventName);
	}
}
