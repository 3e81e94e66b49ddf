/*
 * Runs the game from launch through the World base class and checks, one fact per job, what a
 * player sees and what gets saved. Each fact starts fresh with Launch or NewPlayer. It then drives
 * the game with string steps passed to Do (click a path, type into a path, wait some seconds,
 * pause) and with helpers such as OpenChapter and Next. Results are read back from scene objects
 * found by path, from PlayerPrefs, from GlobalVariables.storyBook and from the text returned by
 * Log. Open, Label and Entry are small readers over that scene, and EndChapterOne is a shared
 * route used by the two end-of-chapter facts, while some facts call game components directly to
 * reach actions and tools that have no button.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Anima2D;
using ArabicSupport;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>One test a job of shared/JOBS.md, run from the start through the host.</summary>
public class JobTests : World
{
	/// <summary>
	/// A panel, answer or actor box counts as shown when its Animator's IsOpen flag is true. The
	/// object must carry an Animator, or the call fails on the null component.
	/// </summary>
	static bool Open(GameObject go) { return go.GetComponent<Animator>().GetBool("IsOpen"); }

	/// <summary>
	/// The path must lead to a live object with a Text component, or the call fails on null.
	/// </summary>
	string Label(string path) { return Find(path).GetComponent<Text>().text; }

	/// <summary>
	/// Picks the chapter list item whose data carries the given chapter name. First throws when
	/// none matches, so this only works after the chapter list has been built, as it is after
	/// clicking Play.
	/// </summary>
	ScrolItemChapter Entry(string chapter)
	{
		return UnityEngine.Object.FindObjectsOfType(typeof(ScrolItemChapter)).Cast<ScrolItemChapter>().First(e => e.data.name == chapter);
	}

	[Fact]
	public void LaunchReadsTheBookAndAFirstLaunchAsksForTheLanguage()
	{
		Launch();
		Do("wait 0.2");
		// The book is loaded within the 0.2 seconds waited above. Its chapters come in book order:
		// five numbered ones, then Teen.
		Assert.Equal(new[] { "1", "2", "3", "4", "5", "Teen" }, GlobalVariables.storyBook.listChapter.Select(c => c.name));
		Assert.True(GlobalVariables.storyBook.dicActorsData["Ana"].texture == "Ana" && GlobalVariables.storyBook.dicActorsData["Me"].isAnima2D);
		Assert.True(Open(Find("Canvas/StartLanguage")));
		Assert.Equal("Choose story language:", Label("Canvas/StartLanguage/Text"));
		// On a fresh install the RemoveAds and Restore buttons are absent from the main menu,
		// while the native ad cover is present and music plays on the canvas.
		Assert.Null(Find("Canvas/MainMenu/RemoveAds"));
		Assert.Null(Find("Canvas/MainMenu/Restore"));
		Assert.NotNull(Find("Canvas/MainMenu/NativeAdsHolder/NativeAdCover"));
		Assert.True(Find("Canvas").GetComponent<AudioSource>().enabled);

		// Choosing Arabic and switching sound off before the second Launch checks that both
		// choices outlive a restart. The language prompt no longer opens, menu strings come out
		// shaped by ArabicFixer, and the canvas music stays off.
		Do("click Canvas/StartLanguage/_ar", "click Canvas/Options/Sound");
		Launch();
		Assert.False(Open(Find("Canvas/StartLanguage")));
		Assert.Equal(ArabicFixer.Fix("إزالة الإعلانات", false, false), LanguageManager.removeAds);
		Assert.Equal(ArabicFixer.Fix("اللغات", false, false), Label("Canvas/Options/Languages/Text"));
		Assert.False(Find("Canvas").GetComponent<AudioSource>().enabled);
	}

	[Fact]
	public void ArabicIsSavedShownInTheFallbackFontAndTypedFromTheEnd()
	{
		Launch();
		Do("click Canvas/StartLanguage/_ar");
		// The language is stored under choosenLanguage as its code, here _ar, and the name prompt
		// switches to the font named Fallback.
		Assert.Equal("_ar", PlayerPrefs.GetString("choosenLanguage"));
		Text title = Find("Canvas/InsertName/Title").GetComponent<Text>();
		Assert.Equal(ArabicFixer.Fix("أدخل الاسم:", false, false), title.text);
		Assert.Equal("Fallback", title.font.name);

		Do("type Canvas/InsertName/InputField/Text Mia", "click Canvas/InsertName/OK");
		OpenChapter("1");
		string line = ArabicFixer.Fix("صباح الاثنين. الفصل ما زال هادئا.", false, false);
		Text box = FindTextBox();
		// Right after the chapter opens, the line is still being typed. For Arabic the shown part
		// is a tail of the shaped line: it is non-empty, shorter than the whole line and matches
		// its end. Two seconds later the whole line plus a trailing newline is shown,
		// right-aligned.
		Assert.True(box.text.Length > 0 && box.text.Length < line.Length && line.EndsWith(box.text));
		Do("wait 2");
		Assert.Equal(line + Environment.NewLine, box.text);
		Assert.Equal(TextAnchor.UpperRight, box.alignment);
	}

	[Fact]
	public void TheNameIsSavedShownForStarsAndAnEmptyOneIsRefused()
	{
		NewPlayer("Testeric");
		Assert.Equal("Testeric", PlayerPrefs.GetString("myname"));
		// The name Testeric brings up the TestON marker on the main menu; renaming to Mia below
		// removes it.
		Assert.NotNull(Find("Canvas/MainMenu/TestON"));

		// A type step with no text leaves the field empty. OK then logs the prazan string error
		// and keeps the old saved name.
		Do("click Canvas/Options/SetName", "type Canvas/InsertName/InputField/Text", "click Canvas/InsertName/OK");
		Assert.Contains("ERROR: Invalid Format - prazan string", Log());
		Assert.Equal("Testeric", PlayerPrefs.GetString("myname"));

		Do("click Canvas/Options/SetName", "type Canvas/InsertName/InputField/Text Mia", "click Canvas/InsertName/OK");
		Assert.Null(Find("Canvas/MainMenu/TestON"));
		OpenChapter("1");
		Next(2);
		Do("wait 3");
		// Two steps into chapter 1, once typing has finished, the saved name appears in the line,
		// with a line break after "at ".
		Assert.Equal("Hi, I am Mia. Today is my first day at " + Environment.NewLine + "this new school.", FindTextBox().text);
	}

	[Fact]
	public void TheSoundButtonTogglesMusicEffectsClicksAndItsSprite()
	{
		NewPlayer();
		Do("click Canvas/Options/Sound");
		// Turning sound off saves SoundOn as 0, disables the canvas music and swaps the button
		// sprite to soundOff. Click sounds stop too, so no sound line reaches the log.
		Assert.Equal(0, PlayerPrefs.GetInt("SoundOn"));
		Assert.False(Find("Canvas").GetComponent<AudioSource>().enabled);
		Assert.Equal("soundOff", Find("Canvas/Options/Sound").GetComponent<Image>().sprite.name);
		OpenChapter("1");
		Next();
		Assert.DoesNotContain("sound:", Log());

		// Going Home and waiting a second returns to the main menu before sound is switched back
		// on. With sound on, Next plays Click_Next.
		Do("click Canvas/Panel/Home", "wait 1", "click Canvas/Options/Sound");
		Assert.Equal(1, PlayerPrefs.GetInt("SoundOn"));
		Assert.True(Find("Canvas").GetComponent<AudioSource>().enabled);
		Assert.Equal("soundOn", Find("Canvas/Options/Sound").GetComponent<Image>().sprite.name);
		OpenChapter("1");
		Next();
		Assert.Contains("sound: Click_Next", Log());

		// Starts the Clock effect, calls SoundOff and returns home. Afterwards the Clock source
		// under SoundManager is no longer playing.
		SoundManager.SoundAction("Clock");
		SoundManager.SoundOff();
		Do("click Canvas/Panel/Home", "wait 1");
		Assert.False(Find("SoundManager/Clock").GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void ChapterEntriesLookAndActAsTheirState()
	{
		Launch();
		// Launch comes first so that the saved chapter state can be written before NewPlayer.
		// Chapter 1 then starts as FreeToUnlock, shown with the thumbFree thumbnail and no lock
		// image.
		PlayerPrefs.SetInt("ChapterStatus_1", (int)GlobalEnum.ChapterStatus.FreeToUnlock);
		PlayerPrefs.Save();
		NewPlayer();
		Do("click Canvas/MainMenu/Play", "wait 0.5");
		Assert.Equal("thumbFree", Entry("1").transform.FindChild("Image").GetComponent<Image>().sprite.name);
		Assert.False(Entry("1").transform.FindChild("ImgLock").GetComponent<Image>().enabled);
		// Chapter 2 shows a three-hour countdown, and chapter 3 is locked with a grey tint.
		// Chapter 5 is a placeholder that cannot be clicked, and the scroll content starts shifted
		// to x = -270.
		Assert.Equal("3:00 h", Entry("2").transform.FindChild("Slider/TextTime").GetComponent<Text>().text);
		Assert.Equal("thumbLock", Entry("3").transform.FindChild("Image").GetComponent<Image>().sprite.name);
		Assert.Equal(Color.gray, Entry("3").GetComponent<Image>().color);
		Assert.False(Entry("5").GetComponent<Button>().interactable);
		Assert.Equal("To be continue...", Entry("5").transform.FindChild("Chapter/Text").GetComponent<Text>().text);
		Assert.Equal("Teen Love Story Games for Girls", Entry("Teen").transform.FindChild("Chapter/Text").GetComponent<Text>().text);
		Assert.Equal(-270f, Find("Canvas/Chapters/ChapterScroll/Scroll").GetComponent<RectTransform>().anchoredPosition.x);

		// Clicking a chapter in countdown asks for a reward ad and saves ChapterReward as 1. The
		// Teen entry opens its store page, and clicking a locked chapter leaves it Lock. An open
		// chapter loads scene_0 within a tenth of a second.
		ClickEntry("2");
		Assert.Equal(1, PlayerPrefs.GetInt("ChapterReward"));
		Assert.Contains("CMS ShowAd: Reward", Log());
		ClickEntry("Teen");
		Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.example.teenstory", Log());
		ClickEntry("3");
		Assert.Equal(GlobalEnum.ChapterStatus.Lock, Entry("3").data.state);

		ClickEntry("1");
		Do("wait 0.1");
		Assert.Equal("scene_0", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void ALineIsTypedInItsActorsBoxAndEndOfLineShowsItWhole()
	{
		NewPlayer();
		OpenChapter("1");
		Assert.Equal("Actor_Narator", Speaker());
		Assert.True(Open(Find("Canvas/Panel/Talk/Actor_Narator")) && !Open(Find("Canvas/Panel/Talk/Actor_Me")));
		Assert.True(Find("CanvasBack/Panel/Background").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Center"));
		Assert.NotEmpty(FindTextBox().text);
		// xUnit's StartsWith takes the expected start first, so this passes when the sentence
		// begins with the box's text, that is, while the typed text is still a prefix of the line.
		Assert.StartsWith(FindTextBox().text, "Monday morning. The classroom is still");
		// While the line is typing, only the end-of-line button is present. Clicking it shows the
		// whole line at once and replaces it with the Next button.
		Assert.NotNull(Find("Canvas/Panel/ButtonEOL"));
		Assert.Null(Find("Canvas/Panel/ButtonNext"));

		Do("click Canvas/Panel/ButtonEOL");
		Assert.Equal("Monday morning. The classroom is still " + Environment.NewLine + "quiet.", FindTextBox().text);
		Assert.NotNull(Find("Canvas/Panel/ButtonNext"));
		Do("click Canvas/Panel/ButtonNext");
		Next();
		Do("wait 1");
		// When Me speaks, the narrator clock box is closed, the background plays CenterToLeft and
		// Me's Talk layer weight is near 1. After Ana's next line that weight falls to 0.01 or
		// less, and Ana shows her Surprise emotion sprite.
		Assert.Equal("Actor_Me", Speaker());
		Assert.False(Open(Find("Canvas/Panel/Talk/Actor_Narator_Clock")));
		Assert.True(Find("CanvasBack/Panel/Background").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("CenterToLeft"));
		Animator me = Find("Canvas/Panel/Talk/Actor_Me/AnimaHolder/Me").GetComponent<Animator>();
		Assert.True(me.GetLayerWeight(me.GetLayerIndex("Talk")) > 0.9f);
		Next();
		Do("wait 3");
		Assert.Equal("Ana_Surprise", Find("Canvas/Panel/Talk/Actor_Ana/emotion").GetComponent<Image>().sprite.name);
		Assert.True(me.GetLayerWeight(me.GetLayerIndex("Talk")) <= 0.01f);
	}

	[Fact]
	public void EveryStoryActionDoesItsWork()
	{
		NewPlayer();
		OpenChapter("1");
		ActionManager actions = Find("Aplikacija").GetComponent<ActionManager>();
		ActorManager actors = Find("Aplikacija").GetComponent<ActorManager>();
		// act runs one story action from its format string, as the story would. mesh reads the
		// sprite mesh name of a body part under an actor's rig.
		Action<string> act = format => actions.DoAction(new ActionStory(format));
		Func<string, string, string> mesh = (actor, part) => Find("Canvas/Panel/Talk/Actor_" + actor + "/AnimaHolder/" + actor + "/Sprites/" + part).GetComponent<SpriteMeshInstance>().spriteMesh.name;

		// Clothes and hair change for Me and, with the Other forms, for the actor named in the
		// last part (Duncan here). Curls maps to HairBack03 and Braid to HairBack02, and only Me's
		// choices are saved to PlayerPrefs.
		act("ChangeClothes_Romantic");
		act("ChangeClothesOther_Romantic_Duncan");
		act("ChangeHairstyle_Curls");
		act("ChangeHairstyleOther_Braid_Duncan");
		Assert.Equal(new[] { "BodyRomantic", "BodyRomantic", "HairBack03", "HairBack02" },
			new[] { mesh("Me", "Body"), mesh("Duncan", "Body"), mesh("Me", "Face/HairBack"), mesh("Duncan", "Face/HairBack") });
		Assert.Equal("Romantic", PlayerPrefs.GetString("myclothes"));
		Assert.Equal("Curls", PlayerPrefs.GetString("myhair"));

		act("AnimationActor_SelfCloud");
		Assert.True(Open(Find("Canvas/Panel/Talk/Actor_Narator/HolderTexBox/Cloud")));
		act("AnimationActorStop_SelfCloudStop");
		Assert.False(Open(Find("Canvas/Panel/Talk/Actor_Narator/HolderTexBox/Cloud")));
		// These actions are checked only for running. MomentAnimShare leaves the MomentShare panel
		// in the talk area.
		foreach (string shown in new[] { "BasketballAnim_Fly", "PaperAnim", "PhotoAnim", "FoundItem", "Unconscios", "MomentAnim", "MomentAnimShare" }) act(shown);
		Assert.NotNull(Find("Canvas/Panel/Talk/MomentShare"));
		act("BasketBall_Off");
		Assert.Null(Find("Canvas/Panel/Talk/BasketballMoving"));
		act("BasketBall_On");
		Assert.NotNull(Find("Canvas/Panel/Talk/BasketballMoving"));
		// Sounds are logged by name. PartyMusic and SkolskoDvoriste play on the Canvas and are
		// logged as Canvas with a name in parentheses.
		foreach (string sound in new[] { "Bell", "PartyMusic", "SkolskoDvoriste" }) act("SoundOn_" + sound);
		Assert.Contains("sound: Bell", Log());
		Assert.Contains("sound: Canvas (ZurkaMusic)", Log());
		Assert.Contains("sound: Canvas (Skolsko dvoriste)", Log());
		// AnalitcStoryItem_3_1 sends the StortyItem event through the CMS with scene 3 and item 1.
		// NextScene_7 saves "7" under a key built from the current scene, here scene_0.
		act("AnalitcStoryItem_3_1");
		Assert.Contains("CMS FlurryEvent: StortyItem|scene|3|item|1", Log());
		act("NextScene_7");
		Assert.Equal("7", PlayerPrefs.GetString("NextScene_scene_0"));
		// LightRoom_Off tints the first background image to 66/255 grey, about 0.259 on each
		// channel.
		act("LightRoom_Off");
		Assert.Equal(new Color(66f / 255f, 66f / 255f, 66f / 255f), Find("CanvasBack/Panel/Background/Image1").GetComponent<Image>().color);

		actors.ShowActor("Narator_Clock");
		// ClockSet_3_30 sets the hands on the clock actor shown above. mala reads 255 degrees,
		// which is 360 minus 105 (3.5 hours times 30 degrees), and velika reads 180 (30 minutes
		// times 6 degrees). eulerAngles reports angles in the 0 to 360 range.
		act("ClockSet_3_30");
		Transform clock = Find("Canvas/Panel/Talk/Actor_Narator_Clock/HolderTexBox/Image/Shadow/Clock").transform;
		Assert.Equal(new Vector3(0, 0, 255), clock.FindChild("mala").localRotation.eulerAngles);
		Assert.Equal(new Vector3(0, 0, 180), clock.FindChild("velika").localRotation.eulerAngles);
		// ClockAnima_On sets velika turning, so half a second later its z angle is no longer 0.
		act("ClockAnima_On");
		Do("wait 0.5");
		Assert.NotEqual(0, clock.FindChild("velika").localRotation.eulerAngles.z);

		// Showing Narator_SMS closes the phone opened on Ana_Phone. The SMS actor's phone then
		// plays Notification and Open in turn.
		actors.ShowActor("Ana_Phone");
		act("AnimationActor_Phone");
		Assert.True(Open(Find("Canvas/Panel/Talk/Actor_Ana_Phone/Phone")));
		actors.ShowActor("Narator_SMS");
		Assert.False(Open(Find("Canvas/Panel/Talk/Actor_Ana_Phone/Phone")));
		Animator sms = Find("Canvas/Panel/Talk/Actor_Narator_SMS/Phone").GetComponent<Animator>();
		act("AnimationActor_SMSnotif");
		Assert.True(sms.GetCurrentAnimatorStateInfo(0).IsName("Notification"));
		act("AnimationActor_SMSopen");
		Assert.True(sms.GetCurrentAnimatorStateInfo(0).IsName("Open"));
		// The scarf renderer and the calendar panel follow their On and Off actions, and the
		// school bell opens its shadow. The whole run must not log Neodgovarajuci.
		SkinnedMeshRenderer scarf = Find("Canvas/Panel/Talk/Actor_Layla/AnimaHolder/Layla/Sprites/LaylaScarf").GetComponent<SkinnedMeshRenderer>();
		act("AnimationActor_LaylaMaramaOn");
		Assert.True(scarf.enabled);
		act("AnimationActor_LaylaMaramaOff");
		Assert.False(scarf.enabled);
		GameObject calendar = Find("Canvas/Panel/Talk/Actor_Narator_Calendar/HolderTexBox/Image/CalendarPanel");
		act("AnimationActor_CalendarOn");
		Assert.True(Open(calendar));
		act("AnimationActor_CalendarOff");
		Assert.False(Open(calendar));
		actors.ShowActor("Narator_SchoolBell");
		act("AnimationActor_SchoolBell");
		Assert.True(Open(Find("Canvas/Panel/Talk/Actor_Narator_SchoolBell/HolderTexBox/Image/Shadow")));
		Assert.DoesNotContain("Neodgovarajuci", Log());

		// StevenKiss_Move and PedroFlower_Give each add an object (Me_Steven, then Flower_Pedro)
		// as the last child of Talk. After MichaelKiss_Slap, the ChoiceserFinish message sent here
		// by hand leaves Me_Michael's Animator with mode 2.
		act("StevenKiss_Move");
		Assert.Equal("Me_Steven", Find("Canvas/Panel/Talk").transform.GetChild(Find("Canvas/Panel/Talk").transform.childCount - 1).name);
		act("MichaelKiss_Slap");
		Find("Canvas/Panel/Choiceser").SendMessage("ChoiceserFinish");
		Assert.Equal(2, Find("Canvas/Panel/Talk/Me_Michael").GetComponent<Animator>().GetInteger("mode"));
		act("PedroFlower_Give");
		Assert.Equal("Flower_Pedro", Find("Canvas/Panel/Talk").transform.GetChild(Find("Canvas/Panel/Talk").transform.childCount - 1).name);
		// An action whose name has no handler, such as Dance, logs the Ne postoji HANDLER error
		// naming it.
		act("Dance_Slow");
		Assert.Contains("ERROR: Ne postoji HANDLER za funkciju : Dance", Log());
	}

	[Fact]
	public void AnswersShowTheirTextThumbAndColourAndThePickPlaysOn()
	{
		NewPlayer();
		OpenChapter("1");
		// The second answer of the first Choices item in the current scene is given the tex
		// Thumb_Color_Pink before play reaches it. It then shows as the Thumb_Color sprite tinted
		// (233, 154, 214)/255.
		GlobalVariables.storyBook.GetCurrentScene().listStoryItems.OfType<Choices>().First().listAnswers[1].tex = "Thumb_Color_Pink";
		Next(6);
		Do("wait 1");
		// The question has two answers, so no Answer2 object exists, and each answer opens through
		// its Animator.
		Assert.Equal(new[] { "A book", "A pink bag" }, new[] { Label("Canvas/Panel/Choiceser/Answer0/Text"), Label("Canvas/Panel/Choiceser/Answer1/Text") });
		Assert.Null(Find("Canvas/Panel/Choiceser/Answer2"));
		Image thumb = Find("Canvas/Panel/Choiceser/Answer1/Thumb/Image").GetComponent<Image>();
		Assert.Equal("Thumb_Color", thumb.sprite.name);
		Assert.Equal(new Color(233f / 255f, 154f / 255f, 214f / 255f), thumb.color);
		Assert.True(Open(Find("Canvas/Panel/Choiceser/Answer1")));

		// Picking the book plays its reply line and starts the Money particles on Ana's box.
		Do("click Canvas/Panel/Choiceser/Answer0", "wait 2");
		Assert.Equal("A book! I love reading too.", FindTextBox().text);
		Assert.True(Find("Canvas/Panel/Talk/Actor_Ana/Money").GetComponent<ParticleSystem>().isPlaying);
		Next(2);
		Do("wait 0.5");
		// In the hair and clothes chooser, Me stands at x -100 and OK is absent before any pick.
		// Picking Answer1 clears Answer0's highlight image, dresses Me and saves Braid, and OK
		// returns Me to x 0.
		Transform me = Find("Canvas/Panel/Talk/Actor_Me/AnimaHolder/Me").transform;
		Assert.Equal(-100, me.localPosition.x);
		Assert.Null(Find("Canvas/Panel/ChoiceserHairClothes/OK"));
		Do("click Canvas/Panel/ChoiceserHairClothes/Answer0", "click Canvas/Panel/ChoiceserHairClothes/Answer1");
		Assert.False(Find("Canvas/Panel/ChoiceserHairClothes/Answer0").GetComponent<Image>().enabled);
		Assert.True(Find("Canvas/Panel/ChoiceserHairClothes/Answer1").GetComponent<Image>().enabled);
		Assert.Equal("BodyRomantic", me.FindChild("Sprites/Body").GetComponent<SpriteMeshInstance>().spriteMesh.name);
		Assert.Equal("HairBack02", me.FindChild("Sprites/Face/HairBack").GetComponent<SpriteMeshInstance>().spriteMesh.name);
		Assert.Equal("Braid", PlayerPrefs.GetString("myhair"));
		Do("click Canvas/Panel/ChoiceserHairClothes/OK", "wait 2");
		Assert.Equal(0, me.localPosition.x);
		Assert.Equal("Perfect, this looks like me.", FindTextBox().text);
	}

	/// <summary>From the test buttons to scene_6, then the answer's branch to the end of chapter 1.</summary>
	void EndChapterOne(int answer)
	{
		NewPlayer();
		// The two test buttons jump to scene_6 of chapter 1, where the second Next brings the
		// question. The answer index picks the branch, and two more steps reach the end menu.
		Do("click Canvas/MainMenu/TestChapter", "click Canvas/MainMenu/TestCoshka/1");
		OpenChapter("1");
		Next(2);
		Do("wait 1", "click Canvas/Panel/Choiceser/Answer" + answer);
		Next(2);
		Do("wait 1");
	}

	[Fact]
	public void TheEndOfChapterOneShowsStevensArtAndStartsTheCountdown()
	{
		EndChapterOne(0);
		Assert.Equal("EndMenu_1", SceneManager.GetActiveScene().name);
		Image art = Find("Canvas/MainMenu/BgIntro/Bg_EndStory").GetComponent<Image>();
		Assert.Equal("end_steven", art.sprite.name);
		Assert.NotNull(Find("Canvas/MainMenu/BgIntro/Bg_EndStory/B2/Lisce"));
		Assert.Null(Find("Canvas/MainMenu/BgIntro/Bg_EndStory/B1/Zvezide_na_nebu"));
		Assert.Equal("3:00 h", Label("Canvas/MainMenu/ButtonEmpty/Slider/TextTime"));
		// The end of chapter 1 loads EndMenu_1, shows the branch art and starts chapter 2's
		// three-hour countdown. It also schedules a notification 10800 seconds (3 × 3600) ahead
		// with id 1112332.
		Assert.Contains("activity: sendNotification(Chapter unlocked., 10800, 1112332)", Log());

		// Switches the current culture to one with another date format, then waits over a minute.
		// Chapter 2 still moves to FreeToUnlock, and the culture is set back before the saved time
		// is rewritten.
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo(culture.Name == "de-DE" ? "en-US" : "de-DE");
		Do("wait 61");
		Assert.Equal(GlobalEnum.ChapterStatus.FreeToUnlock, GlobalVariables.storyBook.listChapter[1].state);
		CultureInfo.CurrentCulture = culture;
		// The saved time is written in invariant culture four hours back, past the three-hour
		// countdown. After another minute chapter 2 is Unlock and its countdown slider is gone.
		PlayerPrefs.SetString("Notify_Time_Chapter_2", DateTime.Now.AddHours(-4).ToString(CultureInfo.InvariantCulture));
		Do("wait 61");
		Assert.Equal(GlobalEnum.ChapterStatus.Unlock, GlobalVariables.storyBook.listChapter[1].state);
		Assert.Null(Find("Canvas/MainMenu/ButtonEmpty/Slider"));
	}

	[Fact]
	public void TheOtherBranchShowsMichaelsArt()
	{
		// Answer 1 ends the chapter on Michael's art with the B1 layer present and B2's absent,
		// the reverse of answer 0.
		EndChapterOne(1);
		Assert.Equal("end_michael", Find("Canvas/MainMenu/BgIntro/Bg_EndStory").GetComponent<Image>().sprite.name);
		Assert.NotNull(Find("Canvas/MainMenu/BgIntro/Bg_EndStory/B1/Zvezide_na_nebu"));
		Assert.Null(Find("Canvas/MainMenu/BgIntro/Bg_EndStory/B2/Lisce"));
	}

	[Fact]
	public void ChapterThreesChoicesPickWhereChapterFourStartsAndTheStoryEnds()
	{
		NewPlayer("TestericLock");
		Do("click Canvas/MainMenu/Play", "wait 0.5");
		ClickEntry("3");
		ClickEntry("4");
		OpenChapter("3");
		Next();
		// Answer 1 in chapter 3 branches to scene_21b, and answer 0 at the next question ends the
		// chapter. Chapter 4 then opens at scene_23b, and scene_24 leads to THE END and EndMenu_4.
		Do("wait 1", "click Canvas/Panel/Choiceser/Answer1");
		Next();
		Do("wait 1");
		Assert.Equal("scene_21b", SceneManager.GetActiveScene().name);
		Next(2);
		Do("wait 1", "click Canvas/Panel/Choiceser/Answer0");
		Next();
		Do("wait 1");
		Assert.Equal("EndMenu_3", SceneManager.GetActiveScene().name);

		Do("click Canvas/MainMenu/Home", "wait 1");
		OpenChapter("4");
		Assert.Equal("scene_23b", SceneManager.GetActiveScene().name);
		Next();
		Do("wait 1");
		Assert.Equal("scene_24", SceneManager.GetActiveScene().name);
		Do("wait 3");
		Assert.Equal("THE END !!!", FindTextBox().text);
		Next();
		Do("wait 1");
		Assert.Equal("EndMenu_4", SceneManager.GetActiveScene().name);
		Assert.Equal("To be continue...", Label("Canvas/MainMenu/ButtonEmpty/Chapter/Text"));
	}

	[Fact]
	public void HomeAndTheBackgroundSaveThePlaceAndTheNextLaunchResumesThere()
	{
		NewPlayer();
		OpenChapter("1");
		Next(2);
		Do("pause");
		Assert.Equal(new[] { 0, 0, 1, 0, -1 }, new[] { "currentChapter", "currentScene", "currentStoryItem", "currentLine", "currentAnswer" }.Select(PlayerPrefs.GetInt));
		Next();
		Do("click Canvas/Panel/Home", "wait 1");
		Assert.Equal(1, PlayerPrefs.GetInt("currentLine"));

		Launch();
		OpenChapter("1");
		Do("wait 3");
		Assert.Equal("Actor_Ana", Speaker());
		Assert.Equal("Oh, hello! I have not seen you before.", FindTextBox().text);
	}

	[Fact]
	public void StoreLinksAdsAndBillingReachTheirServicesAndStayUnpaid()
	{
		NewPlayer();
		// Rate and MoreGames open store URLs, and WatchVideo starts a CMS video action. RemoveAds
		// ends as not paid, so no RemoveAds key is saved.
		Do("click Canvas/Options/Rate", "click Canvas/MainMenu/MoreGames", "click Canvas/MainMenu/WatchVideo");
		Aplikacija.Instance.RemoveAds();
		Aplikacija.Instance.Restore();
		Assert.Contains("OpenURL: market://details?id=com.example.story", Log());
		Assert.Contains("OpenURL: market://search?q=pub:Example+Studio", Log());
		Assert.Contains("CMS StartCMSAction: Video", Log());
		Assert.Contains("CMS BuyRemoveAds: not paid", Log());
		Assert.False(PlayerPrefs.HasKey("RemoveAds"));

		// Opening chapter 1 from its start logs no click ad. Reaching scene_6 through the test
		// buttons does log one.
		OpenChapter("1");
		Assert.DoesNotContain("CMS ShowAd: Click", Log());
		Do("click Canvas/Panel/Home", "wait 1", "click Canvas/MainMenu/TestChapter", "click Canvas/MainMenu/TestCoshka/1");
		OpenChapter("1");
		Assert.Equal("scene_6", SceneManager.GetActiveScene().name);
		Assert.Contains("CMS ShowAd: Click", Log());
	}

	[Fact]
	public void NativeAdsFillTheCoverAndEverySecondChapterAndAreReplaced()
	{
		NewPlayer();
		// The 20-second wait lets native ads load before the chapter list opens; they then sit at
		// scroll positions 3 and 6 between the entries. Entries are named by their chapter data,
		// other children by their object name.
		Do("wait 20", "click Canvas/MainMenu/Play", "wait 12");
		Transform scroll = Find("Canvas/Chapters/ChapterScroll/Scroll").transform;
		Assert.Equal(new[] { "ButtonEmpty", "1", "2", "NativeAd_3", "3", "4", "NativeAd_6", "5", "Teen" },
			scroll.Cast<Transform>().Select(t => t.GetComponent<ScrolItemChapter>() != null ? t.GetComponent<ScrolItemChapter>().data.name : t.name));
		NativeManager native = Find("Canvas").GetComponent<NativeManager>();
		// RemoveItemScroll keeps the ad's slot and renames it with a c prefix, so index 3 still
		// holds it.
		native.RemoveItemScroll(scroll.GetChild(3).gameObject);
		Assert.Equal("cNativeAd_3", scroll.GetChild(3).name);

		// Clearing the cover removes it at once, and a new cover is loaded into the holder within
		// 1.5 seconds.
		native.ClearLoadCover(Find("Canvas/MainMenu/NativeAdsHolder/NativeAdCover").GetComponent<NativeAdTest>());
		Assert.Null(Find("Canvas/MainMenu/NativeAdsHolder/NativeAdCover"));
		Do("wait 1.5");
		Assert.NotNull(Find("Canvas/MainMenu/NativeAdsHolder/NativeAdCover"));
	}

	/// <summary>
	/// PNG width and height are big-endian 32-bit values that follow the 8-byte signature and the
	/// IHDR chunk's length and type, at bytes 16–19 and 20–23. For example, bytes 00 00 00 40 give
	/// 64.
	/// </summary>
	static int[] PngSize(string file)
	{
		byte[] png = File.ReadAllBytes(file);
		return new[] { png[16] << 24 | png[17] << 16 | png[18] << 8 | png[19], png[20] << 24 | png[21] << 16 | png[22] << 8 | png[23] };
	}

	[Fact]
	public void ShareSavesThePictureAndTheActivityGetsShareAndNotificationCalls()
	{
		NewPlayer();
		OpenChapter("1");
		string file = Path.Combine(Application.persistentDataPath, "ShareScreenShoot.png");
		Do("click Canvas/Panel/Talk/MomentShare/Share", "wait 0.2");
		// The first share saves a 64 by 32 picture and passes its path and the store link to the
		// activity. Backslashes become slashes on both sides so the path matches on any platform.
		Assert.Equal(new[] { 64, 32 }, PngSize(file));
		Assert.Contains("activity: ShareToAll(" + file.Replace("\\", "/") + ", market://details?id=com.example.story)", Log().Replace("\\", "/"));

		Image photo = Find("CanvasBack/Panel/Background/Image1").GetComponent<Image>();
		photo.sprite = Find("Canvas/Panel/Talk/MomentShare/Pic").GetComponent<Image>().sprite;
		// Once a background photo is given to SetShareDesign, the saved picture becomes 32 by 64.
		Find("Canvas/Panel/Talk/MomentShare").GetComponent<ShareManager>().SetShareDesign(photo);
		Do("wait 0.2");
		Assert.Equal(new[] { 32, 64 }, PngSize(file));

		// A notification for chapter3 uses id 1112333, one more than the id logged for chapter 2,
		// and closing it cancels that id. vibrate reaches the activity with its argument and
		// returns true.
		NotificationLogic notifications = ZenvirixCMS.Instance.GetComponent<NotificationLogic>();
		notifications.SendNotification("chapter3", 60);
		notifications.CloseNotification("chapter3");
		Assert.True(AndroidExtension.CallMethod("vibrate", 50));
		Assert.Contains("activity: sendNotification(Chapter unlocked., 60, 1112333)", Log());
		Assert.Contains("activity: cancelNotification(1112333)", Log());
		Assert.Contains("activity: vibrate(50)", Log());
	}

	[Fact]
	public void TesterToolsCycleChaptersSetScenesGuardDragsAndFindNaNMeshes()
	{
		NewPlayer();
		Do("click Canvas/MainMenu/TestChapter", "wait 0.6");
		// The TestChapter button shows Chapter 1 and scene buttons labelled 0, 6 and x. Button 2
		// saves 2 as currentScene.
		Assert.Equal(new[] { "Chapter 1", "0", "6", "x" },
			new[] { Label("Canvas/MainMenu/TestChapter/Text"), Label("Canvas/MainMenu/TestCoshka/0/Text"), Label("Canvas/MainMenu/TestCoshka/1/Text"), Label("Canvas/MainMenu/TestCoshka/4/Text") });
		Do("click Canvas/MainMenu/TestCoshka/2");
		Assert.Equal(2, PlayerPrefs.GetInt("currentScene"));
		// The tester tools also show 60.00 FPS, raise the drag threshold to 62 pixels from the
		// default 10 and record MainMenu as the scene name.
		Assert.Equal("60.00 FPS", Label("Canvas/MainMenu/FPS"));
		Assert.Equal(62, Find("EventSystem").GetComponent<EventSystem>().pixelDragThreshold);
		Assert.Equal("MainMenu", Find("Aplikacija").GetComponent<TestStrt>().nameScena);

		// The guard added to GUI elements raises disableGUI on pointer down and keeps it when the
		// pointer is released mid-drag. The end of the drag clears it.
		HelpTest.AddScirptToGuiELements(Find("Canvas"));
		ScrollBarDisableRotOfModel guard = Find("Canvas/MainMenu/Play").GetComponent<ScrollBarDisableRotOfModel>();
		guard.OnPointerDown(new PointerEventData());
		Assert.True(GlobalVariables.disableGUI);
		guard.OnPointerUp(new PointerEventData { dragging = true });
		Assert.True(GlobalVariables.disableGUI);
		guard.OnEndDrag(new PointerEventData());
		Assert.False(GlobalVariables.disableGUI);

		// A renderer whose bounds hold NaN is reported by CheckInfinityError, which returns that
		// renderer's object.
		SkinnedMeshRenderer broken = Find("Canvas/MainMenu/Play").AddComponent<SkinnedMeshRenderer>();
		broken.bounds = new Bounds(new Vector3(float.NaN, 0, 0), Vector3.one);
		Assert.Equal(broken.gameObject, HelpTest.CheckInfinityError(Find("Canvas")));

		// The remaining tools log their banners and write an scr_ PNG under DataSave in the data
		// path. ResetPlayerPrefs removes the saved name.
		HelpTest.UnlockAll();
		HelpTest.DailyRewardAllFinished();
		HelpTest.SaveScreenShoot();
		Assert.Contains("!!!Unlock All!!!", Log());
		Assert.Contains("!!! DailyRewardsAll !!!", Log());
		Assert.NotEmpty(Directory.GetFiles(Path.Combine(Application.dataPath, "DataSave"), "scr_*.png"));
		HelpTest.ResetPlayerPrefs();
		Assert.False(PlayerPrefs.HasKey("myname"));
	}

	[Fact]
	public void ActorPreviewShowsOneActorWithItsEmotionHairClothesAndTalk()
	{
		NewPlayer();
		OpenChapter("1");
		ActorControl duncan = Find("Canvas/Panel/Talk/Actor_Duncan/AnimaHolder/Duncan").GetComponent<ActorControl>();
		ActorControl me = Find("Canvas/Panel/Talk/Actor_Me/AnimaHolder/Me").GetComponent<ActorControl>();
		// SetTestActor puts the previewed actor at the origin and moves the other out to x 1000.
		// Duncan, called last, ends at the origin.
		me.SetTestActor();
		duncan.SetTestActor();
		Assert.Equal(new Vector2(0, 0), Find("Canvas/Panel/Talk/Actor_Duncan").GetComponent<RectTransform>().anchoredPosition);
		Assert.Equal(1000, Find("Canvas/Panel/Talk/Actor_Me").GetComponent<RectTransform>().anchoredPosition.x);

		Button button = Find("Canvas/Panel/Home").GetComponent<Button>();
		// The preview reads its choice from the button's name: an emotion name for SetTestEmo and
		// TestTalk, a number for hair and clothes. The button's image, set green here, is red
		// after these calls.
		button.name = "Joy";
		button.image.color = Color.green;
		duncan.SetTestEmo(button);
		duncan.TestTalk(button);
		button.name = "2";
		duncan.SetTestHair(button);
		duncan.SetTestClothes(button);
		button.name = "3";
		me.SetTestClothes(button);
		// For Me, clothes 3 gives BodyEmo and clothes 1 gives BodyDefault. For Duncan, 2 gives
		// HairBack02 and BodyRomantic.
		Assert.Equal("BodyEmo", me.transform.FindChild("Sprites/Body").GetComponent<SpriteMeshInstance>().spriteMesh.name);
		button.name = "1";
		me.SetTestClothes(button);
		Assert.Equal("BodyDefault", me.transform.FindChild("Sprites/Body").GetComponent<SpriteMeshInstance>().spriteMesh.name);
		Do("wait 1");
		Animator rig = duncan.GetComponent<Animator>();
		Assert.True(rig.GetLayerWeight(rig.GetLayerIndex("Joy")) >= 0.99f && rig.GetLayerWeight(rig.GetLayerIndex("Talk")) >= 0.99f);
		Assert.Equal(Color.red, button.image.color);
		Assert.Equal("HairBack02", duncan.transform.FindChild("Sprites/Face/HairBack").GetComponent<SpriteMeshInstance>().spriteMesh.name);
		Assert.Equal("BodyRomantic", duncan.transform.FindChild("Sprites/Body").GetComponent<SpriteMeshInstance>().spriteMesh.name);

		// Switching from Surprise to Contempt 0.3 seconds in still ends with Joy's weight at 0 and
		// Contempt's near 1.
		button.name = "Surprise";
		duncan.SetTestEmo(button);
		Do("wait 0.3");
		button.name = "Contempt";
		duncan.SetTestEmo(button);
		Do("wait 1");
		Assert.Equal(0, rig.GetLayerWeight(rig.GetLayerIndex("Joy")));
		Assert.True(rig.GetLayerWeight(rig.GetLayerIndex("Contempt")) >= 0.99f);
	}

	[Fact]
	public void HandInPocketBringsTheLayerInOnAMan()
	{
		NewPlayer();
		OpenChapter("1");
		ActorControl duncan = Find("Canvas/Panel/Talk/Actor_Duncan/AnimaHolder/Duncan").GetComponent<ActorControl>();
		Animator rig = duncan.GetComponent<Animator>();
		// HandInPocket blends its layer in over time. Half a second in, the weight is strictly
		// between 0 and 1; 2.5 seconds in, it is near 1. The halfway value is read before the long
		// wait and checked after it.
		duncan.HandInPocket();
		Do("wait 0.5");
		float halfway = rig.GetLayerWeight(rig.GetLayerIndex("HandInPocket"));
		Do("wait 2");
		Assert.True(halfway > 0 && halfway < 1);
		Assert.True(rig.GetLayerWeight(rig.GetLayerIndex("HandInPocket")) >= 0.99f);
	}

	[Fact]
	public void ARigControlFollowsItsBoneInTheBonesColourOpaque()
	{
		NewPlayer();
		OpenChapter("1");
		Transform rig = Find("Canvas/Panel/Talk/Actor_Me/AnimaHolder/Me").transform;
		Bone2D bone = rig.FindChild("Bones/Head").GetComponent<Bone2D>();
		Anima2D.Control control = rig.FindChild("Controls/Head").GetComponent<Anima2D.Control>();
		// The control takes the bone's world position, its rotation and its colour with alpha
		// forced to 1. The rotation is compared to 3 decimal places.
		bone.color = new Color(0.2f, 0.4f, 0.6f, 0.3f);
		bone.transform.localPosition = new Vector3(5, 170, 0);
		bone.transform.localRotation = Quaternion.Euler(0, 0, 30);
		Do("wait 0.1");
		Assert.Equal(bone.transform.position, control.transform.position);
		Assert.Equal(30, control.transform.rotation.eulerAngles.z, 3);
		Assert.Equal(new Color(0.2f, 0.4f, 0.6f, 1), control.color);
	}
}
