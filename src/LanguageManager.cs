/*
 * Keeps every translated UI string in static fields and gives the chosen language to the menu
 * components. SetChangeLanguageSceneMenu runs on Start and again each time the scene with build
 * index 0 loads. It saves the language code through GlobalVariables and stores it in
 * chosenLanguage. RefreshTexts then overwrites the static strings from an XML resource named after
 * that code. Last, each LanguageBase in arrAllMeniWithLanguage gets OnLanguageChange so it can
 * copy the new strings and pick a font through GetFont.
 */
using UnityEngine;
using System.Xml.Linq;
using System.Linq;
using System.Collections.Generic;
using ArabicSupport; 
using UnityEngine.SceneManagement;

public class LanguageManager : MonoBehaviour {

	/// <summary>
	/// Suffix appended to the resource path, so "_eng" loads "XML/Language/Language_eng".
	/// </summary>
	public static string chosenLanguage = "_eng";
	/// <summary>
	/// GetFont tests this with a substring Contains, so a code such as "_ru" matches because it
	/// appears somewhere inside this string.
	/// </summary>
	public static string badLanguages = "_srb_ru_zh_jp_el_ar_pl_tr_ir";
    public static string koreanLanguages = "_ko";

    /// <summary>
    /// English defaults, shown until RefreshTexts replaces them from XML.
    /// </summary>
    public static string soundOn = "Sound ON";
	public static string soundOff = "Sound OFF";
	public static string languages = "Languages";
	public static string rate = "Rate App";
	public static string setName = "Set name";
	public static string removeAds = "Remove Ads";
	public static string restore = "Restore";
	public static string chooseLanguage = "Choose story language:";
	public static string insertName = "Insert name:";
	public static string end = "THE END";
	public static string moreGames ="MORE GAMES";
	public static string watchVideo = "WATCH VIDEO";
    public static string chapter = "Chapter";
    public static string toBeContinue = "To be continue...";
    public static string chapterUnlocked = "Chapter unlocked.";
    public static string teenStory = "Teen Love Story Games for Girls";
    /// <summary>
    /// RefreshTexts never assigns this one, so it keeps its English text in every language.
    /// </summary>
    public static string noVideoAvailable = "No Video Available!";



    public Font regularFont;
    public Font fallBackFont;
    public Font koreanFont;

    public static Dictionary<string, string> dicDugmeJezik;
    public static Dictionary<string, string> dicJezikDugme;

    public GameObject[] arrAllMeniWithLanguage;

    private Vector3 scaleSave;


    public static DataPopUpText[] listPopUpText;


	public static bool languageActive;

    public static bool hasWhiteSpaces = true;



    private static LanguageManager instance;
	/// <summary>
	/// Looks up the scene's LanguageManager on first access and caches it; the lookup runs again
	/// once the cached object is destroyed, because Unity then compares it equal to null.
	/// </summary>
	public static LanguageManager Instance {
		get {
			if (instance == null) {
                instance = FindObjectOfType (typeof(LanguageManager)) as LanguageManager; 
			} 
			return instance;
		}
	}

    void Awake()
    {
        listPopUpText = new DataPopUpText[] 
        { 
            new DataPopUpText("Reset design", "Da li zelite da uklonite dizajn sa nokta?", "Yes", "No"),
            new DataPopUpText("ResetAll design", "Da li zelite da uklonite dizajn sa cele sake?", "Yes", "No"),
            new DataPopUpText("Delete save", "Da li zelite da obrisete save?", "Yes", "No")
        };
    }

	// Use this for initialization
	void Start () {
        SetChangeLanguageSceneMenu(GlobalVariables.strMyLanguage);

    }

    void OnEnable()
    {
        // Paired with the removal in OnDisable, so a disabled or destroyed manager is not called
        // on scene loads.
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    void OnDisable()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // Only the first scene in the build re-applies the language, by running Start again.
        if (scene.buildIndex == 0)
        {
            Start();
        }
    }

	/// <summary>
	/// The order matters: the static strings must be reloaded before the menus are notified,
	/// because OnLanguageChange reads them. Every entry in arrAllMeniWithLanguage needs a
	/// LanguageBase component, or GetComponent returns null and the call throws.
	/// </summary>
	public void SetChangeLanguageSceneMenu(string name)
	{
        GlobalVariables.SetMyLanguge(name);

        chosenLanguage = name;

        RefreshTexts();

        foreach(GameObject go in arrAllMeniWithLanguage)
        {
            go.GetComponent<LanguageBase>().OnLanguageChange();
        }
	}

	public static void RefreshTexts()
	{
		// If no resource exists for the code, the method returns and every string keeps its
		// previous value.
		TextAsset xmlData = (TextAsset)Resources.Load("XML/Language/Language" + chosenLanguage);

		if(xmlData == null)
		{
			return;
		}

		// This parse sits outside the try, so malformed XML throws out of RefreshTexts instead of
		// being logged.
		XElement xmlDoc = XElement.Parse(xmlData.ToString());
		
		// Strings are taken by the position of each child element, not by its name. The XML must
		// list 16 children in exactly this order. If it has fewer, ElementAt throws and the catch
		// below swallows it: the fields already assigned keep their new text and the rest keep
		// their old text.
		IEnumerable<XElement> NBSub = xmlDoc.Elements();
		try
		{
			soundOn = NBSub.ElementAt(0).Value;
			soundOff = NBSub.ElementAt(1).Value;
			languages = NBSub.ElementAt(2).Value;
			rate = NBSub.ElementAt(3).Value;
			setName = NBSub.ElementAt(4).Value;
			removeAds = NBSub.ElementAt(5).Value;
			restore = NBSub.ElementAt(6).Value;
			chooseLanguage = NBSub.ElementAt(7).Value;
			insertName = NBSub.ElementAt(8).Value;
			end = NBSub.ElementAt(9).Value;
			moreGames = NBSub.ElementAt(10).Value;
			watchVideo = NBSub.ElementAt(11).Value;
            chapter = NBSub.ElementAt(12).Value;
            toBeContinue = NBSub.ElementAt(13).Value;
            chapterUnlocked = NBSub.ElementAt(14).Value;
            teenStory = NBSub.ElementAt(15).Value;
			
			
			// Only the "_ar" and "_ir" codes have their text reshaped by ArabicFixer for display.
			if(chosenLanguage == "_ar" || chosenLanguage == "_ir")
			{


				Debug.Log("RadimoFiksaciju Arapskog");
				soundOn = ArabicFixer.Fix(soundOn, false, false);
				soundOff = ArabicFixer.Fix(soundOff, false, false);
				languages = ArabicFixer.Fix(languages, false, false);
				rate = ArabicFixer.Fix(rate, false, false);
				setName = ArabicFixer.Fix(setName, false, false);
				removeAds = ArabicFixer.Fix(removeAds, false, false);
				restore = ArabicFixer.Fix(restore, false, false);
				chooseLanguage = ArabicFixer.Fix(chooseLanguage, false, false);
				insertName = ArabicFixer.Fix(insertName, false, false);
				end = ArabicFixer.Fix(end, false, false);
				moreGames = ArabicFixer.Fix(moreGames, false, false);
				watchVideo = ArabicFixer.Fix(watchVideo, false, false);
				chapter = ArabicFixer.Fix(chapter, false, false);
                toBeContinue = ArabicFixer.Fix(toBeContinue, false, false);
                chapterUnlocked = ArabicFixer.Fix(chapterUnlocked, false, false);
                teenStory = ArabicFixer.Fix(teenStory, false, false);
            }
		}catch
		{
			Debug.Log("Error XML parssing....");
		}


	}

    /// <summary>
    /// Returns myFont unless the chosen code appears in badLanguages, which gives fallBackFont, or
    /// in koreanLanguages, which gives koreanFont. badLanguages is checked first.
    /// </summary>
    public Font GetFont(Font myFont)
    {
        Font resFont = myFont;

        if(badLanguages.Contains(chosenLanguage))
        {
            resFont = fallBackFont;
        }
        else if(koreanLanguages.Contains(chosenLanguage))
        {
            resFont = koreanFont;
        }

        return resFont;
    }
}


/// <summary>
/// Shorthands for GetComponent on a GameObject or Transform; each returns null when the component
/// is absent.
/// </summary>
static class Extensions
{
    public static Animator Animator(this GameObject gameObject)
    {
        return gameObject.GetComponent<Animator>();
    }

    public static TextMesh TextMesh(this GameObject gameObject)
    {
        return gameObject.GetComponent<TextMesh>();
    }

    public static SpriteRenderer SpriteRenderer(this GameObject gameObject)
    {
        return gameObject.GetComponent<SpriteRenderer>();
    }

    public static Animator Animator(this Transform transform)
    {
        return transform.GetComponent<Animator>();
    }
    
    public static TextMesh TextMesh(this Transform transform)
    {
        return transform.GetComponent<TextMesh>();
    }
    
    public static SpriteRenderer SpriteRenderer(this Transform transform)
    {
        return transform.GetComponent<SpriteRenderer>();
    }
}

/// <summary>
/// Title, question and the two button labels for one popup.
/// </summary>
public class DataPopUpText
{
    public string naslov;
    public string pitanje;
    public string buttonNo;
    public string buttonYes;


    /// <summary>
    /// Parameter order is title, question, Yes, No, as Awake passes them.
    /// </summary>
    public DataPopUpText(string naslov_C, string pitanje_C, string buttonYes_C, string buttonNo_C)
    {
        naslov = naslov_C;
        pitanje = pitanje_C;
        buttonNo = buttonNo_C;
        buttonYes = buttonYes_C;
    }
}
