using UnityEngine;

//Objasnjenje price koje se odigrava za prelaza sa jedne scene na drugu
public class Narator : StoryLine {

	public Narator(){
		type = GlobalEnum.StoryItemType.Narator;
	}
}
