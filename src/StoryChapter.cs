/*
 * Holds a chapter's scenes plus a name, a state and two link strings. A new chapter is named "0"
 * and locked.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoryChapter {

	public List<StoryScene> listStoryScene;
	public string name;
	public GlobalEnum.ChapterStatus state;
	public string linkios;
	public string linkgp;
	public StoryChapter(){
		listStoryScene = new List<StoryScene>();
		name = "0";
		state = GlobalEnum.ChapterStatus.Lock;
		linkios = string.Empty;
		linkgp = string.Empty;
	}
}
