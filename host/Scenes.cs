/*
 * Builds, in code, the object trees of the main menu, every story scene and the end menus, and
 * registers each builder with Engine under a name and a build index. Register must run first: it
 * loads StoryBook.xml into book, which Story reads again every time a story scene is built. Each
 * builder starts with Canvas, which also sets the font that Label uses. It then grows named
 * children through Node, which reuses existing path segments, so later calls can hang more parts
 * off objects already made. Buttons get persistent listeners from lambdas that read locals such as
 * app, options or story only when clicked, so those locals are assigned later in the same builder.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Anima2D;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Stand-ins for the Unity scenes, which are not written: each builder makes only the objects and
/// components that the scripts look up by name or that a button needs, wired as the scene would be.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Part names under the Sprites node of each Anima2D rig; Actor adds one SpriteMeshInstance per
	/// name.
	/// </summary>
	static readonly string[] clothesParts = { "JacketBack", "Jacket", "Body", "ArmR", "ArmL", "Belt", "Bottom", "Necklace", "Bow" };
	/// <summary>
	/// Hair parts go one level deeper, under Sprites/Face, also with one SpriteMeshInstance each.
	/// </summary>
	static readonly string[] hairParts = { "HairBack", "HairLocks", "HairBangs", "HairFixed" };
	/// <summary>
	/// Each name becomes a child of SoundManager with its own AudioSource, named exactly as written
	/// here.
	/// </summary>
	static readonly string[] sounds = { "Clock", "Phone", "Bell", "Money", "Calling", "DoorNock", "DoorBell", "DoorOpen", "PhoneSMS", "WriteOnPaper",
		"ThrowPaper", "Pistaljka", "KosNavijaci", "Kiss", "Samar", "PhotoCamera", "StoneWindow", "AutoKocenje", "PhoneEndCall",
		"Click_Interface", "Click_Choiceser", "Click_Next" };

	/// <summary>
	/// Holds the whole StoryBook.xml tree. Register sets it and Story reads it on every story
	/// build, so Register must run before any story scene loads.
	/// </summary>
	static XElement book;

	/// <summary>MainMenu is build index 0, then every story scene of StoryBook.xml, then EndMenu_n.</summary>
	public static void Register()
	{
		// MainMenu is registered before the file is read, so it stays registered even if loading
		// StoryBook.xml throws.
		Engine.RegisterScene("MainMenu", 0, MainMenu);
		book = XElement.Load(Path.Combine(Application.dataPath, "Resources", "XML", "StoryBook.xml"));
		// All build indices come from one counter. For example, with three scene elements and two
		// chapters, one of them in state Promotion, the scenes get 1 to 3 and the other chapter's
		// EndMenu gets 4. A repeated scene name overwrites the earlier entry in Engine but still
		// uses up an index.
		int index = 1;
		// Descendants finds scene elements at any depth in document order, while the chapter loop
		// takes only direct children of the root. An element without its name or state attribute
		// throws a NullReferenceException on Value.
		foreach (XElement scene in book.Descendants("scene"))
			Engine.RegisterScene(scene.Attribute("name").Value, index++, Story);
		foreach (XElement chapter in book.Elements("chapter"))
			if (chapter.Attribute("state").Value != "Promotion")
				Engine.RegisterScene("EndMenu_" + chapter.Attribute("name").Value, index++, EndMenu);
	}

	/// <summary>
	/// Returns one code per Language_*.xml file: the file name without its extension, minus its
	/// first eight characters, so Language_en.xml gives _en with the underscore kept. Ordinal order
	/// keeps the button order the same under every culture. These codes are also the sprite names
	/// that Art looks up for the language buttons.
	/// </summary>
	static string[] Languages()
	{
		return Directory.GetFiles(Path.Combine(Application.dataPath, "Resources", "XML", "Language"), "Language_*.xml")
			.Select(f => Path.GetFileNameWithoutExtension(f).Substring("Language".Length)).OrderBy(c => c, StringComparer.Ordinal).ToArray();
	}

	/// <summary>
	/// Set by Canvas on every scene build and read by Label, so Canvas must come first in each
	/// builder; a Label made before it would carry the previous scene's font.
	/// </summary>
	static Font regular;

	/// <summary>
	/// Walks the slash-separated path one name at a time, reusing the first child with that name,
	/// creating any that are missing, and returning the last one. For example, Node(canvas,
	/// "Panel/TransitionCover") after Node(canvas, "Panel") adds only TransitionCover. SetParent
	/// with false keeps the new child's local values.
	/// </summary>
	static GameObject Node(GameObject parent, string path)
	{
		GameObject go = parent;
		foreach (string part in path.Split('/'))
		{
			Transform found = go.transform.FindChild(part);
			if (found == null)
			{
				GameObject child = new GameObject(part);
				child.transform.SetParent(go.transform, false);
				found = child.transform;
			}
			go = found.gameObject;
		}
		return go;
	}

	/// <summary>
	/// Always adds a new component, even when the node already has one of that type; only the node
	/// itself is shared.
	/// </summary>
	static T Add<T>(GameObject parent, string path) where T : Component
	{
		return Node(parent, path).AddComponent<T>();
	}

	static Text Label(GameObject parent, string path, string text = "")
	{
		Text label = Add<Text>(parent, path);
		label.text = text;
		label.font = regular;
		return label;
	}

	/// <summary>
	/// Every button also gets an Image. The calls become persistent listeners in the order given,
	/// so ButtonNext in Story calls SoundNext before Next.
	/// </summary>
	static Button Btn(GameObject parent, string path, params UnityAction[] calls)
	{
		Button button = Add<Button>(parent, path);
		button.gameObject.AddComponent<Image>();
		foreach (UnityAction call in calls) button.onClick.AddPersistentListener(call);
		return button;
	}

	/// <summary>
	/// Only MainMenu passes open; for every other screen, GetBool on IsOpen reads false until
	/// something sets it.
	/// </summary>
	static Animator Screen(GameObject parent, string path, bool open = false)
	{
		Animator animator = Add<Animator>(parent, path);
		if (open) animator.SetBool("IsOpen", true);
		return animator;
	}

	/// <summary>
	/// Loads every sprite in the folder and takes the first one with that exact name. First throws
	/// InvalidOperationException when none matches, so a language file without a matching sprite
	/// stops the build.
	/// </summary>
	static Sprite Art(string folder, string name)
	{
		return Resources.LoadAll<Sprite>(folder).First(s => s.name == name);
	}

	/// <summary>
	/// Creates two roots: Aplikacija with its store fields and TestStrt, and a separate EventSystem
	/// object with EventSystem and EventTest. Each builder calls it once, after making the buttons
	/// whose lambdas use the result.
	/// </summary>
	static Aplikacija App()
	{
		GameObject go = new GameObject("Aplikacija");
		Aplikacija app = go.AddComponent<Aplikacija>();
		app.rateUrlGooglePlay = "market://details?id=com.example.story";
		app.rateUrlAppStore = "itms-apps://itunes.apple.com/app/id000000000";
		app.moreGamesUrlGooglePlay = "market://search?q=pub:Example+Studio";
		app.moreGamesUrlAppStore = "itms-apps://itunes.apple.com/developer/id000000000";
		go.AddComponent<TestStrt>();
		GameObject events = new GameObject("EventSystem");
		events.AddComponent<EventSystem>();
		events.AddComponent<EventTest>();
		return app;
	}

	static GameObject Canvas(out ScenaControler scena, out MenuManager menu, out LanguageManager language)
	{
		regular = new Font("Regular");
		GameObject canvas = new GameObject("Canvas");
		scena = canvas.AddComponent<ScenaControler>();
		menu = canvas.AddComponent<MenuManager>();
		language = canvas.AddComponent<LanguageManager>();
		language.regularFont = regular;
		language.fallBackFont = new Font("Fallback");
		language.koreanFont = new Font("Korean");
		canvas.AddComponent<AudioSource>();
		return canvas;
	}

	static void Cover(GameObject canvas)
	{
		// When IsOpen turns false, the animator sends GoToNextScene to this same object after 0.5
		// seconds. SendMessage reaches only that object's components, so the
		// AnimationEventController is placed on it. The first false still counts as a change,
		// since the parameter starts unset.
		Add<Animator>(canvas, "Panel/TransitionCover").OnChange("IsOpen", false, 0.5f, "GoToNextScene");
		Node(canvas, "Panel/TransitionCover").AddComponent<AnimationEventController>();
	}

	static GameObject ChapterEntry(GameObject parent, string name)
	{
		// A chapter button sized 300 by 400 with a fixed set of named children; both the main menu
		// scroll and the end menu build one.
		Button entry = Btn(parent, name);
		entry.GetComponent<RectTransform>().sizeDelta = new Vector2(300, 400);
		Add<Image>(entry.gameObject, "Chapter_Img");
		Label(entry.gameObject, "Chapter/Text");
		Add<Image>(entry.gameObject, "Image");
		Add<Image>(entry.gameObject, "ImgLock");
		Add<Slider>(entry.gameObject, "Slider");
		Label(entry.gameObject, "Slider/TextTime");
		Btn(entry.gameObject, "ButtonWatchVideo");
		return entry.gameObject;
	}

	static NativeAdTest NativePrefab(string name)
	{
		GameObject ad = new GameObject(name);
		ad.AddComponent<Image>();
		Node(ad, "Content");
		NativeAdTest native = ad.AddComponent<NativeAdTest>();
		// Engine.Prefab takes the object out of the scene before the build ends, so LoadSceneNow
		// skips the NativeAdTest queued here and it never gets Awake. Only copies made with
		// Instantiate become live.
		Engine.Prefab(ad);
		return native;
	}

	static void MainMenu()
	{
		ScenaControler scena;
		MenuManager menu;
		LanguageManager language;
		GameObject canvas = Canvas(out scena, out menu, out language);
		HelpTest help = canvas.AddComponent<HelpTest>();
		NativeManager native = canvas.AddComponent<NativeManager>();
		// options and app stay null until later in this builder. The button lambdas read them only
		// when clicked, and by then both are set.
		AplicationOptionController options = null;
		Aplikacija app = null;

		string[] languages = Languages();
		Animator start = Screen(canvas, "StartLanguage");
		Language_StartLanguage startTexts = start.gameObject.AddComponent<Language_StartLanguage>();
		startTexts.chooseLanguage = Label(start.gameObject, "Text");
		foreach (string code in languages)
		{
			// Declared before Btn so that the lambda can capture the button's own object. Each
			// loop pass has its own variable, so each button passes itself to SetLanguage.
			GameObject button = null;
			button = Btn(start.gameObject, code, () => options.SetLanguage(button), () => scena.ShowInsertName()).gameObject;
			button.GetComponent<Image>().sprite = Art("Texture/UI", code);
		}

		Animator mainMenu = Screen(canvas, "MainMenu", true);
		Animator insert = Screen(canvas, "InsertName");
		Language_InsertName insertTexts = insert.gameObject.AddComponent<Language_InsertName>();
		insertTexts.insertName = Label(insert.gameObject, "Title");
		Text typed = Label(insert.gameObject, "InputField/Text");
		// typed is the same Text later given to options.inputName, so the OK button passes the
		// very field the options controller holds.
		Btn(insert.gameObject, "OK", () => options.SetName(typed), () => menu.PlayOpenAnimation(mainMenu));

		Animator chapters = Screen(canvas, "Chapters");
		Language_MainMenu menuTexts = mainMenu.gameObject.AddComponent<Language_MainMenu>();
		Btn(mainMenu.gameObject, "Play", () => scena.SetScrollChapters(), () => menu.PlayOpenAnimation(chapters));
		Animator optionsScreen = Screen(canvas, "Options");
		Btn(mainMenu.gameObject, "Options", () => menu.PlayOpenAnimation(optionsScreen));
		scena.btnRemoveAds = Btn(mainMenu.gameObject, "RemoveAds", () => app.RemoveAds());
		menuTexts.removeAds = Label(mainMenu.gameObject, "RemoveAds/Text");
		scena.btnRestore = Btn(mainMenu.gameObject, "Restore", () => app.Restore());
		menuTexts.restore = Label(mainMenu.gameObject, "Restore/Text");
		Btn(mainMenu.gameObject, "MoreGames", () => app.MoreGames());
		Btn(mainMenu.gameObject, "WatchVideo", () => app.PlayVideo());
		Add<Image>(mainMenu.gameObject, "TestON");
		Btn(mainMenu.gameObject, "TestChapter", () => help.SetChapNum());
		Label(mainMenu.gameObject, "TestChapter/Text");
		// Ten test buttons named 0 to 9 under TestCoshka, each with a Text child and each passing
		// its own object to SetNextSceneParam.
		for (int i = 0; i <= 9; i++)
		{
			GameObject button = null;
			button = Btn(mainMenu.gameObject, "TestCoshka/" + i, () => help.SetNextSceneParam(button)).gameObject;
			Label(button, "Text");
		}
		Node(mainMenu.gameObject, "NativeAdsHolder");
		Label(mainMenu.gameObject, "FPS").gameObject.AddComponent<HUDFPS>();

		options = optionsScreen.gameObject.AddComponent<AplicationOptionController>();
		Language_Options optionTexts = optionsScreen.gameObject.AddComponent<Language_Options>();
		options.soundButton = Btn(optionsScreen.gameObject, "Sound", () => options.SetSound()).GetComponent<Image>();
		optionTexts.sound = Label(optionsScreen.gameObject, "Sound/Text");
		options.sprtSoundOn = Art("Texture/UI", "soundOn");
		options.sprtSoundOff = Art("Texture/UI", "soundOff");
		options.btnLanguageHolder = Node(optionsScreen.gameObject, "Languages").transform;
		optionTexts.languages = Label(optionsScreen.gameObject, "Languages/Text");
		// A second set of language buttons under Languages; unlike the ones on the start screen,
		// they only call SetLanguage.
		foreach (string code in languages)
		{
			GameObject button = null;
			button = Btn(optionsScreen.gameObject, "Languages/" + code, () => options.SetLanguage(button)).gameObject;
			button.GetComponent<Image>().sprite = Art("Texture/UI", code);
		}
		options.curentlanguageImage = Add<Image>(optionsScreen.gameObject, "CurrentLanguage");
		Btn(optionsScreen.gameObject, "Rate", () => app.Rate());
		optionTexts.rate = Label(optionsScreen.gameObject, "Rate/Text");
		Btn(optionsScreen.gameObject, "SetName", () => scena.ShowInsertName());
		optionTexts.setName = Label(optionsScreen.gameObject, "SetName/Text");
		options.inputName = typed;

		// The scrollbar is made as a child of ChapterScroll and becomes its horizontal scrollbar.
		// Entries go under Scroll in a row with 20 units of spacing and 10 of left padding.
		Add<ScrollRect>(chapters.gameObject, "ChapterScroll").horizontalScrollbar = Add<Scrollbar>(chapters.gameObject, "ChapterScroll/Scrollbar");
		GameObject scroll = Node(chapters.gameObject, "ChapterScroll/Scroll");
		scroll.AddComponent<Scroll>();
		ScrollManager scrollManager = scroll.AddComponent<ScrollManager>();
		scrollManager.spriteChapterThumb = Resources.LoadAll<Sprite>("Texture/Chapters");
		scrollManager.spriteChapterThumbFree = Art("Texture/UI", "thumbFree");
		scrollManager.spriteChapterThumbLock = Art("Texture/UI", "thumbLock");
		HorizontalLayoutGroup layout = scroll.AddComponent<HorizontalLayoutGroup>();
		layout.spacing = 20;
		layout.padding.left = 10;
		ChapterEntry(scroll, "ButtonEmpty");

		Node(canvas, "NativeAdsMasterHolder/NativeAdsScrollHolder");
		native.nativeCoverPrefab = NativePrefab("NativeCover");
		native.nativeCoverPrefab2 = NativePrefab("NativeCover2");
		native.nativeIconPrefab = NativePrefab("NativeIcon");
		native.currentParent2 = Node(canvas, "Options/NativeAdsHolder").transform;

		Language_PopUpAlert alert = Node(canvas, "PopUpAlert").AddComponent<Language_PopUpAlert>();
		Language_PopUpTemplate template = Node(canvas, "PopUpTemplate").AddComponent<Language_PopUpTemplate>();
		// LanguageManager receives only these six roots. PopUpAlert and PopUpTemplate are empty
		// nodes that carry only their Language component.
		language.arrAllMeniWithLanguage = new[] { start.gameObject, insert.gameObject, mainMenu.gameObject, optionsScreen.gameObject, alert.gameObject, template.gameObject };

		app = App();
		GameObject soundManager = new GameObject("SoundManager");
		soundManager.AddComponent<SoundManager>();
		foreach (string sound in sounds) Add<AudioSource>(soundManager, sound);
		GameObject cms = new GameObject("ZenvirixCMS");
		cms.AddComponent<ZenvirixCMS>();
		cms.AddComponent<NotificationLogic>();
	}

	/// <summary>
	/// Builds one actor under Talk from its name. The tag is Left for Me, Center for any name
	/// starting with Narator and Right otherwise, so Narator_Calendar is Center and Ana is Right.
	/// The Contains checks stack, so one name can get several extras. Actors that are not Anima2D
	/// end with a hidden emotion Image and no rig.
	/// </summary>
	static void Actor(GameObject talk, string name, bool isAnima2D)
	{
		GameObject actor = Node(talk, "Actor_" + name);
		actor.tag = name == "Me" ? "Left" : name.StartsWith("Narator") ? "Center" : "Right";
		// When IsOpen becomes true, this object receives ActorFinishLeftToRigh for Me, or
		// ActorFinishRightToLeft for anyone else, 0.25 seconds later.
		actor.AddComponent<Animator>().OnChange("IsOpen", true, 0.25f, name == "Me" ? "ActorFinishLeftToRigh" : "ActorFinishRightToLeft");
		actor.AddComponent<AnimationEventController>();
		Node(actor, "HolderTexBox/PositionTexBox").transform.localPosition = new Vector3(0, 200, 0);
		Add<Image>(actor, "HolderTexBox/Image");
		Add<Animator>(actor, "HolderTexBox/Cloud");
		if (name == "Narator")
		{
			Add<Animator>(actor, "HolderTexBox/Image/Me");
			Label(actor, "HolderTexBox/Image/Shadow/Frame/Inner/TextShadow").gameObject.AddComponent<TextBoxShadow>();
		}
		if (name.Contains("Clock"))
		{
			Add<Animator>(actor, "HolderTexBox/Image/Shadow/Clock");
			Node(actor, "HolderTexBox/Image/Shadow/Clock/mala");
			Node(actor, "HolderTexBox/Image/Shadow/Clock/velika");
		}
		if (name.Contains("Phone") || name.Contains("SMS"))
			Add<Animator>(actor, "Phone").OnChange("notification", null, 0, null, null, "Notification").OnChange("open", null, 0, null, null, "Open");
		if (name == "Narator_SchoolBell") Add<Animator>(actor, "HolderTexBox/Image/Shadow");
		if (name == "Narator_Calendar") Add<Animator>(actor, "HolderTexBox/Image/CalendarPanel");
		if (name == "Ana") Add<ParticleSystem>(actor, "Money");
		if (!isAnima2D)
		{
			Add<Image>(actor, "emotion").enabled = false;
			return;
		}
		GameObject rig = Node(actor, "AnimaHolder/" + name);
		// The layer order fixes the indices: every ActorEmotion name in declaration order, then
		// Talk, HandInPocket and JasonFaceFeatures. A name not in this list gives GetLayerIndex
		// -1, which SetLayerWeight here ignores.
		rig.AddComponent<Animator>().AddLayers(Enum.GetNames(typeof(GlobalEnum.ActorEmotion)).Concat(new[] { "Talk", "HandInPocket", "JasonFaceFeatures" }).ToArray());
		rig.AddComponent<ActorControl>();
		foreach (string part in clothesParts) Add<SpriteMeshInstance>(rig, "Sprites/" + part);
		foreach (string part in hairParts) Add<SpriteMeshInstance>(rig, "Sprites/Face/" + part);
		Bone2D bone = Add<Bone2D>(rig, "Bones/Head");
		bone.transform.localPosition = new Vector3(0, 150, 0);
		Add<Anima2D.Control>(rig, "Controls/Head").bone = bone;
		if (name == "Layla") Add<SkinnedMeshRenderer>(rig, "Sprites/LaylaScarf").enabled = false;
	}

	static void Story()
	{
		ScenaControler scena;
		MenuManager menu;
		LanguageManager language;
		GameObject canvas = Canvas(out scena, out menu, out language);
		GameObject panel = Node(canvas, "Panel");
		panel.AddComponent<AudioSource>();
		GameObject talk = Node(panel, "Talk");
		Node(talk, "BlackCoverChoiceser").GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 3000);
		Node(talk, "HolderCenter");
		// One actor for each top-level actor element of StoryBook.xml. isAnima2D counts only when
		// it is exactly 1, and a missing attribute throws.
		foreach (XElement actor in book.Elements("actor"))
			Actor(talk, actor.Attribute("name").Value, actor.Attribute("isAnima2D").Value == "1");
		foreach (string pair in new[] { "Me_Steven", "Me_Michael" })
		{
			Animator kiss = Add<Animator>(talk, pair);
			// Each of the modes 1, 2 and 3 sends KissAnimationFinish one second after mode is set
			// to it. Setting the same mode again does nothing, since the Animator ignores an
			// unchanged value.
			for (int mode = 1; mode <= 3; mode++) kiss.OnChange("mode", mode, 1f, "KissAnimationFinish");
			kiss.gameObject.AddComponent<AnimationEventController>();
		}
		Add<Image>(talk, "Flower_Pedro");
		Add<Animator>(talk, "BasketballMoving/Ball");
		foreach (string effect in new[] { "PaperFlaying", "FoundPhoto", "FoundItem", "Unconscious", "Moment" }) Add<Image>(talk, effect);

		// app, textBox and story start out null so the lambdas below can capture them. Each is
		// assigned later in this builder and read only when a button is clicked.
		Aplikacija app = null;
		GameObject share = Node(talk, "MomentShare");
		ShareManager shareManager = share.AddComponent<ShareManager>();
		Image picture = Add<Image>(share, "Pic");
		picture.sprite = Art("Texture/UI", "moment");
		Btn(share, "Share", () => app.SoundClick(), () => shareManager.SetShareDesign(picture));
		share.AddComponent<Language_PopUpShare>().btnShare = Label(share, "Share/Text", "Share");
		// In a story scene, MomentShare is the only object given to LanguageManager.
		language.arrAllMeniWithLanguage = new[] { share };

		TextBox textBox = null;
		StoryManager story = null;
		GameObject box = Node(panel, "TexBox");
		box.AddComponent<Animator>().OnChange("IsOpen", true, 0.15f, "AnimScaleFinish");
		Label(box, "Text");
		textBox = box.AddComponent<TextBox>();
		Btn(panel, "ButtonNext", () => app.SoundNext(), () => textBox.Next());
		Btn(panel, "ButtonEOL", () => textBox.EndOfLine());
		Btn(panel, "Home", () => app.SoundClick(), () => scena.GoToHome());

		Animator choiceser = Add<Animator>(panel, "Choiceser");
		// IsOpen true sends ChoiserAnima 1 at once, then AnswerShow for answers 0 to 3 at 0.2,
		// 0.3, 0.4 and 0.5 seconds. IsOpen false sends ChoiserAnima 2 at once and ChoiceserFinish
		// after 0.3 seconds. Each change of IsOpen cancels the messages still pending from the
		// last change, so closing at 0.35 seconds drops AnswerShow 2 and 3.
		choiceser.OnChange("IsOpen", true, 0f, "ChoiserAnima", 1).OnChange("IsOpen", false, 0f, "ChoiserAnima", 2).OnChange("IsOpen", false, 0.3f, "ChoiceserFinish");
		for (int i = 0; i < 4; i++) choiceser.OnChange("IsOpen", true, 0.2f + 0.1f * i, "AnswerShow", i);
		choiceser.gameObject.AddComponent<AnimationEventController>();
		Add<Image>(choiceser.gameObject, "TextHolder").transform.localPosition = new Vector3(0, 300, 0);
		GameObject hairClothes = Node(panel, "ChoiceserHairClothes");
		hairClothes.AddComponent<Animator>();
		GameObject ok = Btn(hairClothes, "OK", () => app.SoundClick(), () => story.ConfirmChoseAnswer()).gameObject;

		GameObject[] answers = new GameObject[4], hairAnswers = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			// Copies i so that each lambda keeps its own index. Capturing i itself would leave
			// every button reading 4 after the loop, and answers[4] is out of range.
			int n = i;
			answers[i] = Btn(choiceser.gameObject, "Answer" + i, () => app.SoundChoiceser(), () => story.ChoseAnswer(answers[n])).gameObject;
			answers[i].AddComponent<Animator>();
			Label(answers[i], "Text");
			Add<Image>(answers[i], "Thumb/Image");
			// As a third listener, after the selection, each hair or clothes answer also makes the
			// OK button active.
			hairAnswers[i] = Btn(hairClothes, "Answer" + i, () => app.SoundChoiceser(), () => story.SelectAnswerHairClothes(hairAnswers[n]), () => ok.SetActive(true)).gameObject;
			Label(hairAnswers[i], "Image/Text");
			Add<Image>(hairAnswers[i], "Thumb/Image");
		}
		Cover(canvas);

		// The background lives on a separate CanvasBack root. Its three triggers only switch the
		// animator's state, to Center, CenterToLeft or CenterToRight.
		GameObject background = Node(new GameObject("CanvasBack"), "Panel/Background");
		background.AddComponent<Animator>().OnChange("goCenter", null, 0, null, null, "Center")
			.OnChange("goLeftCenter", null, 0, null, null, "CenterToLeft").OnChange("goRightCenter", null, 0, null, null, "CenterToRight");
		Add<Image>(background, "Image1");
		Add<Image>(background, "Image2");

		// App and the story managers come last, after every object whose lambdas read app or
		// story. StoryManager sits on the Aplikacija object and gets the two choice panels, the
		// four answer buttons of each kind and every sprite in Texture/Thumbs.
		app = App();
		story = app.gameObject.AddComponent<StoryManager>();
		story.choiceser = choiceser.gameObject;
		story.choiceserHairClothes = hairClothes;
		story.listBtnAnswers = answers.ToList();
		story.listBtnAnswersHairClothes = hairAnswers.ToList();
		story.listAnswerThumbs = Resources.LoadAll<Sprite>("Texture/Thumbs");
		story._textBox = textBox;
		app.gameObject.AddComponent<ActorManager>();
		app.gameObject.AddComponent<ActionManager>();
	}

	static void EndMenu()
	{
		ScenaControler scena;
		MenuManager menu;
		LanguageManager language;
		GameObject canvas = Canvas(out scena, out menu, out language);
		Cover(canvas);
		GameObject mainMenu = Node(canvas, "MainMenu");
		Language_EndMenu texts = mainMenu.AddComponent<Language_EndMenu>();
		language.arrAllMeniWithLanguage = new[] { mainMenu };
		// The end background starts fully transparent (alpha 0), and the two nodes under B1 and B2
		// start inactive.
		Add<Image>(mainMenu, "BgIntro/Bg_EndStory").color = new Color(1, 1, 1, 0);
		Node(mainMenu, "BgIntro/Bg_EndStory/B1/Zvezide_na_nebu").SetActive(false);
		Node(mainMenu, "BgIntro/Bg_EndStory/B2/Lisce").SetActive(false);
		texts.end = Label(mainMenu, "End");
		// The same chapter entry as in the main menu, here with a ScrolItemChapter on it.
		ChapterEntry(mainMenu, "ButtonEmpty").AddComponent<ScrolItemChapter>();
		Aplikacija app = null;
		Btn(mainMenu, "Home", () => app.SoundClick(), () => scena.GoToHome());
		Btn(mainMenu, "MoreGames", () => app.MoreGames());
		texts.moreGames = Label(mainMenu, "MoreGames/Text");
		Btn(mainMenu, "WatchVideo", () => app.PlayVideo());
		texts.watchVideo = Label(mainMenu, "WatchVideo/Text");
		// As in the other builders, app is set last, before any of the three buttons can be
		// clicked.
		app = App();
	}
}
