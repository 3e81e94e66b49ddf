/*
 * Base of all story entries; type tells them apart and defaults to TheEnd.
 */
using UnityEngine;

public class StoryItem {

	public GlobalEnum.StoryItemType type;

	public StoryItem(){
		type = GlobalEnum.StoryItemType.TheEnd;
	}

	public StoryItem(GlobalEnum.StoryItemType type){
		this.type = type;
	}
}
