/*
 * One button in a chapter list, bound to a StoryChapter. SetData fills the thumbnail and label and
 * then calls OnStatusChange, which redraws the overlays for the chapter's state. OnClick also acts
 * by state: an unlocked chapter is opened through the Canvas's ScenaControler, a free-to-unlock
 * chapter requests a reward ad, and a promotion opens its link. While a chapter is FreeToUnlock,
 * SetDurationTime shows the remaining wait from NotificationLogic on a slider and re-checks it
 * through a coroutine chain, unlocking the chapter once the time is up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AI;
using UnityEngine.Events;


public class ScrolItemChapter : ScrollItem<StoryChapter>
{
	/// <summary>
	/// Seconds between countdown refreshes; it drops to 1 once under an hour remains and stays
	/// there for this item.
	/// </summary>
	float refreshrate = 60.0f;

	public void Start(){
		base.Start ();
	}

	override public void OnClick(){
		Debug.Log ("Klikno na ItemChapter " + data.name);

		switch (data.state) {
		case GlobalEnum.ChapterStatus.Unlock:
			
			// data.name holds the chapter number as text, so chapter "3" selects story index 2.
			GlobalVariables.SetChapterStory(int.Parse(data.name) - 1) ;

            GameObject.Find("Canvas").GetComponent<ScenaControler>().GoToNextScene();

			break;
		case GlobalEnum.ChapterStatus.FreeToUnlock:
			// The zero-based chapter index is saved and flushed before the reward ad is requested.
			PlayerPrefs.SetInt("ChapterReward", int.Parse(data.name) - 1);
			PlayerPrefs.Save();
			ZenvirixCMS.Instance.FlurryEvent("GetReward" + data.name);
			ZenvirixCMS.Instance.ShowAd("Reward");

			break;
		case GlobalEnum.ChapterStatus.Lock:
			if (GlobalVariables.strMyName == "TestericLock") {
				GlobalVariables.storyBook.SetChaoterUnlock (data);
				OnStatusChange ();
			}

			break;
		case GlobalEnum.ChapterStatus.End:

            break;
		case GlobalEnum.ChapterStatus.Promotion:
			ZenvirixCMS.Instance.FlurryEvent("Promotion_Teen");
			// Promotion items carry their own link in data.linkgp.
			Application.OpenURL (data.linkgp);
			break;
		default:
			break;
		}
	}

	override public void SetData(object objData){
		data = (StoryChapter)objData;
		// button is assigned in Start; Scroll sends SetData right after adding this component,
		// before Unity calls Start, so Start is run here to have the button ready for the End
		// case.
		if (button == null) {
			Start ();
		}
		// The key, e.g. "chapter_3", must match a sprite name in ScrollManager's dictionary, or
		// the lookup throws.
		transform.FindChild("Chapter_Img").GetComponent<Image>().sprite = ScrollManager.dicSpriteChapterThumb["chapter_" + data.name];
		if (data.state != GlobalEnum.ChapterStatus.Promotion) {
			transform.FindChild ("Chapter/Text").GetComponent<Text> ().text = LanguageManager.chapter + " " + data.name;
		} else {
			transform.FindChild ("Chapter/Text").GetComponent<Text> ().text = LanguageManager.teenStory;
		}
		OnStatusChange ();
	}

	public void OnStatusChange(){
		// Every case sets the thumbnail, lock icon, slider, time text, video button and background
		// tint, so a redraw fully replaces the previous state's look.
		switch (data.state) {
		case GlobalEnum.ChapterStatus.Unlock:
		case GlobalEnum.ChapterStatus.Promotion:
			transform.FindChild ("Image").GetComponent<Image> ().sprite = ScrollManager.dicSpriteChapterThumb ["thumbFree"];
			transform.FindChild ("Image").GetComponent<Image>().color = new Color (1, 1, 1, 1);
			transform.FindChild ("ImgLock").GetComponent<Image>().enabled = false;
			transform.FindChild ("Slider").gameObject.SetActive (false);

			transform.FindChild ("Slider/TextTime").gameObject.SetActive (false);
			transform.FindChild ("ButtonWatchVideo").gameObject.SetActive (false);
			GetComponent<Image> ().color = Color.white;

            // Leaving the countdown state cancels any pending refresh; this works because the
            // coroutine is started by name.
            StopCoroutine("RefreshUnlockTime");
			break;
		case GlobalEnum.ChapterStatus.FreeToUnlock:
			transform.FindChild ("Image").GetComponent<Image>().color = new Color (1, 1, 1, 1);
			transform.FindChild ("Image").GetComponent<Image> ().sprite = ScrollManager.dicSpriteChapterThumb ["thumbFree"];
			transform.FindChild ("ImgLock").GetComponent<Image>().enabled = true;
			transform.FindChild ("Slider").gameObject.SetActive (true);

			transform.FindChild ("Slider/TextTime").gameObject.SetActive (true);
			transform.FindChild ("ButtonWatchVideo").gameObject.SetActive (true);
			GetComponent<Image> ().color = Color.gray;
			// Starts the countdown display and its refresh chain.
			SetDurationTime ();
			break;
		case GlobalEnum.ChapterStatus.Lock:
			transform.FindChild ("Image").GetComponent<Image>().color = new Color (1, 1, 1, 1);

			transform.FindChild ("Image").GetComponent<Image> ().sprite = ScrollManager.dicSpriteChapterThumb ["thumbLock"];
			transform.FindChild ("ImgLock").GetComponent<Image>().enabled = true;
			transform.FindChild ("Slider").gameObject.SetActive (false);

			transform.FindChild ("Slider/TextTime").gameObject.SetActive (false);
			transform.FindChild ("ButtonWatchVideo").gameObject.SetActive (false);
			GetComponent<Image> ().color = Color.gray;
			break;
		case GlobalEnum.ChapterStatus.End:
			// A finished list end cannot be clicked; its label becomes
			// LanguageManager.toBeContinue instead of the chapter number.
			button.interactable = false;
			transform.FindChild ("Image").GetComponent<Image> ().sprite = ScrollManager.dicSpriteChapterThumb ["thumbLock"];
			transform.FindChild ("Image").GetComponent<Image>().color = new Color (1, 1, 1, 0.7f);
			transform.FindChild ("ImgLock").GetComponent<Image>().enabled = false;
			transform.FindChild ("Slider").gameObject.SetActive (false);

			transform.FindChild ("Slider/TextTime").gameObject.SetActive (false);
			transform.FindChild ("ButtonWatchVideo").gameObject.SetActive (false);
			GetComponent<Image> ().color = Color.white;

			transform.FindChild ("Chapter/Text").GetComponent<Text> ().text = LanguageManager.toBeContinue;

			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Scroll sends this message to every item; chapter items have nothing to update here.
	/// </summary>
	public override void OnLanguageChange(){
	}

    public override void RefreshUnlockItemData(){
	}

	/// <summary>
	/// Runs SetDurationTime once after the delay; that call starts a new coroutine while time
	/// remains, so the refreshes chain.
	/// </summary>
	IEnumerator RefreshUnlockTime(){
        yield return new WaitForSeconds(refreshrate);
		SetDurationTime ();
	}

	public void SetDurationTime(){
		NotificationLogic _notificationLogic = ZenvirixCMS.Instance.gameObject.GetComponent<NotificationLogic> ();
		int currentTimeInSec = _notificationLogic.CheckChapterTime (data.name);
		// Zero or negative remaining time unlocks the chapter, and the Unlock redraw stops the
		// refresh chain.
		if (currentTimeInSec <= 0) {
			GlobalVariables.storyBook.SetChaoterUnlock (data);
			OnStatusChange ();
		} else {
			transform.FindChild ("Slider/TextTime").GetComponent<Text> ().text = _notificationLogic.GetFormatedTime (currentTimeInSec);
			// The bar shows the elapsed fraction: with 1800 of 7200 seconds left it is 1 - 0.25 =
			// 0.75; it never goes below 0.05, so it is never shown empty.
			float time = 1.0f - (float)currentTimeInSec / _notificationLogic.GetChapterDurationInSeconds (data.name);
			time = (time < 0.05f) ? 0.05f : time;

			transform.FindChild ("Slider").GetComponent<Slider> ().value = time;

            if (currentTimeInSec < 3600)
            {
                refreshrate = 1.0f;
            }

            StartCoroutine("RefreshUnlockTime");
		}
	}
}
