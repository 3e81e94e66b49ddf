/*
 * Shows one story line at a time with a typewriter effect, swapping the Next and end-of-line
 * buttons while it types. StoryManager stores the line with ShowLine, SetPosition attaches the box
 * to an actor, and typing starts in AnimScaleFinish. EndOfLine skips to the full text, and Next
 * asks StoryManager for the next line. FormatLine fills in the player's name, wraps words and
 * reshapes Arabic-script text, for both typed and instant text.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using ArabicSupport;

public class TextBox : MonoBehaviour {
	
	private StoryManager _storyManager;
	public ActorManager _actorManager;

	private Text textLine;
	private Button btnEndOfLine;
	public Button btnNext;
	private bool isShowTextProgress = false;
	private Line _line;

	private MenuManager _menuManager;

	void Awake() {
		_menuManager = GameObject.Find("Canvas").GetComponent<MenuManager>();
		
		_storyManager = GameObject.Find("Aplikacija").GetComponent<StoryManager>();
		// StoryManager's _textBox field is filled in here.
		_storyManager._textBox = this;

		_actorManager = GameObject.Find("Aplikacija").GetComponent<ActorManager>();

		textLine = transform.FindChild("Text").GetComponent<Text>();
		btnEndOfLine = transform.parent.FindChild("ButtonEOL").GetComponent<Button>();
		btnNext = transform.parent.FindChild("ButtonNext").GetComponent<Button>();

		if(LanguageManager.chosenLanguage == "_ar" || LanguageManager.chosenLanguage == "_ir")
			textLine.alignment = TextAnchor.UpperRight;
		else
			textLine.alignment = TextAnchor.UpperLeft;
	}

	void Start() {
		btnEndOfLine.gameObject.SetActive(false);
		btnNext.gameObject.SetActive(false);
	}

	IEnumerator ShowText(object lineO) {
		ShowTextStarted();

		string line = (string)lineO;

		textLine.text = string.Empty;

		if(LanguageManager.chosenLanguage == "_ar" || LanguageManager.chosenLanguage == "_ir") {
			// For "_ar" and "_ir", each line is revealed from its last character backwards, so
			// "abc" shows "c", "bc", then "abc". Finished lines are kept in oldStr, each followed
			// by a newline.
			string[] newLines = line.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
			string oldStr = string.Empty;
			foreach(string s in newLines) {
				for(int i=1; i<=s.Length; i++) {
					textLine.text = oldStr + s.Substring(s.Length - i, i);
					yield return new WaitForSeconds(0.03f);
				}

				oldStr = textLine.text;
				oldStr += Environment.NewLine;
				textLine.text = oldStr;
				yield return new WaitForSeconds(0.03f);
			}
		}

		else {
			for(int i=1; i<=line.Length; i++) {
				textLine.text = line.Substring(0, i);
				yield return new WaitForSeconds(0.03f);
			}
		}
		
		ShowTextEnded();
	}

	private void ShowTextStarted() {
		isShowTextProgress = true;

		btnEndOfLine.gameObject.SetActive(true);
		btnNext.gameObject.SetActive(false);
		
		_actorManager.AnimationNaratorSet(true);
	}

	private void ShowTextEnded() {
		btnEndOfLine.gameObject.SetActive(false);
		btnNext.gameObject.SetActive(true);
		
		isShowTextProgress = false;
		
		_actorManager.AnimationNaratorSet(false);

		_actorManager.CurrentActorStopTalk();
	}

	public void SetText(string strText) {
		// Stopping by name works because AnimScaleFinish starts ShowText with the string form of
		// StartCoroutine.
		StopCoroutine("ShowText");

		textLine.text = FormatLine(strText);

		isShowTextProgress = false;
	}

	public void EndOfLine() {
		StopCoroutine("ShowText");

		// Needs _line to be set.
		textLine.text = FormatLine(_line.textLine);

		isShowTextProgress = false;

		btnEndOfLine.gameObject.SetActive(false);
		btnNext.gameObject.SetActive(true);
	}

	public void Next() {
		textLine.text = string.Empty;

		SoundManager.StopAllEffect();

		btnNext.gameObject.SetActive(false);

		_storyManager.Next();
	}

	public void ShowLine(Line tempLine) {
		_line = tempLine;
	}

	public void AnimScaleFinish() {
		if(_line != null) {
			StartCoroutine("ShowText", FormatLine(_line.textLine));
		}

		SetColor();
	}

	public void SetPosition(Transform actor) {
		transform.SetParent(actor.FindChild("HolderTexBox/PositionTexBox"));
		transform.SetAsLastSibling();
		gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);

		// If no open animation plays, typing starts at once; otherwise it waits until
		// AnimScaleFinish is called.
		bool ok = _menuManager.PlayOpenSingleAnimaton(gameObject.GetComponent<Animator>());
		if(!ok)
			AnimScaleFinish();
        else
            SetColor();
    }

	private string FormatLine(string strLine) {
		int lengthLine = 42;
		if(LanguageManager.chosenLanguage == "_ar" || LanguageManager.chosenLanguage == "_ir")
			lengthLine = 45;
		
		string strTemp = string.Empty;

		// Replacement happens before wrapping, so the name counts toward line length.
		strLine = strLine.Replace("****", GlobalVariables.strMyName);

		if(strLine.Length > lengthLine) {
			string[] words = strLine.Split(' ');
			int curLineLength = 0;
			for(int i=0; i<words.Length; i++) {
				string word = words[i];

				// Each word counts one extra for its space. With a count of 38 and limit 42, a
				// 5-letter word gives 43, which is not under 42, so it starts a new line and the
				// count becomes 6.
				if(curLineLength + word.Length < lengthLine) {
					curLineLength += word.Length + 1;
				}
				else {
					strTemp += Environment.NewLine;
					curLineLength = word.Length + 1;
				}

				strTemp += i == words.Length - 1 ? word : word + " ";
			}
		}

		else {
			strTemp = strLine;
		}

		if(LanguageManager.chosenLanguage == "_ar" || LanguageManager.chosenLanguage == "_ir") {
			GlobalVariables.SetTackaForArabian(ref strTemp);
			strTemp = ArabicFixer.Fix(strTemp, false, false);
		}

		return strTemp;
	}

    private void SetColor() {
	}

    public void CheckCloud(string strAnimActor) {
    }
}
