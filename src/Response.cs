/*
 * A story line tagged as a response, with index starting at 0.
 */
using UnityEngine;

public class Response : StoryLine {

	public int index;

	public Response(){
		type = GlobalEnum.StoryItemType.Response;
		index = 0;
	}
}
