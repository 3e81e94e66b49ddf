/*
 * Holds the items inside a horizontal ScrollRect's content. New items are cloned from the hidden
 * ButtonEmpty template child. AddList clears the old items, adds one per data object with a
 * component named by a string, and asks for a language refresh. Requests arrive as flags
 * (refreshLaguage, refreshPrice, scroll events) and are handled once each in LateUpdate, by
 * sending a message to every child except the template. ScrollToLast picks the latest reachable
 * chapter and shifts the content to bring it into view.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Scroll : MonoBehaviour
{
	protected GameObject buttonEmpty;
	public bool refreshLaguage = false;
    public bool refreshPrice = false;
	protected bool onClear = false;
	private bool isCalled = false;
    private bool inScrollFunction = false;
	private string tempNameScrollTo = string.Empty;

    public void Awake()
    {
        this.buttonEmpty = transform.FindChild("ButtonEmpty").gameObject;
        buttonEmpty.SetActive(false);
        // The parent must carry a ScrollRect; each scroll change only sets isCalled, which
        // LateUpdate handles once per frame.
        transform.parent.GetComponent<ScrollRect>().onValueChanged.AddListener(delegate { OnScrolling(); }); // Add Listener
    }

	void LateUpdate(){
		if (refreshLaguage) {
			// Each flag is cleared before its messages go out, so one request means one pass over
			// the items.
			refreshLaguage = false;
			foreach (Transform item in transform) {
				if (item.name != "ButtonEmpty") {
					item.SendMessage ("OnLanguageChange");
				}
			}
		}	
		if(isCalled)
		{
			isCalled = false;
			ScrollingFromUpdate();
		}

        if (refreshPrice)
        {
            refreshPrice = false;
            foreach (Transform item in transform)
            {
				if (item.name != "ButtonEmpty")
				{
					item.SendMessage("RefreshUnlockItemData");
				}
            }
        }
	}

	public void ClearScroll(){
        for (int i = 0; inScrollFunction && i < 1000; i++)
        {
            // ceka
        }

        // The Canvas's NativeManager is told to clear its list entries before the item objects are
        // destroyed.
        GameObject.Find("Canvas").GetComponent<NativeManager>().ScrollClearItem();

		foreach (Transform item in transform) {
			if (item.name != "ButtonEmpty")
			{
				Debug.Log ("DestroyItem");
				// Destroy takes effect at the end of the frame, so the old items are still
				// children for the rest of this frame.
				Destroy(item.gameObject);
			}
		}
	}

	void ClearFlag(){
		Debug.Log ("ClearFlag");
		onClear = false;
		OnScrolling ();
	}

	public GameObject AddButton(){
		// The clone starts at the template's pose; its local scale is copied after reparenting so
		// it matches the template.
		GameObject newbutton = Instantiate (buttonEmpty, buttonEmpty.transform.position, buttonEmpty.transform.rotation) as GameObject;
		newbutton.SetActive (true);
		newbutton.transform.SetParent (transform);
		newbutton.transform.localScale = buttonEmpty.transform.localScale;
		return newbutton;
	}

	public void AddButton(string componentName, object data){
		GameObject newbutton = AddButton();

		// The name must resolve through Type.GetType, as a type without namespace like
		// "ScrolItemChapter" does; SendMessage then calls its SetData with the item.
		newbutton.AddComponent(System.Type.GetType(componentName));
		newbutton.GetComponent(System.Type.GetType(componentName)).SendMessage("SetData", data);
	}

	public void Test(int num){
		ClearScroll ();
		for (int i = 0; i < num; i++) {
			AddButton ();
		}
	}

	public void AddList(string name, List<object> listItems){
		// onClear makes ScrollingFromUpdate return early until ClearFlag runs, 2 seconds after the
		// list is rebuilt.
		onClear = true;
		ClearScroll ();

		foreach (object item in listItems) {
			AddButton (name, item);
		}
		Invoke ("ClearFlag", 2.0f);
		refreshLaguage = true;
	}

	public void OnScrolling(){
		isCalled = true;
	}

	void ScrollingFromUpdate(){
		if (onClear) {
			return;
		}
	}

	public void ScrollToLast(){
		tempNameScrollTo = string.Empty;
		// Chapters are walked in order: stop before the first End or Lock, remember each one
		// passed, and stop after the first FreeToUnlock. States Unlock, Unlock, FreeToUnlock, Lock
		// on chapters "1" to "4" give "3"; a first chapter that is Lock or End gives an empty
		// target.
		foreach (StoryChapter  story in GlobalVariables.storyBook.listChapter) {
			if (story.state == GlobalEnum.ChapterStatus.End || story.state == GlobalEnum.ChapterStatus.Lock) {
				break;
			}
			tempNameScrollTo = story.name;
			if (story.state ==  GlobalEnum.ChapterStatus.FreeToUnlock) {
				break;
			}
		}
		ScrollToPosition();
	}

	public void ScrollToPosition(){
		int scrollToIndex = -1;
		// An empty or non-numeric target keeps the index at -1, so nothing is scrolled.
		if (!int.TryParse (tempNameScrollTo, out scrollToIndex)) scrollToIndex = -1;
		if (scrollToIndex > -1) {
			float spacing = GetComponent<HorizontalLayoutGroup> ().spacing;
			float sumX = GetComponent<HorizontalLayoutGroup> ().padding.left;
			// Starting from the left padding, each child before the target subtracts its width
			// plus spacing; children that are not chapters count only when wider than zero. With
			// padding 10, spacing 20 and two 300-wide items first, sumX is 10 - 640 = -630 and the
			// final x is -630 + 40 = -590.
			foreach (Transform item in  transform) {
				ScrolItemChapter itemScroll = item.GetComponent<ScrolItemChapter> ();
				if (itemScroll != null) {
					if (itemScroll.data.name != tempNameScrollTo) {
						float width = item.GetComponent<RectTransform> ().rect.width;
						sumX += -(width + spacing);
					} else {
						break;
					}
				} else {
					if (item.name != "ButtonEmpty") {
						float widthItem = item.GetComponent<RectTransform> ().rect.width;
						if (widthItem > 0) {
							sumX += -(widthItem + spacing);
						}
					}
				}
			}

			// Only the x position changes; y is kept.
			transform.GetComponent<RectTransform> ().anchoredPosition = 
			new Vector2 (sumX + spacing * 2, transform.GetComponent<RectTransform> ().anchoredPosition.y);
		}
	}
}
