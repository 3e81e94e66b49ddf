/*
 * A story item that holds lines. Subclasses such as Narator replace type after this constructor
 * runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoryLine : StoryItem {

	public List<Line>                 listLines;

	public StoryLine(){
		listLines = new List<Line> ();
		type = GlobalEnum.StoryItemType.StoryLine;
	}
}
