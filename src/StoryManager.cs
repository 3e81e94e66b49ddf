/*
 * Drives the dialogue of a scene. It pulls lines from GlobalVariables.storyBook, hands each to the
 * TextBox and ActorManager, and runs the line's actions through ActionManager. When a story item
 * runs out of lines, Show either opens one of two answer panels or moves to the next item, falling
 * through EndOfScene, EndOfChapter and EndOfStory as each level runs out. Answer buttons call
 * ChoseAnswer or SelectAnswerHairClothes, which record the choice in storyBook and resume with
 * StartStory. LateUpdate moves the text box into the answer panel, saving its earlier parent in a
 * field that ChoseAnswer reads back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ArabicSupport;

public class StoryManager : MonoBehaviour {

	private MenuManager _menuManager;
	public ActorManager _actorManager;
	public ActionManager _actionManager;

	public TextBox _textBox;

	public GameObject _blackCoverChoiceser;

	public GameObject choiceser; // basic answers
	public GameObject choiceserHairClothes; // hair and clothes answers

	public GameObject choiceserTextHolder;

	public List<GameObject> listBtnAnswers;
	public List<GameObject> listBtnAnswersHairClothes;

	public Sprite[] listAnswerThumbs;

	private Vector3 oldChoiceserTextHolder = Vector3.zero;
	private Transform oldChoiceserParent;
	private bool isSetOldValue = false;

	private int selectedAnswer = -1;

	/// <summary>
	/// Objects named "Canvas", "Aplikacija" and "Talk" must exist in the scene, and choiceser must
	/// be set before Awake runs, or these lookups throw. The OK button of the hair and clothes
	/// panel starts hidden.
	/// </summary>
	void Awake() {
		_menuManager = GameObject.Find("Canvas").GetComponent<MenuManager>();

		_actorManager = GameObject.Find("Aplikacija").GetComponent<ActorManager>();
		_actionManager = GameObject.Find("Aplikacija").GetComponent<ActionManager>();
		_blackCoverChoiceser = GameObject.Find("Talk").transform.FindChild("BlackCoverChoiceser").gameObject;

		choiceserTextHolder = choiceser.transform.FindChild("TextHolder").gameObject;

		choiceserHairClothes.transform.FindChild("OK").gameObject.SetActive(false);
	}

	// Use this for initialization
	void Start () {
        GlobalVariables.storyBook.ReadCurrentScene();
		// The first line is shown 0.2 seconds after Start, not in this frame.
		Invoke("StartStory", 0.2f);
	}

	public void ResetStory() {
		GlobalVariables.ResetStory();
		StartStory();
	}

	public void StartStory() {
		Line nextLine = GlobalVariables.storyBook.GetCurrentLine();
		Show(nextLine);
	}

	/// <summary>
	/// Advances storyBook by one line before showing it, whereas StartStory shows the current line
	/// again.
	/// </summary>
	public void Next() {
		Line nextLine = GlobalVariables.storyBook.GetNextLine();
		Show(nextLine);
	}

	/// <summary>
	/// A null line means the current story item has no more lines. The item's type then decides
	/// whether an answer panel opens or the story moves to the next item.
	/// </summary>
	public void Show(Line _line) {
		if(_line != null) {
			_textBox.ShowLine(_line);
			_actorManager.SetActor(_line);

			foreach(ActionStory ac in _line.actions) {
				_actionManager.DoAction(ac);
			}

			// Only a line whose text is exactly "THE END !!!" hides the Next button, which leaves
			// no way forward from it.
			if(_line.textLine == "THE END !!!")
				_textBox.btnNext.gameObject.SetActive(false);
		}

		else if(GlobalVariables.storyBook.GetCurrentType() == GlobalEnum.StoryItemType.Choices)
			ShowChoiceser();

		else if(GlobalVariables.storyBook.GetCurrentType() == GlobalEnum.StoryItemType.ChoicesHairClothes)
			ShowChoiceserHairClothes();

		else {
			Debug.Log("dosli smo do kraja, treba preci na sledeci StoryItem");

			StoryItem nextStoryItem = GlobalVariables.storyBook.GetNextStoryItem();

			// The new item's current line goes back through Show. This repeats across items until
			// a line, a choice or the end of the scene is reached.
			if(nextStoryItem != null)
				Show(GlobalVariables.storyBook.GetCurrentLine());

			else
				EndOfScene();
		}
	}

	/// <summary>
	/// Every actor is closed before the scene changes. A null next scene falls through to
	/// EndOfChapter.
	/// </summary>
	public void EndOfScene() {
		Debug.Log("dosli smo do kraja, treba preci na sledecu scenu");

		_textBox.btnNext.gameObject.SetActive(false);

		_actorManager.CloseAll();

		StoryScene nextScene = GlobalVariables.storyBook.GetNextScene();
		if(nextScene != null)
			GameObject.Find("Canvas").GetComponent<ScenaControler>().GoToNextScene();
		else
			EndOfChapter();
	}

	public void EndOfChapter() {
		Debug.Log("dosli smo do kraja chaptera, treba preci na sledeci");

		StoryChapter nextChapter = GlobalVariables.storyBook.GetNextChapter();

		// When another chapter exists, the end menu opens. EndOfStory runs only when none remains.
		if(nextChapter != null)
			GameObject.Find("Canvas").GetComponent<ScenaControler>().GoToEndMenu();
		else
			EndOfStory();
	}

	public void EndOfStory() {
		Debug.Log("dosli smo do kraja price, treba preci na sledecu aplikaciju");

		// Outside the scene named "MainMenu", the story ends in the end menu. Inside it, the story
		// is reset and play moves to the next scene.
		if(SceneManager.GetActiveScene().name != "MainMenu") {
			GameObject.Find("Canvas").GetComponent<ScenaControler>().GoToEndMenu();
		}

		else {
			GlobalVariables.ResetStory();
			GameObject.Find("Canvas").GetComponent<ScenaControler>().GoToNextScene();
		}
	}

	/// <summary>
	/// Runs only while GlobalVariables.isChoserAnima is positive, and first saves the text box's
	/// world position and parent once. Value 1 docks the box into choiceserTextHolder once its y
	/// drops to or below the holder's. Any other positive value keeps the holder image on until the
	/// box is back at or below the saved y. It then hides the image and clears the flag, so the
	/// next run saves fresh values.
	/// </summary>
	void LateUpdate() {
		if(GlobalVariables.isChoserAnima > 0) {
			if(!isSetOldValue) {
				oldChoiceserTextHolder = _textBox.transform.position;
				oldChoiceserParent = _textBox.transform.parent;

				isSetOldValue = true;
			}

			if(GlobalVariables.isChoserAnima == 1) {
				if(_textBox.transform.position.y <= choiceserTextHolder.transform.position.y) {
					_textBox.transform.SetParent(choiceserTextHolder.transform);
					_textBox.transform.localPosition = new Vector3(_textBox.transform.localPosition.x, 10, _textBox.transform.localPosition.z);

					choiceserTextHolder.GetComponent<Image>().enabled = true;
				}
			}

			else {
				if(_textBox.transform.position.y > oldChoiceserTextHolder.y)
					choiceserTextHolder.GetComponent<Image>().enabled = true;
				else {
					isSetOldValue = false;

					choiceserTextHolder.GetComponent<Image>().enabled = false;
				}
			}
		}
	}

	/// <summary>
	/// ShowLine(null) clears the stored line, so AnimScaleFinish will not start typing, and SetText
	/// writes the question at once. The black cover is moved to the origin to show it; closing the
	/// panel moves it back to y 3000.
	/// </summary>
	public void ShowChoiceser() {
		_menuManager.PlayOpenSingleAnimaton(choiceser.GetComponent<Animator>());
		_textBox.btnNext.gameObject.SetActive(false);

		_textBox.ShowLine(null);

		_textBox.SetText( GlobalVariables.storyBook.GetCurrentQuestion().textLine );
		_actorManager.SetActor( GlobalVariables.storyBook.GetCurrentQuestion() );
		_actorManager.CurrentActorStopTalk();

		_blackCoverChoiceser.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);

		choiceserTextHolder.GetComponent<Image>().enabled = false;

		List<Answer> listAnswers = GlobalVariables.storyBook.GetListAnswer();
		// Exactly four slots are filled, so listBtnAnswers needs at least four entries. Slots past
		// the answer count are hidden, and their text is reset to "Answer" plus the index.
		for(int i=0; i<4; i++) {
			if(i < listAnswers.Count) {
				listBtnAnswers[i].gameObject.SetActive(true);
				string answerText = listAnswers[i].textAnswer;
				// For "_ar" and "_ir", the text goes through SetTackaForArabian and is then
				// reshaped by ArabicFixer.Fix.
				if(LanguageManager.chosenLanguage == "_ar" || LanguageManager.chosenLanguage == "_ir") {
					GlobalVariables.SetTackaForArabian(ref answerText);
					answerText = ArabicFixer.Fix(answerText, false, false);
				}
				listBtnAnswers[i].transform.FindChild("Text").GetComponent<Text>().text = answerText;

				Color color = Color.white;

				// A texture name such as "Shirt_Color_Red" gives a tint from the part after the
				// last underscore, then drops that suffix. A name that does not match a known
				// colour keeps white.
				if(listAnswers[i].tex.Contains("Color_")) {
					int pos = listAnswers[i].tex.LastIndexOf('_');

					switch(listAnswers[i].tex.Substring(pos +1)) {
						case "Red":
							color = new Color(199.0f/255.0f, 41.0f/255.0f, 41.0f/255.0f);
							break;
						case "Blue":
							color = new Color(56.0f/255.0f, 146.0f/255.0f, 190.0f/255.0f);
							break;
						case "Black":
							color = Color.black;
							break;
						case "Pink":
							color = new Color(233.0f/255.0f, 154.0f/255.0f, 214.0f/255.0f);
							break;
						case "Yellow":
							color = new Color(255.0f/255.0f, 230.0f/255.0f, 34.0f/255.0f);
							break;
						default:
							break;
					}

					// The shortened name is written back into the Answer object and used by the
					// lookup below. For example, "Shirt_Color_Red" becomes "Shirt_Color", so the
					// first lookup is "Thumb_Shirt_Color".
					listAnswers[i].tex = listAnswers[i].tex.Substring(0, pos);
				}

				// The sprite is looked up first as "Thumb_" plus the name, then as the bare name.
				// If neither is found, the thumb is hidden and its sprite cleared.
				Sprite s = GlobalVariables.GetSpriteFromSpriteArray(listAnswerThumbs, "Thumb_" + listAnswers[i].tex);
				if(s == null) // ovo je logo za iPod slike i slicno
					s = GlobalVariables.GetSpriteFromSpriteArray(listAnswerThumbs, listAnswers[i].tex);

				if(s != null) {
					listBtnAnswers[i].transform.FindChild("Thumb").gameObject.SetActive(true);
					listBtnAnswers[i].transform.FindChild("Thumb/Image").GetComponent<Image>().sprite = s;
					listBtnAnswers[i].transform.FindChild("Thumb/Image").GetComponent<Image>().color = color;
				}
				else {
					listBtnAnswers[i].transform.FindChild("Thumb").gameObject.SetActive(false);
					listBtnAnswers[i].transform.FindChild("Thumb/Image").GetComponent<Image>().sprite = null;
				}
			}
			else {
				listBtnAnswers[i].gameObject.SetActive(false);
				listBtnAnswers[i].transform.FindChild("Text").GetComponent<Text>().text = "Answer" + i;
			}
		}
	}

	/// <summary>
	/// Fills the hair and clothes panel like ShowChoiceser. It also clears every highlight, resets
	/// selectedAnswer to -1 and moves "Me" by -100, which ConfirmChoseAnswer undoes. It does not
	/// move the black cover.
	/// </summary>
	public void ShowChoiceserHairClothes() {
		selectedAnswer = -1;

		for(int i=0; i<listBtnAnswersHairClothes.Count; i++) {
			listBtnAnswersHairClothes[i].GetComponent<Image>().enabled = false;
		}

		_menuManager.PlayOpenSingleAnimaton(choiceserHairClothes.GetComponent<Animator>());
		_textBox.btnNext.gameObject.SetActive(false);

		_textBox.ShowLine(null);

		_textBox.SetText( GlobalVariables.storyBook.GetCurrentQuestion().textLine );
		_actorManager.SetActor( GlobalVariables.storyBook.GetCurrentQuestion() );
		_actorManager.MoveActor("Me", -100);
		_actorManager.CurrentActorStopTalk();

		List<Answer> listAnswers = GlobalVariables.storyBook.GetListAnswer();
		for(int i=0; i<4; i++) {
			if(i < listAnswers.Count) {
				listBtnAnswersHairClothes[i].gameObject.SetActive(true);
				string answerText = listAnswers[i].textAnswer;
				if(LanguageManager.chosenLanguage == "_ar" || LanguageManager.chosenLanguage == "_ir") {
					GlobalVariables.SetTackaForArabian(ref answerText);
					answerText = ArabicFixer.Fix(answerText, false, false);
				}
				listBtnAnswersHairClothes[i].transform.FindChild("Image/Text").GetComponent<Text>().text = answerText;

				Sprite s = GlobalVariables.GetSpriteFromSpriteArray(listAnswerThumbs, "Thumb_" + listAnswers[i].tex);
				if(s == null) // ovo je logo za iPod slike i slicno
					s = GlobalVariables.GetSpriteFromSpriteArray(listAnswerThumbs, listAnswers[i].tex);

				if(s != null) {
					listBtnAnswersHairClothes[i].transform.FindChild("Thumb").gameObject.SetActive(true);
					listBtnAnswersHairClothes[i].transform.FindChild("Thumb/Image").GetComponent<Image>().sprite = s;

					// A thumbnail named exactly "Clothes" stays white; every other found thumbnail
					// gets one fixed blue.
					if(listAnswers[i].tex == "Clothes") {
						listBtnAnswersHairClothes[i].transform.FindChild("Thumb/Image").GetComponent<Image>().color = Color.white;
					}
					else {
						listBtnAnswersHairClothes[i].transform.FindChild("Thumb/Image").GetComponent<Image>().color = new Color(31.0f/255.0f, 101.0f/255.0f, 164.0f/255.0f);
					}
				}
				else {
					listBtnAnswersHairClothes[i].transform.FindChild("Thumb").gameObject.SetActive(false);
					listBtnAnswersHairClothes[i].transform.FindChild("Thumb/Image").GetComponent<Image>().sprite = null;
				}
			}
			else {
				listBtnAnswersHairClothes[i].gameObject.SetActive(false);
				listBtnAnswersHairClothes[i].transform.FindChild("Image/Text").GetComponent<Text>().text = "Answer" + i;
			}
		}
	}

	/// <summary>
	/// Waits one frame, then opens each active answer button 0.5 seconds apart. With three active
	/// buttons, they start about 0.5, 1.0 and 1.5 seconds after that frame.
	/// </summary>
	IEnumerator AnswerAnimation() {
		yield return null;

		for(int i=0; i<listBtnAnswers.Count; i++) {
			if(listBtnAnswers[i].gameObject.activeSelf) {
				yield return new WaitForSeconds(0.5f);
				_menuManager.PlayOpenSingleAnimaton(listBtnAnswers[i].GetComponent<Animator>());
			}
		}
	}

	public void AnswerAnimation(int i) {
		if(listBtnAnswers[i].gameObject.activeSelf) {
			_menuManager.PlayOpenSingleAnimaton(listBtnAnswers[i].GetComponent<Animator>());
		}
	}

	/// <summary>
	/// A button not in listBtnAnswers gives index -1, so no answer is recorded, but the panel still
	/// closes and the story resumes. The answer's actions run after StartStory has shown the
	/// current line.
	/// </summary>
	public void ChoseAnswer(GameObject goBtn) {
		List<ActionStory> choiceActions = null;

		int indexAnswer = listBtnAnswers.IndexOf(goBtn);
		if(indexAnswer >= 0) {
			choiceActions = GlobalVariables.storyBook.SetAnswer(indexAnswer);
		}

		_textBox.transform.SetParent(oldChoiceserParent);
		_textBox.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
		_textBox.SetText(string.Empty);

		_blackCoverChoiceser.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 3000);
		_menuManager.PlayStopSingleAnimaton(choiceser.GetComponent<Animator>());
		_textBox.btnNext.gameObject.SetActive(true);

		StartStory();

		if(choiceActions != null) {
			foreach(ActionStory ac in choiceActions) {
				_actionManager.DoAction(ac);
			}
		}
	}

	/// <summary>
	/// Each click records its answer and runs its actions at once, so trying several buttons
	/// applies each one's actions in turn. Only the clicked button keeps its highlight, and the
	/// panel stays open until ConfirmChoseAnswer.
	/// </summary>
	public void SelectAnswerHairClothes(GameObject goBtn) {
		selectedAnswer = listBtnAnswersHairClothes.IndexOf(goBtn);

		for(int i=0; i<listBtnAnswersHairClothes.Count; i++) {
			if(i == selectedAnswer) {
				listBtnAnswersHairClothes[i].GetComponent<Image>().enabled = true;
			} else {
				listBtnAnswersHairClothes[i].GetComponent<Image>().enabled = false;
			}
		}

		List<ActionStory> choiceActions = null;
		if(selectedAnswer >= 0) {
			choiceActions = GlobalVariables.storyBook.SetAnswer(selectedAnswer);
		}

		if(choiceActions != null) {
			foreach(ActionStory ac in choiceActions) {
				_actionManager.DoAction(ac);
			}
		}
	}

	/// <summary>
	/// Closes the panel and resumes the story whatever selectedAnswer holds.
	/// </summary>
	public void ConfirmChoseAnswer() {
		_blackCoverChoiceser.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 3000);
		_menuManager.PlayStopSingleAnimaton(choiceserHairClothes.GetComponent<Animator>());
		_textBox.btnNext.gameObject.SetActive(true);

		StartStory();

		_actorManager.ResetLocalPosition("Me");
	}

	public void BallAnimation(string trigger) {
		Animator an = GameObject.Find("Canvas/Panel/Talk/BasketballMoving/Ball").GetComponent<Animator>();

		// Any trigger other than "Fly" fires "Catch".
		if(trigger == "Fly")
			an.SetTrigger("Fly");
		else
			an.SetTrigger("Catch");
	}

	public void BallSetActive(string active) {
		// BasketballMoving is reached through its parent's transform, which finds it even when it
		// is inactive. Only the exact string "On" turns it on; any other value turns it off.
		GameObject go = GameObject.Find("Canvas/Panel/Talk").transform.FindChild("BasketballMoving").gameObject;

		go.SetActive(active == "On" ? true : false);
	}

	/// <summary>
	/// This and the methods below each switch on one named object under Canvas/Panel/Talk and never
	/// switch it off.
	/// </summary>
	public void PaperAnimation() {
		GameObject go = GameObject.Find("Canvas/Panel/Talk/PaperFlaying");

		go.SetActive(true);
	}

	public void PhotoAnimation() {
		GameObject go = GameObject.Find("Canvas/Panel/Talk/FoundPhoto");

		go.SetActive(true);
	}

	public void FoundItem() {
		GameObject go = GameObject.Find("Canvas/Panel/Talk/FoundItem");

		go.SetActive(true);
	}

	public void UnconsciousAnimation() {
		GameObject go = GameObject.Find("Canvas/Panel/Talk/Unconscious");

		go.SetActive(true);
	}

	public void MomentAnimation() {
		GameObject go = GameObject.Find("Canvas/Panel/Talk/Moment");

		go.SetActive(true);
	}

	public void MomentAnimationShare() {
		GameObject go = GameObject.Find("Canvas/Panel/Talk/MomentShare");

		go.SetActive(true);
	}
}
