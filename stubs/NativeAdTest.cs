// Stand-in for the ad service's native-ad view: a blank ad that, on Start, marks itself loaded and
// reports to the Canvas's NativeManager, as the ad service's callback would.
using UnityEngine;

public class NativeAdTest : MonoBehaviour
{
	public bool isLoaded;
	public bool isDirty;

	void Start()
	{
		isLoaded = true;
		GameObject.Find("Canvas").GetComponent<NativeManager>().LoadedNative(this);
	}

	public void ParentChange()
	{
	}

	public override string Describe()
	{
		return "native ad" + (isLoaded ? " loaded" : string.Empty);
	}
}
