/*
 * A tree of chapters, scenes, story items and lines, plus actor data by name, read through a
 * five-index cursor. The GetCurrent methods walk the cursor down the tree and give null once an
 * index is past its list. The GetNext methods bump one level and reset every level below it.
 * GlobalVariables saves and restores these indices and supplies branch targets for scene changes
 * and the chapter 3 start.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoryBook {
	public List<StoryChapter> listChapter;
	public Dictionary<string, ActorData> dicActorsData;
	
	private int currentChapter;
	private int currentScene;
	private int currentStoryItem;
	private int currentLine;
	/// <summary>
	/// -1 means no answer has been chosen in the current item.
	/// </summary>
	private int currentAnswerIndex=-1;
	
	public StoryBook()
	{
		listChapter =  new List<StoryChapter>();
		dicActorsData = new Dictionary<string, ActorData>();
		currentScene = 0;
	}

	#region Get / Next CURRENT STATE

	/// <summary>
	/// A choice item that already has a selected answer reports Response. Running past the last
	/// item reports TheEnd.
	/// </summary>
	public GlobalEnum.StoryItemType GetCurrentType()
	{
		StoryItem tempItem = GetCurrentStoryItem();
		if(tempItem != null)
		{
			if((tempItem.type ==  GlobalEnum.StoryItemType.Choices ||tempItem.type ==  GlobalEnum.StoryItemType.ChoicesHairClothes) &&
			   ((Choices)tempItem).GetAnswerSelected() != null )
			{
				return GlobalEnum.StoryItemType.Response;
			}
			else
				return GetCurrentStoryItem().type;
		}
		else
			return GlobalEnum.StoryItemType.TheEnd;
	}
	
	
	 public StoryChapter GetCurrentChapter()
	 {
		if(currentChapter < listChapter.Count)
		{
			return listChapter[currentChapter];
		}
		else
		{
			Debug.LogError("currentChapter < listChapter.Count");
			return null;
		}
	 }
	
	public StoryChapter GetNextChapter()
	{
		currentLine = currentStoryItem = 0;
		currentScene = 0;
		currentAnswerIndex = -1;
		currentChapter++;
		return GetCurrentChapter();
	}
	
	/// <summary>
	/// Runs inside every GetCurrentScene. When GetStartScene returns 0, the check simply repeats on
	/// the next call.
	/// </summary>
	public void CheckStartScene()
	{
		if(currentScene == 0 && currentChapter == 3)
			currentScene = GlobalVariables.GetStartScene();
	}
	
	 public StoryScene GetCurrentScene()
	 {
		StoryChapter tempChapter = GetCurrentChapter();
		if(tempChapter != null)
		{
			CheckStartScene();
			if(currentScene < tempChapter.listStoryScene.Count)
			{
				return tempChapter.listStoryScene[currentScene];
			}
			else
			{
				Debug.LogError("currentScene >= listStoryScene.Count");
				return null;
			}
		}
		else
			return null;
	 }

	/// <summary>
	/// GlobalVariables.GetNextScene reads currentScene before it is reassigned here, so the branch
	/// lookup uses the scene being left.
	/// </summary>
	public StoryScene GetNextScene()
	{
		currentLine = currentStoryItem = 0;
		currentAnswerIndex = -1;

		currentScene = GlobalVariables.GetNextScene();
		SetCurrentScene(currentScene);

		return GetCurrentScene();
	}
	
	 StoryItem GetCurrentStoryItem()
	 {
		StoryScene tempScene = GetCurrentScene();
		if(tempScene != null)
		{

			if(currentStoryItem < tempScene.listStoryItems.Count)
			{	
				return tempScene.listStoryItems[currentStoryItem];
			}
			else
			{
				Debug.Log("currentStoryItem >= tempScene.listStoryItems.Count");
				return null;
			}
		}
		else
			return null;
	 }

	public StoryItem GetNextStoryItem()
	{
		currentLine = 0;
		currentStoryItem++;
		currentAnswerIndex = -1;

		return GetCurrentStoryItem();
	}


	/// <summary>
	/// The cast assumes the current item is a Choices item.
	/// </summary>
	public List<Answer> GetListAnswer()
	{
		return ((Choices)GetCurrentStoryItem()).listAnswers;
	}
	
	public Line GetCurrentQuestion()
	{
		return ((Choices)GetCurrentStoryItem()).GetQuestion();
	}
	
  	public Line GetCurrentLine()
	{
		Debug.Log("currentStoryItem: "+currentStoryItem);
		Debug.Log("currentLine: "+currentLine);
		
		StoryItem tempStoryItem = GetCurrentStoryItem();
		if(tempStoryItem != null)
		{		
			if(tempStoryItem.type != GlobalEnum.StoryItemType.Choices && tempStoryItem.type != GlobalEnum.StoryItemType.ChoicesHairClothes)
			{
				if(tempStoryItem.type != GlobalEnum.StoryItemType.Response)
					GlobalVariables.storyBook.SetCurrentAnswerIndex(-1);
				
				if(currentLine < ((StoryLine)tempStoryItem).listLines.Count)
				{
					return ((StoryLine)tempStoryItem).listLines[currentLine];
				}			
			}
        	else
			{
				if(((Choices)tempStoryItem).GetAnswerSelected() != null)
				{
					if(currentLine < ((Choices)tempStoryItem).GetResponse().listLines.Count)
					{
                        return ((Choices)tempStoryItem).GetResponse().listLines[currentLine];
					}
				}
				else if( currentLine ==0)
				{
					return ((Choices)tempStoryItem).GetQuestion();
				}
			}
		}
	
		return null;
	}
	
	public Line GetNextLine()
	{
		currentLine++;
		return GetCurrentLine();
	}
	
	public ActorData GetActorData(string name)
	{
		if(dicActorsData.ContainsKey(name))
		{
			return dicActorsData[name];
		}	
		else
			return null;		
	}
	
	#endregion
		 
	#region GETTERS
	/// <summary>
	/// Going past the last chapter resets the whole story as a side effect, and the returned value
	/// is then 0.
	/// </summary>
	public int GetCurrentNumOfChapter()
	{
		if(currentChapter >= listChapter.Count)
		{
			GlobalVariables.ResetStory();
		}
			
		return currentChapter;
	}
	
	public int GetCurrentNumOfScene()
	{
		return currentScene;
	}
	
	public int GetCurrentNumOfStoryItem()
	{
		return currentStoryItem;
	}
	
	public int GetCurrentNumOfLine()
	{
		return currentLine;
	}
	
	public int GetCurrentAnswerIndex()
	{
		return currentAnswerIndex;
	}
	
	#endregion
	
	#region SETTERS
	
	/// <summary>
	/// Index 0 and a chapter not in the list (-1) are both ignored.
	/// </summary>
	public void SetChaoterUnlock(StoryChapter data)
	{
		int index = listChapter.IndexOf(data);
		if(index > 0)
			SetChaoterUnlockAtIndex(index);
	}
    
    /// <summary>
    /// Only a Lock chapter becomes FreeToUnlock. Memory and PlayerPrefs are updated together, and
    /// an index past the end is ignored.
    /// </summary>
    public void SetChapterFreeToUnlock(int index)
    {
        GlobalEnum.ChapterStatus statusFree = GlobalEnum.ChapterStatus.FreeToUnlock;
        if (index < listChapter.Count)
        {
            if (listChapter[index].state == GlobalEnum.ChapterStatus.Lock)
            {
                listChapter[index].state = statusFree;
                GlobalVariables.SetChapterStatus(index, statusFree);
            }
        }
    }
    
    public void SetChaoterUnlockAtIndex(int index)
    {	
		SetChapterStatus(index, GlobalEnum.ChapterStatus.Unlock);
    }

	void SetChapterStatus(int index, GlobalEnum.ChapterStatus status)
	{
		if(index < listChapter.Count)
		{
			listChapter[index].state = status;		
			GlobalVariables.SetChapterStatus(index, status);
		}		
	}
	
	public void SetCurrentChapter(int current)
	{
		currentChapter = current;
	}
	
	public void SetCurrentScene(int current)
	{
		currentScene = current;
	}
	
	public void SetCurrentStoryItem(int current)
	{
		currentStoryItem = current;
	}
	
	public void SetCurrentLine(int current)
	{
		currentLine = current;
	}
	
	public void SetCurrentAnswerIndex(int current)
	{
		currentAnswerIndex = current;
	}
		
	public List<ActionStory> SetAnswer(int index)
	{
		currentLine = 0;
		currentAnswerIndex = index;
		((Choices)GetCurrentStoryItem()).SetAnswer(index);
		return ((Choices)GetCurrentStoryItem()).GetAnswerSelected().actions;
	}
	#endregion
		
	public void ReadCurrentScene()
	{
		StoryScene currentScene = GetCurrentScene();
		if(currentScene != null)
		{
			Parser.ReadXMLScene(currentScene);
		}
		else
		{	
			Debug.LogError("THE END OF STORY!!!!");		
		}
	}
	

	/// <summary>
	/// Empties every scene's item list but keeps the chapters and scenes themselves.
	/// </summary>
	public void ClearAllStoryItems()
	{
		foreach(StoryChapter chapter in listChapter)
		{
			foreach(StoryScene scene in chapter.listStoryScene)
			{
				scene.listStoryItems.Clear();
			}
		}
	}
	
}
