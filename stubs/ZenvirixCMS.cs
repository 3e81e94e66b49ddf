// Stand-in for the ZenvirixCMS ads, billing and analytics service. It prints each call; no ad is
// shown, no reward is given, and Remove ads and Restore stay unpaid.
using UnityEngine;

public class ZenvirixCMS : MonoBehaviour
{
	static ZenvirixCMS instance;

	public static ZenvirixCMS Instance
	{
		get
		{
			if (instance == null)
				instance = FindObjectOfType(typeof(ZenvirixCMS)) as ZenvirixCMS;
			return instance;
		}
	}

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
		if (FindObjectsOfType(GetType()).Length > 1)
		{
			DestroyImmediate(gameObject);
		}
	}

	public void FlurryEvent(string logEvent)
	{
		Debug.Log("CMS FlurryEvent: " + logEvent);
	}

	public void ShowAd(string placement)
	{
		Debug.Log("CMS ShowAd: " + placement + " - no ad available");
	}

	public void StartCMSAction(string action)
	{
		Debug.Log("CMS StartCMSAction: " + action + " - no video available");
	}

	public void BuyRemoveAds()
	{
		Debug.Log("CMS BuyRemoveAds: not paid");
	}

	public void Restore()
	{
		Debug.Log("CMS Restore: nothing to restore");
	}
}
