/*
 * Builds the chapter list. Awake fills a static sprite dictionary, keyed by sprite name plus
 * "thumbFree" and "thumbLock", which chapter items read. OpenScroll("Chapter") hands every chapter
 * to Scroll.AddList and resets the scrollbar. One frame later NativeManager adds to the list, and
 * the view is scrolled to the latest reachable chapter both before and after that addition.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;


public class ScrollManager : MonoBehaviour
{
	public Sprite spriteChapterThumbFree;
	public Sprite spriteChapterThumbLock;

	public Sprite[] spriteChapterThumb;

	public static Dictionary<string, Sprite> dicSpriteChapterThumb;

	Scroll scroll;

    public void Awake() {
        scroll = this.GetComponent<Scroll>();

		// Rebuilt on each Awake; a duplicate sprite name, or a sprite named thumbFree or
		// thumbLock, makes Add throw.
		dicSpriteChapterThumb = new Dictionary<string, Sprite>();
		foreach (var spr in spriteChapterThumb) {
			dicSpriteChapterThumb.Add (spr.name, spr);
		}
		dicSpriteChapterThumb.Add ("thumbFree", spriteChapterThumbFree);
		dicSpriteChapterThumb.Add ("thumbLock", spriteChapterThumbLock);
	}

	public void OpenScrollAfter(string name){
		// Restarting the coroutine means repeated calls within timeForScrollRefresh open the
		// scroll only once, after the last call.
		StopCoroutine ("OpenScrollAfterCorutine");
		StartCoroutine ("OpenScrollAfterCorutine", name);
	}

	IEnumerator OpenScrollAfterCorutine(string name){
		yield return new WaitForSeconds (GlobalVariables.timeForScrollRefresh);
		OpenScroll (name);
	}

	public void OpenScroll(string name) {
		bool addedNativeAds = false;

        List<object> listItems = new List<object>(); 
        switch (name) {
		case "Chapter":
                foreach (var story in GlobalVariables.storyBook.listChapter)
                {
                    listItems.Add(story);
                }    
                scroll.AddList("ScrolItemChapter", listItems);
			break;
        default:
            Debug.LogError("Pozvana je kategorija sa razlicitim imenom: - " + name);

			break;
		}
		// A value of 0 puts the horizontal scrollbar at its left end.
		transform.parent.GetComponent<ScrollRect> ().horizontalScrollbar.value = 0.0f;

		if (!addedNativeAds) {
			// The coroutine waits one frame so the items added above exist before NativeManager is
			// given this object and 2.
			StartCoroutine ("AddNativeAds");
		}
		scroll.ScrollToLast ();
	}

	/// <summary>
	/// Creates an empty List of a type known only at run time, e.g. typeof(StoryChapter) gives a
	/// List&lt;StoryChapter&gt; typed as IList.
	/// </summary>
	public System.Collections.IList createList(Type myType) {
		Type genericListType = typeof(List<>).MakeGenericType(myType);
		return (System.Collections.IList) Activator.CreateInstance(genericListType);
	}

	IEnumerator AddNativeAds (){
		yield return null;
		GameObject.Find ("Canvas").GetComponent<NativeManager> ().AddToScrollUI ( this.gameObject, 2);
		scroll.ScrollToLast ();
	}
}
