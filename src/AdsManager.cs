using UnityEngine;

/// <summary>
/// Plain stand-in of the ad service: it only logs that an ad was asked for.
/// </summary>
public class AdsManager : MonoBehaviour
{
	public void RequestForAd()
	{
		Debug.Log("Ad requested");
	}
}
