/*
 * Exercises the story engine's rules as xUnit facts on the shared World base. The rules covered
 * are countdown formatting, XML scene parsing, the book's cursor over scenes, items and lines,
 * chapter branching from saved choices, chapter lock states, restoring saved progress, language
 * choice, text wrapping, notifications and action-string splitting. Most facts first call Launch
 * or NewPlayer from World, then read GlobalVariables.storyBook and PlayerPrefs, so they rely on
 * that setup running first. Errors the code reports by logging are checked by searching Log() for
 * the exact message, not by catching exceptions.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules that the jobs rest on, related cases grouped.</summary>
public class RulesTests : World
{
	[Fact]
	public void ChapterCountdownIsFormattedInSecondsMinutesOrHours()
	{
		NotificationLogic logic = new GameObject("ZenvirixCMS").AddComponent<NotificationLogic>();
		// Worked numbers: 45 stays in seconds; 125 is 2 minutes 5 seconds with both fields
		// zero-padded; 7260 is 2 hours 1 minute, with the hour unpadded.
		Assert.Equal("45 s", logic.GetFormatedTime(45));
		Assert.Equal("02:05 min", logic.GetFormatedTime(125));
		Assert.Equal("2:01 h", logic.GetFormatedTime(7260));
	}

	[Fact]
	public void ParserSplitsActionsTagsFirstLinesSkipsTheEndAndStopsAtAnUnknownType()
	{
		// A fresh temp folder per run keeps repeated runs from reading each other's files; the
		// Resources/XML/chapter/language layout is built to match the chapter name and
		// strMyLanguage set below.
		string data = Path.Combine(Path.GetTempPath(), "story-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(data, "Resources", "XML", "9", "_usa"));
		// Fixture: a Narator item with two lines; TheEnd; Choices whose second answer names a
		// response index 3 that doesn't exist; Dance, which is not a known type; and a StoryLine
		// after it.
		File.WriteAllText(Path.Combine(data, "Resources", "XML", "9", "_usa", "scene_test.xml"), @"<scene>
			<storyItem type=""Narator""><line actor=""Narator"" emotion=""Joy"" action=""SoundOn_Bell#LightRoom_On#"">A</line><line actor=""Narator"" emotion=""Neutral"">B</line></storyItem>
			<storyItem type=""TheEnd""/>
			<storyItem type=""Choices""><question actor=""Me"" emotion=""Fear"">Q</question>
				<storyItem type=""Response"" index=""0""><line actor=""Me"" emotion=""Joy"">R</line></storyItem>
				<answer tex=""Book"" idResponse=""0"" action=""NextScene_7#"">ok</answer><answer tex=""Book"" idResponse=""3"">bad</answer></storyItem>
			<storyItem type=""Dance""/>
			<storyItem type=""StoryLine""><line actor=""Me"" emotion=""Joy"">never</line></storyItem>
		</scene>");
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", data);
		GlobalVariables.strMyLanguage = "_usa";
		StoryScene scene = new StoryScene { nameChapter = "9", nameScene = "scene_test" };
		// The finally clears GAME_DATA_PATH even if parsing throws, so later facts don't read this
		// folder.
		try { Parser.ReadXMLScene(scene); }
		finally { Environment.SetEnvironmentVariable("GAME_DATA_PATH", null); }

		// Only two items survive: TheEnd is skipped, and parsing stops at Dance, so the trailing
		// StoryLine is never added.
		Assert.Equal(new[] { GlobalEnum.StoryItemType.Narator, GlobalEnum.StoryItemType.Choices }, scene.listStoryItems.Select(i => i.type));
		Line first = ((StoryLine)scene.listStoryItems[0]).listLines[0];
		Assert.Equal(GlobalEnum.ActorEmotion.Joy, first.emotion);
		// The action attribute splits on '#', and the trailing '#' leaves an empty entry whose
		// function is null; an AnalitcStoryItem action is then appended.
		Assert.Equal(new[] { "SoundOn", "LightRoom", null, "AnalitcStoryItem" }, first.actions.Select(a => a.function));
		// Its parameters are "test" from the scene name scene_test and the item's index, so the
		// Choices item at index 1 gets "test","1".
		Assert.Equal(new[] { "test", "0" }, first.actions[3].listParameter);
		// A line with no action attribute gets no actions, so the analytics action appears only on
		// the first line.
		Assert.Empty(((StoryLine)scene.listStoryItems[0]).listLines[1].actions);
		Choices choices = (Choices)scene.listStoryItems[1];
		Assert.Equal(new[] { "test", "1" }, choices.question.actions.Last().listParameter);
		// Both answers are kept even though one names a missing response; that is only logged.
		Assert.Equal(2, choices.listAnswers.Count);
		Assert.Contains("ERROR: Ne postoji responese: 3", Log());
		Assert.Contains("ERROR: Nije ni jedan od tipova: Dance", Log());
	}

	[Fact]
	public void TheCursorGivesQuestionResponseAndEndAndFindsTheNextOrBranchScene()
	{
		Launch();
		StoryBook book = GlobalVariables.storyBook;
		book.ReadCurrentScene();
		book.SetCurrentStoryItem(1);
		// An index past the item's lines gives null rather than throwing.
		book.SetCurrentLine(3);
		Assert.Null(book.GetCurrentLine());
		book.SetCurrentStoryItem(2);
		book.SetCurrentLine(0);
		Assert.Equal("What did you bring to class?", book.GetCurrentLine().textLine);
		// At the end of the question GetNextLine gives null and the cursor stays on the Choices
		// item.
		Assert.Null(book.GetNextLine());
		Assert.Equal(GlobalEnum.StoryItemType.Choices, book.GetCurrentType());
		// SetAnswer(1) moves the cursor into the response of the second answer, changing the
		// current type to Response.
		book.SetAnswer(1);
		Assert.Equal("Pink? Not my colour, but it suits you.", book.GetCurrentLine().textLine);
		Assert.Equal(GlobalEnum.StoryItemType.Response, book.GetCurrentType());
		Assert.Null(book.GetNextLine());

		Assert.Equal(1, GlobalVariables.GetNextScene());
		book.SetCurrentScene(1);
		// SetNextScene takes a name suffix and GetNextScene returns that scene's list index: "8"
		// gives 3 and "9" gives 4, so names and indices differ.
		GlobalVariables.SetNextScene("8");
		Assert.Equal(3, GlobalVariables.GetNextScene());
		GlobalVariables.SetNextScene("9");
		Assert.Equal(4, GlobalVariables.GetNextScene());
		Assert.Null(book.GetNextScene());
	}

	[Fact]
	public void ChapterFourStartsFromChapterThreesChoices()
	{
		Launch();
		// Chapter index 3 picks its start scene from NextScene_scene_<name> keys saved earlier.
		// Traced: 20→21b then 22b→23b starts at scene_23b, index 0; 22b→23c gives index 2; 20→21a
		// then 22a→23a gives 0 again.
		GlobalVariables.storyBook.SetCurrentChapter(3);
		Assert.Equal(0, GlobalVariables.GetStartScene());
		PlayerPrefs.SetString("NextScene_scene_20", "21b");
		PlayerPrefs.SetString("NextScene_scene_22b", "23b");
		Assert.Equal("scene_23b", GlobalVariables.storyBook.GetCurrentScene().nameScene);
		PlayerPrefs.SetString("NextScene_scene_22b", "23c");
		Assert.Equal(2, GlobalVariables.GetStartScene());
		PlayerPrefs.SetString("NextScene_scene_20", "21a");
		PlayerPrefs.SetString("NextScene_scene_22a", "23a");
		Assert.Equal(0, GlobalVariables.GetStartScene());
		// Chapter index 2 ignores those keys and starts at 0.
		GlobalVariables.storyBook.SetCurrentChapter(2);
		Assert.Equal(0, GlobalVariables.GetStartScene());
	}

	[Fact]
	public void ChaptersTurnFreeOnlyFromLockAndTheFirstIsNeverUnlockedByEntry()
	{
		Launch();
		StoryBook book = GlobalVariables.storyBook;
		// Only chapter 1 becomes FreeToUnlock and is saved; chapter 0 stays Unlock, and
		// GetChapterStatus(0) returns -1.
		book.SetChapterFreeToUnlock(0);
		book.SetChapterFreeToUnlock(1);
		Assert.Equal(GlobalEnum.ChapterStatus.Unlock, book.listChapter[0].state);
		Assert.Equal(GlobalEnum.ChapterStatus.FreeToUnlock, book.listChapter[1].state);
		Assert.Equal((int)GlobalEnum.ChapterStatus.FreeToUnlock, GlobalVariables.GetChapterStatus(1));
		Assert.Equal(-1, GlobalVariables.GetChapterStatus(0));
		book.listChapter[0].state = GlobalEnum.ChapterStatus.Lock;
		// Even when forced to Lock, chapter 0 is not unlocked by SetChaoterUnlock, while chapter 2
		// is.
		book.SetChaoterUnlock(book.listChapter[0]);
		book.SetChaoterUnlock(book.listChapter[2]);
		Assert.Equal(GlobalEnum.ChapterStatus.Lock, book.listChapter[0].state);
		Assert.Equal(GlobalEnum.ChapterStatus.Unlock, book.listChapter[2].state);
	}

	[Fact]
	public void TheBookRestoresTheSavedPlaceOrSetsFirstLaunchDefaults()
	{
		Launch();
		// First-launch defaults, with currentAnswer at -1; startPart2 is then written.
		Assert.Equal(new object[] { "Player", "Casual", "Straight", "_usa", -1 },
			new object[] { PlayerPrefs.GetString("myname"), GlobalVariables.strMyChlothes, GlobalVariables.strMyHairstyle, GlobalVariables.strMyLanguage, PlayerPrefs.GetInt("currentAnswer") });
		Assert.True(PlayerPrefs.HasKey("startPart2"));

		// Dropping startPart2 and saving 2 for every position: the chapter comes back as 0, the
		// other positions as 2, chapter 1 is unlocked, and the saved "_hol" becomes "_usa".
		PlayerPrefs.DeleteKey("startPart2");
		PlayerPrefs.SetString("choosenLanguage", "_hol");
		foreach (string key in new[] { "currentChapter", "currentScene", "currentStoryItem", "currentAnswer", "currentLine" }) PlayerPrefs.SetInt(key, 2);
		PlayerPrefs.Save();
		Launch();
		StoryBook book = GlobalVariables.storyBook;
		Assert.Equal(new[] { 0, 2, 2, 2, 2 }, new[] { book.GetCurrentNumOfChapter(), book.GetCurrentNumOfScene(), book.GetCurrentNumOfStoryItem(), book.GetCurrentAnswerIndex(), book.GetCurrentNumOfLine() });
		Assert.Equal(GlobalEnum.ChapterStatus.Unlock, book.listChapter[1].state);
		Assert.Equal("_usa", PlayerPrefs.GetString("choosenLanguage"));

		// A saved chapter of 1 is restored as it is.
		PlayerPrefs.SetInt("currentChapter", 1);
		PlayerPrefs.Save();
		Launch();
		Assert.Equal(1, GlobalVariables.storyBook.GetCurrentNumOfChapter());
	}

	[Fact]
	public void OnlyListedLanguagesAreTaken()
	{
		Launch();
		// "_xx" is not in the language list, so the language stays "_usa" and an error is logged;
		// "_ar" is listed and is saved.
		GlobalVariables.SetMyLanguge("_xx");
		Assert.Contains("ERROR: Jezik --_xx-- ne postoji u listi jezika!!!", Log());
		Assert.Equal("_usa", GlobalVariables.strMyLanguage);
		GlobalVariables.SetMyLanguge("_ar");
		Assert.Equal("_ar", PlayerPrefs.GetString("choosenLanguage"));
	}

	[Fact]
	public void TheTextBoxWrapsAt42Or45ForArabicAndPutsTheNameForStars()
	{
		NewPlayer();
		OpenChapter("1");
		TextBox box = ((TextBox)UnityEngine.Object.FindObjectOfType(typeof(TextBox)));
		// This 44-character line is over the 42 limit, so it breaks before the fourth word,
		// keeping the trailing space. Under "_ar" the limit is 45 and the line is unchanged.
		string line = "aaaaaaaaaa bbbbbbbbbb cccccccccc ddddddddd e";
		box.SetText(line);
		Assert.Equal("aaaaaaaaaa bbbbbbbbbb cccccccccc " + Environment.NewLine + "ddddddddd e", FindTextBox().text);
		// "****" is replaced by the player name that NewPlayer set.
		box.SetText("Hi ****");
		Assert.Equal("Hi Mia", FindTextBox().text);
		LanguageManager.chosenLanguage = "_ar";
		box.SetText(line);
		Assert.Equal(line, FindTextBox().text);
	}

	[Fact]
	public void NotificationsHaveTheirIdsAndTextsAndTheCountdownStartsOnce()
	{
		NotificationLogic logic = new GameObject("ZenvirixCMS").AddComponent<NotificationLogic>();
		// chapter5 and chapter6 map to fixed ids; backGame and chapter9 both send the
		// back-to-story notice, so it is counted twice.
		logic.SendNotification("chapter5", 10);
		logic.SendNotification("chapter6", 10);
		logic.SendNotification("backGame", 10);
		logic.SendNotification("chapter9", 10);
		Assert.Contains("activity: sendNotification(Chapter unlocked., 10, 1112335)", Log());
		Assert.Contains("activity: sendNotification(Chapter unlocked., 10, 1112336)", Log());
		Assert.Equal(2, Log().Split('\n').Count(l => l.StartsWith("activity: sendNotification(Back to story!, 10, 1112334)")));

		// A duration of 1 hour gives 3600 seconds; the countdown notice is sent exactly once, and
		// the already-set message is logged.
		logic.SetChapterDuration("3", 1);
		Assert.Equal(3600, logic.CheckChapterTime("3"));
		logic.SetChapterTime("3");
		Assert.Equal(1, Log().Split('\n').Count(l => l.StartsWith("activity: sendNotification(Chapter unlocked., 3600, 1112333)")));
		Assert.Contains("Vec je podeseno vreme za chapter_3", Log());
		// Backdating the stored start by 30 minutes leaves about 1800 seconds, and the range
		// allows for the clock moving during the test.
		PlayerPrefs.SetString("Notify_Time_Chapter_3", DateTime.Now.AddMinutes(-30).ToString(CultureInfo.InvariantCulture));
		Assert.InRange(logic.CheckChapterTime("3"), 1790, 1800);
		// Chapter 4, with no duration set, gives 3 hours.
		Assert.Equal(3 * 3600, logic.GetChapterDurationInSeconds("4"));
	}

	[Fact]
	public void EnumNamesGiveTheirIndexAndAMissingOneTheCount()
	{
		// A known name gives its index; the missing "Bored" gives 8, the count of ActorEmotion
		// values, and logs an error.
		Assert.Equal(3, GlobalEnum.GetEnumType("Contempt", typeof(GlobalEnum.ActorEmotion)));
		Assert.Equal(8, GlobalEnum.GetEnumType("Bored", typeof(GlobalEnum.ActorEmotion)));
		Assert.Contains("ERROR: GetEnumType : _Bored_", Log());
	}

	[Fact]
	public void AnActionIsAFunctionWithItsParameters()
	{
		// The string splits on '_' into the function and its parameters; with no '_' the list is
		// empty and an error is logged, and an empty string gives a null function.
		ActionStory action = new ActionStory("ChangeClothesOther_Casual_Steven");
		Assert.Equal("ChangeClothesOther", action.function);
		Assert.Equal(new[] { "Casual", "Steven" }, action.listParameter);
		action = new ActionStory("PaperAnim");
		Assert.Equal("PaperAnim", action.function);
		Assert.Empty(action.listParameter);
		Assert.Contains("ERROR: Action bez parametara: PaperAnim", Log());
		Assert.Null(new ActionStory(string.Empty).function);
	}
}
