/*
 * Places native ad objects in the menu UI unless PlayerPrefs holds "RemoveAds". Two cover ads are
 * created off screen under NativeAdsMasterHolder and moved into currentParent or currentParent2
 * once LoadedNative reports them loaded. A pool of up to poolSize icon ads is filled in the
 * background, one every loadTime seconds, and parked under NativeAdsScrollHolder. AddToScrollUI
 * moves parked, loaded ads between scroll items. Removing an ad destroys it after a short delay
 * and refills the pool. Object names carry state between the methods: "NativeAdCover" picks a
 * cover slot, and the number in "NativeAd_N" gives the sibling index of a replacement.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NativeManager : MonoBehaviour {

    /// <summary>
    /// Seconds the pool coroutine waits after creating each icon ad.
    /// </summary>
    public static float loadTime = 15;

    public static float refreshTime = 45;

    Transform outScreenParent;
    public Transform scrollParent;

    public Transform currentParent;
    public Transform currentParent2;
    Transform mainMenuHolder;

    public NativeAdTest nativeCoverScena1;
    public NativeAdTest nativeCoverScena2;
    public NativeAdTest nativeCoverPrefab;
    public NativeAdTest nativeCoverPrefab2;

    public NativeAdTest nativeIconPrefab;

    public List<GameObject> listScrollIems;

    private GameObject itemToDestroy;

    bool isNativeAdLoaded = true;

    /// <summary>
    /// Largest number of icon ads kept in listScrollIems.
    /// </summary>
    private int poolSize = 3;


    void Awake()
    {
        // These paths must exist in the scene, or transform throws a NullReferenceException during
        // Awake.
        outScreenParent = GameObject.Find("Canvas/NativeAdsMasterHolder").transform;
        scrollParent = GameObject.Find("Canvas/NativeAdsMasterHolder/NativeAdsScrollHolder").transform;

        mainMenuHolder = GameObject.Find("Canvas").transform.FindChild("MainMenu").FindChild("NativeAdsHolder");
    }

	// Use this for initialization
	void Start () {
        
        // Loaded cover 1 goes into the main menu holder unless a caller changes currentParent
        // later.
        currentParent = mainMenuHolder;

        if (!PlayerPrefs.HasKey("RemoveAds"))
        {
            LoadCover1();
            // The icon pool starts 0.6 s after the first cover is created.
            Invoke("LoadPool", 0.6f);
        }
	}

    void LoadCover1()
    {
		GameObject tempNativeAd;
        tempNativeAd = Instantiate(nativeCoverPrefab.gameObject,nativeCoverPrefab.transform.position,nativeCoverPrefab.transform.rotation) as GameObject;
        // ClearLoadCover and LoadedNative branch on this exact name.
        tempNativeAd.name = "NativeAdCover";
        nativeCoverScena1 = tempNativeAd.GetComponent<NativeAdTest>();

        LoadCover(nativeCoverScena1,tempNativeAd);
    }

     void LoadCover2()
    {
        GameObject tempNativeAd;
        tempNativeAd = Instantiate(nativeCoverPrefab2.gameObject, nativeCoverPrefab2.transform.position, nativeCoverPrefab2.transform.rotation) as GameObject;
        tempNativeAd.name = "NativeAdCover2";
        nativeCoverScena2 = tempNativeAd.GetComponent<NativeAdTest>();

        LoadCover(nativeCoverScena2,tempNativeAd);
    }

    /// <summary>
    /// Parks a cover off screen at the origin of outScreenParent. Both cover slots take their scale
    /// from the first child of nativeCoverPrefab.
    /// </summary>
    void LoadCover(NativeAdTest nativeCoverScena, GameObject newNative)
    {
        nativeCoverScena.transform.SetParent(outScreenParent);
        nativeCoverScena.transform.localPosition = new Vector3(0, 0, 0);
        nativeCoverScena.transform.localScale = nativeCoverPrefab.transform.GetChild(0).localScale;
        nativeCoverScena.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
    }

    /// <summary>
    /// Schedules a new cover for the same slot 1.1 s later, then destroys this one at once. Any
    /// name other than "NativeAdCover" reloads slot 2.
    /// </summary>
    public void ClearLoadCover(NativeAdTest nativeCoverScena)
    {
        
        if (nativeCoverScena != null)
        {
            if (nativeCoverScena.name == "NativeAdCover")
            {
                Invoke("LoadCover1", 1.1f);
            }
            else
            {
                Invoke("LoadCover2", 1.1f);
            }
            
            nativeCoverScena.transform.parent = null;
            DestroyImmediate(nativeCoverScena.gameObject);
        }
    }

    /// <summary>
    /// Destroys both covers without scheduling replacements.
    /// </summary>
    public void DestroyLoadCover()
    {

        if (nativeCoverScena1 != null)
        {
            nativeCoverScena1.transform.parent = null;
            DestroyImmediate(nativeCoverScena1.gameObject);
        }

        if (nativeCoverScena2 != null)
        {
            nativeCoverScena2.transform.parent = null;
            DestroyImmediate(nativeCoverScena2.gameObject);
        }
    }

    /// <summary>
    /// Inserts a parked ad after every numCount original items, never at the start. Example with
    /// numCount 2 and items A to E: at i=2 spotFilled is 3, so an ad goes to sibling 3; at i=4
    /// spotFilled is 6, so a second ad goes last. The result is A B C ad D E ad. A numCount of 0
    /// throws on the modulo. A slot with no parked, loaded, clean ad is skipped.
    /// </summary>
    public void AddToScrollUI(GameObject scroll, int numCount)
    {

        Debug.Log("AddToScrollUI(GameObject scroll, int numCount)");
        if (PlayerPrefs.HasKey("RemoveAds"))
        {
            return;
        }
        if (scroll != null && scroll.transform.childCount>0 && isNativeAdLoaded)
        {
            int spotFilled = 0;
            // The count is read once, so the ads inserted during the loop do not extend it.
            int childNum = scroll.transform.childCount;
            for (int i = 0; i < childNum; i++)
            {
                spotFilled++;
                if (i % numCount == 0 && i != 0)
                {
                    foreach (GameObject listElement in listScrollIems)
                    {
                        NativeAdTest temp = listElement.GetComponent<NativeAdTest>();
                        if (temp.isLoaded && !temp.isDirty && listElement.transform.parent.name== "NativeAdsScrollHolder")
                        {
                            listElement.transform.SetParent(scroll.transform);
                            listElement.transform.localScale = scroll.transform.GetChild(0).localScale;
                            listElement.name = "NativeAd_" + spotFilled;
                            listElement.transform.SetSiblingIndex(spotFilled);
                            // Counts the inserted ad so later sibling indexes allow for it.
                            spotFilled++;
                            temp.ParentChange();
                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Restarting the coroutine by name keeps only one pool fill running at a time.
    /// </summary>
    public void LoadPool()
    {
        if(listScrollIems == null)
        {
            listScrollIems = new List<GameObject>();
        }
        StopCoroutine("LoadPoolBackground");
        StartCoroutine("LoadPoolBackground");
    }

    /// <summary>
    /// Adds one icon ad per pass until the list holds poolSize items. Count is checked again each
    /// pass because removals during the wait can change the list.
    /// </summary>
    IEnumerator LoadPoolBackground()
    {
        int i = listScrollIems.Count;
        while (i < poolSize)
        {
            if(listScrollIems.Count >= poolSize)
            {
                yield break;
            }

            GameObject tempNativeAd;
            tempNativeAd = Instantiate(nativeIconPrefab.gameObject, nativeCoverPrefab.transform.position, nativeCoverPrefab.transform.rotation) as GameObject;
            tempNativeAd.transform.SetParent(scrollParent);

            tempNativeAd.transform.localScale = scrollParent.localScale;
            tempNativeAd.transform.localPosition = new Vector3(0, 0, 0);

            tempNativeAd.name = "NativeAd";
            listScrollIems.Add(tempNativeAd);
            yield return new WaitForSeconds(loadTime);
            i++;
        }

        yield return null;
    }

    /// <summary>
    /// Returns every pool item to the holder and keeps its z position; the items stay in the list.
    /// </summary>
    public void ScrollClearItem()
    {
        foreach (GameObject go in listScrollIems)
        {
            go.transform.SetParent(scrollParent);
            go.transform.localPosition = new Vector3(0, 0, go.transform.localPosition.z);
        }
    }

    /// <summary>
    /// Drops the ad from the pool, destroys it after 0.1 s and refills the pool after 1.1 s. If the
    /// name has a numeric suffix, such as "NativeAd_3", the first parked, loaded ad takes index 3
    /// in the same parent. A non-numeric suffix makes int.Parse throw.
    /// </summary>
    public void RemoveItemScroll(GameObject nativeItem)
    {

        Debug.Log("RemoveItemScroll");
        if(nativeItem != null)
        {
            string[] tempStr = nativeItem.name.Split('_');

            // The parent is read before the item is detached, because the replacement must go into
            // it.
            Transform nativeParent = nativeItem.transform.parent;

            listScrollIems.Remove(nativeItem);
            nativeItem.transform.SetParent(null);
            nativeItem.transform.localPosition = new Vector3(0, 0, nativeItem.transform.localPosition.z);
            // Only one pending item is kept, so one still pending is destroyed before it is replaced.
            DestroyItemScroll();
            itemToDestroy = nativeItem;
            Invoke("DestroyItemScroll", 0.1f);
            Invoke("LoadPool", 1.1f);

            int tempInt = -1;
            if (tempStr.Length > 1)
            {
                tempInt = int.Parse(tempStr[1]);
            }
            else
            {
                // A plain "NativeAd" name was never placed in a scroll, so there is no slot to
                // refill.
                return;
            }


            foreach (GameObject go in listScrollIems)
            {
                NativeAdTest temp = go.GetComponent<NativeAdTest>();
                if (temp.isLoaded && !temp.isDirty && go.transform.parent.name == "NativeAdsScrollHolder")
                {
                    go.transform.SetParent(nativeParent);
                    go.transform.localScale = nativeParent.GetChild(0).localScale;
                    go.name = "cNativeAd_" + tempInt;
                    go.transform.SetSiblingIndex(tempInt);
                    temp.ParentChange();
                    break;
                }
            }
        }

       
    }

    /// <summary>
    /// Like RemoveItemScroll, but leaves no replacement in the scroll.
    /// </summary>
    public void RemoveItemScrollFromPool(GameObject nativeItem)
    {

        Debug.Log("RemoveItemScroll");
        if (nativeItem != null)
        {
            listScrollIems.Remove(nativeItem);
            nativeItem.transform.SetParent(null);
            nativeItem.transform.localPosition = new Vector3(0, 0, nativeItem.transform.localPosition.z);
            DestroyItemScroll();
            itemToDestroy = nativeItem;
            Invoke("DestroyItemScroll", 0.1f);
            Invoke("LoadPool", 1.1f);
        }
    }

    /// <summary>
    /// Unity's null check becomes true after DestroyImmediate, so a second call does nothing.
    /// </summary>
    void DestroyItemScroll()
    {
        if(itemToDestroy != null)
        {
            DestroyImmediate(itemToDestroy);
        }
    }

    /// <summary>
    /// Callback for a finished ad. A cover moves into its slot's parent with zero position and
    /// rotation and unit scale. An icon ad fills the chapter scroll, every 2 items, only when no
    /// pool item has already left the holder.
    /// </summary>
    public void LoadedNative(NativeAdTest nativeAd)
    {
        if (nativeAd != null && nativeAd.GetComponent<NativeAdTest>().isLoaded)
        {
            if (nativeAd.name == "NativeAdCover" || nativeAd.name == "NativeAdCover2")
            {
                if (nativeAd.name == "NativeAdCover")
                {
                    nativeAd.transform.SetParent(currentParent);
                }
                else
                {
                    nativeAd.transform.SetParent(currentParent2);
                }
                nativeAd.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
                nativeAd.GetComponent<RectTransform>().localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
                nativeAd.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            }
            else
            {
                bool isThereChapterScr = false;
                foreach (GameObject go in listScrollIems)
                {
                    if (go.transform.parent.name != "NativeAdsScrollHolder")
                    {
                        isThereChapterScr = true;
                        break;
                    }
                }
                if (!isThereChapterScr)
                {
                    AddToScrollUI(transform.FindChild("Chapters/ChapterScroll/Scroll").gameObject, 2);
                }
            }
        }
        else
        {
            Debug.Log("Reklama nije ucitana !!!");
        }
    }

    /// <summary>
    /// Moves both covers back off screen; the mode argument is not read.
    /// </summary>
    public void ShowMenu(string mode)
    {
        if (PlayerPrefs.HasKey("RemoveAds"))
        {
            return;
        }
        if (nativeCoverScena1 != null)
        {
            nativeCoverScena1.transform.SetParent(outScreenParent);
            nativeCoverScena1.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,0);
        }

        if (nativeCoverScena2 != null)
        {
            nativeCoverScena2.transform.SetParent(outScreenParent);
            nativeCoverScena2.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        }
    }
}
