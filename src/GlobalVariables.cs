/*
 * Static player settings and the single StoryBook, with progress and choices kept in PlayerPrefs.
 * SetStoryBook has to run first: it settles the language, builds and parses the book, applies
 * one-time chapter unlocks, and restores or resets the reading position. The other methods then
 * read or move that book's cursor. Scene branching is stored as NextScene_<scene name> keys, which
 * GetNextScene and GetStartScene read back.
 */
using UnityEngine;
using System.Collections.Generic;

public static class GlobalVariables
{
	public static bool isAppStarted = false;
	public static bool isFirstSceneLoaded;
	
	public static int  isNextScene;
	public static int  isChoserAnima;
	public static string strAnimActor;

	public static string strMyName;
	public static string strMyLanguage;
	public static string strMyChlothes;
	public static string strMyHairstyle;

	public static StoryBook storyBook;
	public static float timeForScrollRefresh = 0.5f;
	public static bool disableGUI;
	public static bool isUnlockAll;

	public static int semafor;
	public static int semaforLimit = 1;
	
	public static void SetStoryBook()
	{
		if(PlayerPrefs.HasKey("choosenLanguage"))
		{
			strMyLanguage = PlayerPrefs.GetString("choosenLanguage");
			// A stored "_hol" or "_el" is replaced by "_usa" and saved again.
			if(strMyLanguage == "_hol" || strMyLanguage == "_el")
			{
				SetMyLanguge("_usa");
			}
		}
		else
		{
			SetMyLanguge("_usa");
		}
		
		storyBook = new StoryBook();
		Parser.ReadXMLBook();

		string currentSceneL12;

		currentSceneL12 = "scene_3";
		// Each "chapterNold" flag is written once. Only on that first run is chapter index 2 or 3
		// unlocked, and only if a branch choice was already saved for scene_3. Later launches skip
		// the block.
		if(!PlayerPrefs.HasKey("chapter2old"))
		{
			PlayerPrefs.SetInt("chapter2old",1);
			PlayerPrefs.Save();
			
			if(PlayerPrefs.HasKey("NextScene_"+currentSceneL12))
			{
				storyBook.SetChaoterUnlockAtIndex(2);
			}
		}
		
		if(!PlayerPrefs.HasKey("chapter3old"))
		{
			PlayerPrefs.SetInt("chapter3old",1);
			PlayerPrefs.Save();
			
			if(PlayerPrefs.HasKey("NextScene_"+currentSceneL12))
			{
				storyBook.SetChaoterUnlockAtIndex(3);
			}
		}

		// Saved progress exists. If "startPart2" is missing, chapter 1 is unlocked and reading
		// restarts at chapter 0 while keeping the saved scene and item indices. PlayerPrefs.GetInt
		// returns 0 for any missing key.
		if(PlayerPrefs.HasKey("currentScene"))
		{
			if(!PlayerPrefs.HasKey("startPart2"))
			{
				PlayerPrefs.SetInt("startPart2",1);
				storyBook.SetChaoterUnlockAtIndex(1);
				storyBook.SetCurrentChapter(0);
			}
			else
			{
				storyBook.SetCurrentChapter(PlayerPrefs.GetInt("currentChapter"));		
			}
			storyBook.SetCurrentScene(PlayerPrefs.GetInt("currentScene"));
			storyBook.SetCurrentStoryItem(PlayerPrefs.GetInt("currentStoryItem"));
			storyBook.SetCurrentAnswerIndex(PlayerPrefs.GetInt("currentAnswer"));
			storyBook.SetCurrentLine(PlayerPrefs.GetInt("currentLine"));
		}
		else
		{
			// First run. ResetStory writes every position key, so the next launch takes the
			// restore branch above.
			PlayerPrefs.SetInt("startPart2",1);
			ResetStory();
		}		
		
		if(PlayerPrefs.HasKey("myname"))
		{	
			strMyName = PlayerPrefs.GetString("myname");
			HelpTest.CheckTestOnBtn();
		}
		else
		{
			SetMyName("Player"); 
		}
		
		if(PlayerPrefs.HasKey("myclothes"))
		{	
			strMyChlothes = PlayerPrefs.GetString("myclothes");
		}
		else
		{
			SetMyClothes("Casual"); 
		}
		
		if(PlayerPrefs.HasKey("myhair"))
		{	
			strMyHairstyle = PlayerPrefs.GetString("myhair");
		}
		else
		{
			SetMyHairstyle("Straight"); 
		}
		strAnimActor = "none";
	}

	/// <summary>
	/// Resets the in-memory cursor and the saved keys together. An answer index of -1 means no
	/// choice has been made.
	/// </summary>
	public static void ResetStory()
	{
		storyBook.SetCurrentChapter(0);
		storyBook.SetCurrentScene(0);
		storyBook.SetCurrentStoryItem(0);
		storyBook.SetCurrentAnswerIndex(-1);
		storyBook.SetCurrentLine(0);

		PlayerPrefs.SetInt("currentChapter",0);
		PlayerPrefs.SetInt("currentScene",0);
		PlayerPrefs.SetInt("currentStoryItem",0);
		PlayerPrefs.SetInt("currentAnswer",-1);
		PlayerPrefs.SetInt("currentLine",0);
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// GetCurrentNumOfChapter can itself call ResetStory. With 4 chapters and currentChapter 5,
	/// everything is reset to 0, and zeros are what get written here.
	/// </summary>
	public static void SaveCurrentProgress()
	{
		PlayerPrefs.SetInt("currentChapter", storyBook.GetCurrentNumOfChapter());
		PlayerPrefs.SetInt("currentScene", storyBook.GetCurrentNumOfScene());
		PlayerPrefs.SetInt("currentStoryItem", storyBook.GetCurrentNumOfStoryItem());
		PlayerPrefs.SetInt("currentAnswer", storyBook.GetCurrentAnswerIndex());
		PlayerPrefs.SetInt("currentLine", storyBook.GetCurrentNumOfLine());
		PlayerPrefs.Save();
		Debug.Log("- "+storyBook.GetCurrentNumOfChapter()+"- "+storyBook.GetCurrentNumOfScene()+" - "+storyBook.GetCurrentNumOfStoryItem()+" - "+storyBook.GetCurrentNumOfLine());
	}
	
	/// <summary>
	/// Does nothing when the chapter is already current. Otherwise, say from 0 to 2, scene, item
	/// and line become 0, the answer becomes -1, the chapter becomes 2, and all of it is saved.
	/// </summary>
	public static void SetChapterStory(int index)
	{
		if(storyBook.GetCurrentNumOfChapter() != index)
		{
			ResetStory();
			storyBook.SetCurrentChapter(index);
			SaveCurrentProgress();
		}
	}

	public static void SetChapterStatus(int index, GlobalEnum.ChapterStatus status)
	{
		PlayerPrefs.SetInt("ChapterStatus_"+index.ToString(), (int)status);
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Returns the stored ChapterStatus as an int (Unlock 0 through Promotion 4), or -1 if that
	/// chapter was never stored.
	/// </summary>
	public static int GetChapterStatus(int index)
	{
		if(PlayerPrefs.HasKey("ChapterStatus_"+index.ToString()))
			return PlayerPrefs.GetInt("ChapterStatus_"+index.ToString());
		else 
			return -1;
	}
	
	/// <summary>
	/// The key comes from the scene being left. The value is only the suffix after "scene_", such
	/// as "21a".
	/// </summary>
	public static void SetNextScene(string toScene)
	{
		PlayerPrefs.SetString("NextScene_"+storyBook.GetCurrentScene().nameScene, toScene);
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// With a saved branch "21a", searches the current chapter for "scene_21a" and returns its
	/// position. If no scene matches, it returns the scene count, which is past the end, so
	/// GetCurrentScene then gives null. Without a saved branch it returns the next index.
	/// </summary>
	public static int GetNextScene()
	{
		int index = storyBook.GetCurrentNumOfScene();
		string sceneName = storyBook.GetCurrentScene().nameScene;
		if(PlayerPrefs.HasKey("NextScene_"+sceneName))
		{
			string scenePart2 = PlayerPrefs.GetString("NextScene_"+sceneName);
			int temp = 0;
			foreach( StoryScene sceneTemp in storyBook.GetCurrentChapter().listStoryScene)
			{
				if(sceneTemp.nameScene == "scene_"+scenePart2)
				{
					return temp;	
				}
				temp++;
			}
			
			return storyBook.GetCurrentChapter().listStoryScene.Count;
		}
		else
		{
			return ++index;
		}
	}
	
	/// <summary>
	/// Applies only to the chapter named "4". Branches "21a" then "23a" give 0, "21b" then "23b"
	/// give 1, and any other saved scene_22a or scene_22b value gives 2. Missing keys fall through
	/// to 0.
	/// </summary>
	public static int GetStartScene()
	{
		if(storyBook.GetCurrentChapter().name == "4")
		{
			string sceneName = "scene_20";
			if(PlayerPrefs.HasKey("NextScene_"+sceneName))
			{
				string scenePart2 = PlayerPrefs.GetString("NextScene_"+sceneName);
				if(scenePart2 == "21a")
				{
					sceneName = "scene_22a";
					if(PlayerPrefs.HasKey("NextScene_"+sceneName))
					{
						string scenePart3 = PlayerPrefs.GetString("NextScene_"+sceneName);
						if(scenePart3 == "23a")
							return 0;
						else
							return 2;
					}
				}
				else if(scenePart2 == "21b")
				{
					sceneName = "scene_22b";
					if(PlayerPrefs.HasKey("NextScene_"+sceneName))
					{
						string scenePart3 = PlayerPrefs.GetString("NextScene_"+sceneName);
						if(scenePart3 == "23b")
							return 1;
						else
							return 2;
					}
				}
			}
		}
		return 0;
	}
	
	/// <summary>
	/// The string "null" skips the search. Sprites are loaded from Texture/&lt;actor.texture&gt; on
	/// every call and matched on the actor name without "_Phone". For example, actor "Guide_Phone"
	/// with "Joy" looks for "Guide_Joy". Narrator names return null without logging.
	/// </summary>
	public static Sprite GetSpriteEmotion(string nameEmo, ActorData actor)
	{
		if(nameEmo != "null")
		{		
			Sprite[] sprites = Resources.LoadAll<Sprite>("Texture/" + actor.texture);
			foreach(Sprite sprite in sprites)
			{
				if(sprite.name == actor.name.Replace("_Phone", string.Empty)+"_"+nameEmo)
				{
					return sprite;
				}
			}
		}
		
		if(actor.name != "Narator" && actor.name != "Narator_Clock")
			Debug.LogError("Ne postoji Emo sa imenom: "+actor.name+"_"+nameEmo+" u tex "+actor.texture);
		
		return null;
	}
	
	/// <summary>
	/// Uses the same "null" sentinel as GetSpriteEmotion, but any miss logs an error.
	/// </summary>
	public static Sprite GetSpriteByName(string name, string pathTexture)
	{
		if(name != "null")
		{		
			Sprite[] sprites = Resources.LoadAll<Sprite>(pathTexture);
			foreach(Sprite sprite in sprites)
			{
				if(sprite.name == name)
				{
					return sprite;
				}
			}
		}
		Debug.LogError("Ne postoji Sprite sa imenom: "+name+" , u tex : "+pathTexture);
		return null;
	}

	public static Sprite GetSpriteFromSpriteArray(Sprite[] sprites, string name)
	{
		if(name != "null")
		{		
			foreach(Sprite sprite in sprites)
			{
				if(sprite.name == name)
				{
					return sprite;
				}
			}
		}
		Debug.LogError("Ne postoji Sprite sa imenom: "+name+" , u zadatoj sliti");
		return null;
	}

	/// <summary>
	/// Returns true only on the first call ever, because the flag it saves makes every later call
	/// return false.
	/// </summary>
	public static bool ShowStartLanguage()
	{
		if(PlayerPrefs.HasKey("isAppStarted"))
		{
			return false;
		}
		
		PlayerPrefs.SetInt("isAppStarted",1);
		PlayerPrefs.Save();
		return true;
	}

	/// <summary>
	/// An empty name is rejected and only logged. CheckTestOnBtn runs after every stored name, just
	/// as on load.
	/// </summary>
	public static void SetMyName(string name)
	{
		if(name != string.Empty)
		{
			strMyName=name;
			PlayerPrefs.SetString("myname", name);
			PlayerPrefs.Save();
			HelpTest.CheckTestOnBtn();
		}
		else
			Debug.LogError("Invalid Format - prazan string");
	}
	
	public static void SetMyLanguge(string language)
	{
		// Contains does a substring test on one joined string, so "_hol" passes because "_hols" is
		// present.
		string listLanguage = "_usa_eng_srb_ru_fr_de_es_pt_ita_tr_pl_el_hols_br_ar_ir_id";
		if(listLanguage.Contains(language))
		{
			strMyLanguage=language;
			PlayerPrefs.SetString("choosenLanguage", language);
			PlayerPrefs.Save();
		}
		else
		{
			Debug.LogError("Jezik --"+language+"-- ne postoji u listi jezika!!!");
		}
			
	}
	
	public static void SetMyClothes(string clothes)
	{
		if(clothes != string.Empty)
		{
			strMyChlothes=clothes;
			PlayerPrefs.SetString("myclothes", clothes);
			PlayerPrefs.Save();
		}
		else
			Debug.LogError("Invalid Format - prazan string");
	}
	
	public static void SetMyHairstyle(string hair)
	{
		if(hair != string.Empty)
		{
			strMyHairstyle=hair;
			PlayerPrefs.SetString("myhair", hair);
			PlayerPrefs.Save();
		}
		else
			Debug.LogError("Invalid Format - prazan string");
	}  
	
	/// <summary>
	/// Moves up to three leading '.' or '!' characters to the end as '.'. For example, "!!Hi"
	/// becomes "Hi..". The length never changes, so index 0 stays valid. The cap of 3 stops an
	/// all-dot string like "...." from cycling forever.
	/// </summary>
	public static void SetTackaForArabian(ref string resultStr)
	{
		if (resultStr.Length > 0)
		{
			int maxTacka = 0;
			while ((resultStr[0] == '.' || resultStr[0] == '!') && maxTacka<3)
			{
				maxTacka++;
				resultStr = resultStr.Remove(0, 1);
				resultStr = resultStr + ".";
			}
		}
	}

    public static string GetDataPath()
    {
        return Application.persistentDataPath;
    }

    public static Texture2D GetTexture2D(string texName)
    {
        return (Texture2D)Resources.Load("Textures/" + texName);
    }
	
}
