/*
 * Holds one scene's ordered story items with chapter name, scene name and numOfCharacter, which
 * default to "0", "scene" and 1.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoryScene{

	public string nameChapter;
	public string nameScene;
	public int numOfCharacter;
	public List<StoryItem> listStoryItems;


	public StoryScene(){
		nameChapter = "0";
		nameScene = "scene";
		numOfCharacter = 1;
		listStoryItems = new List<StoryItem> ();
	}
}
