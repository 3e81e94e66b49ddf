/*
 * Drives scene loading and transitions for the menu, story and end-of-chapter scenes. Awake sends
 * the very first load to MainMenu when the app starts in another scene; otherwise it caches the
 * MenuManager and, outside MainMenu, the transition cover. Start plays the cover's open animation,
 * and on EndMenu_N scenes it marks chapter N free to unlock and binds it to a single chapter
 * button. Leaving a non-menu scene takes two steps: GoToNextScene, GoToHome and GoToEndMenu store
 * the destination in GlobalVariables.isNextScene (1, 0, 2) and play the cover's closing animation,
 * and the matching AfterAnim method does the actual load.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ScenaControler : MonoBehaviour {


	MenuManager _menuManager;
	public Button btnRemoveAds;
	public Button btnRestore;
	GameObject blackCover;

	ScrollManager scrollManager;

    void Awake()
    {
        // Frees assets no longer referenced, so leftovers from the previous scene are released at
        // every scene start.
        Resources.UnloadUnusedAssets();

		bool loadingMainMenu = false;
		// isFirstSceneLoaded is false only until the first Awake here finishes, so launching
		// straight into a story scene bounces to MainMenu exactly once.
		if (!GlobalVariables.isFirstSceneLoaded) {
			if (SceneManager.GetActiveScene().name != "MainMenu") {
				SceneManager.LoadScene("MainMenu");
				loadingMainMenu = true;
				enabled = false;
			}
		}

		// When a redirect is pending this object is about to be unloaded, so no references are
		// looked up, no intro animation is played and Start does not run.
		if (!loadingMainMenu) {
			_menuManager = gameObject.GetComponent<MenuManager>();
			if (SceneManager.GetActiveScene().name != "MainMenu") {
				// The cover exists only in non-menu scenes; Start and every GoTo method use its
				// Animator, so they all rely on this lookup having worked.
				blackCover = transform.FindChild ("Panel/TransitionCover").gameObject;

			} else if(GlobalVariables.ShowStartLanguage() ){
				Debug.Log("Prikazujem startni screen za jezike!!!");
				Animator animIntro = transform.FindChild("StartLanguage").GetComponent <Animator> ();
				gameObject.GetComponent<MenuManager> ().PlayOpenAnimation (animIntro);
			}
		}

		GlobalVariables.isFirstSceneLoaded = true;
		Debug.Log ("Application.loadedLevelName = " + SceneManager.GetActiveScene().name);
	}

	void Start() {
		if (SceneManager.GetActiveScene().name != "MainMenu") {
			_menuManager.PlayOpenSingleAnimaton (blackCover.GetComponent<Animator> ());
			if (SceneManager.GetActiveScene().name == "EndMenu_1") {
				
				// The first chapter's end screen shows one of two endings depending on the branch
				// saved under NextScene_scene_6; branch "7" picks one art set, anything else the other.
				if (PlayerPrefs.HasKey ("NextScene_scene_6")) {
					// The ending image is made fully opaque before its sprite and matching
					// decoration are set.
					Image img = transform.FindChild ("MainMenu/BgIntro/Bg_EndStory").GetComponent<Image>();
					img.color = Color.white;
					string nextScene = PlayerPrefs.GetString ("NextScene_scene_6");
					if (nextScene == "7") {
						img.sprite = GlobalVariables.GetSpriteByName ("end_steven" , "Texture/end_steven");
						img.transform.FindChild ("B2/Lisce").gameObject.SetActive (true);
					} else {
						img.sprite = GlobalVariables.GetSpriteByName ("end_michael" , "Texture/end_michael");
						img.transform.FindChild ("B1/Zvezide_na_nebu").gameObject.SetActive (true);
					}
				}

				Transform itemScroll = transform.FindChild ("MainMenu/ButtonEmpty");
				// EndMenu_1 gets the same chapter handling as the other end menus below, plus the
				// ending art chosen above.
				GlobalVariables.storyBook.SetChapterFreeToUnlock (1);
				itemScroll.GetComponent<ScrolItemChapter>().SetData (GlobalVariables.storyBook.listChapter[1] );
			} else if (SceneManager.GetActiveScene().name.Contains("EndMenu_")) {
				// "EndMenu_" is 8 characters, so Substring(8) on "EndMenu_3" gives 3, used both as
				// the chapter number and as the listChapter index.
				int num = int.Parse(SceneManager.GetActiveScene().name.Substring(8));
				Transform itemScroll = transform.FindChild ("MainMenu/ButtonEmpty");
				GlobalVariables.storyBook.SetChapterFreeToUnlock (num);
				itemScroll.GetComponent<ScrolItemChapter>().SetData (GlobalVariables.storyBook.listChapter[num]);
			}

			// An ad is requested on every non-menu scene except scene_0.
			if (SceneManager.GetActiveScene().name != "scene_0") {
				ZenvirixCMS.Instance.ShowAd ("Click");
			}
		} else {
			SetRemoveAds ();
		}
	}

	public void SetRemoveAds(){
		if (SceneManager.GetActiveScene ().name == "MainMenu") {
			btnRemoveAds.gameObject.SetActive (false);
			btnRestore.gameObject.SetActive (false);
		}
	}

    public void GoToNextScene()
    {
		// In MainMenu there is no cover to animate, so the next scene loads at once.
		if(SceneManager.GetActiveScene().name != "MainMenu") {
			GlobalVariables.isNextScene = 1;
			_menuManager.PlayStopSingleAnimaton (blackCover.GetComponent<Animator> ());
		}else{
			GoToNextSceneAfterAnima ();
		}
    }


	public void GoToNextSceneAfterAnima(){
		int sceneNum = GlobalVariables.storyBook.GetCurrentNumOfScene();
		// The clamped number feeds only the log line; the scene loaded is named by the story
		// book's current scene record.
		if (sceneNum < 0 || sceneNum > 8) {
			sceneNum = 0;
		}
		SceneManager.LoadScene (GlobalVariables.storyBook.GetCurrentScene().nameScene);
		Debug.Log ("Application.LoadLevel - scene_" + sceneNum);
	}

    public void GoToHome()
    {
		GlobalVariables.isNextScene = 0;
        _menuManager.PlayStopSingleAnimaton(blackCover.GetComponent<Animator>());
		// Progress is saved as the fade-out starts, before the home scene is loaded.
		Aplikacija.Instance.SaveProgress ();
    }
	public void GoToHomeAfterAnim(){
		SceneManager.LoadScene("MainMenu");
	}

	public void GoToEndMenu(){
		GlobalVariables.isNextScene = 2;
		_menuManager.PlayStopSingleAnimaton (blackCover.GetComponent<Animator> ());
	}

	public void GoToEndMenuAfterAnim(){
		// Loads e.g. "EndMenu_2" for chapter 2, which Start then parses back into the chapter
		// number.
		SceneManager.LoadScene("EndMenu_" + GlobalVariables.storyBook.GetCurrentNumOfChapter ());
	}

	public void ShowInsertName(){
		Debug.Log("Prikazujem screen za ubacivanje!!!");
		Animator animIntro = transform.FindChild("InsertName").GetComponent <Animator> ();
		gameObject.GetComponent<MenuManager> ().PlayOpenAnimation (animIntro);
	}


	public void SetScrollChapters(){
		// The ScrollManager is looked up once and cached; if the found object has none, the error
		// is logged and the next call tries again.
		if (scrollManager == null) {
			scrollManager = transform.FindChild ("Chapters/ChapterScroll/Scroll").GetComponent<ScrollManager> ();
			if (scrollManager == null) {
				Debug.LogError ("Ne mogu da pronadjem objekat Chapters/ChapterScroll/Scroll");
				return;
			}
		}
		scrollManager.OpenScroll ("Chapter");
	}

	public void RefreshChapterInterface(){
		// MainMenu rebuilds the whole chapter list, while an end menu only redraws its single
		// chapter button.
		if (SceneManager.GetActiveScene ().name == "MainMenu") {
			SetScrollChapters ();
		} else if (SceneManager.GetActiveScene ().name.Contains("EndMenu_")) {
			Transform itemScroll = transform.FindChild ("MainMenu/ButtonEmpty");
			itemScroll.GetComponent<ScrolItemChapter>().OnStatusChange ();
		}
	}
}
