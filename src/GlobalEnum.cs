/*
 * Enum types for chapter state, story item kind, actor emotion, actor kind and hair style. Also a
 * helper that maps an enum member's name to its position among the names.
 */
using UnityEngine;
using System;

public static class GlobalEnum
{
	/// <summary>
	/// Compares against Enum.GetNames in declaration order. GetEnumType("Joy",
	/// typeof(ActorEmotion)) returns 1. An unknown name logs an error and returns the name count,
	/// which is 8 for ActorEmotion, one past the last valid position.
	/// </summary>
	public static int GetEnumType(string type, Type enumType)
	{
		string[] arrayOfAnswer = Enum.GetNames(enumType); 
		int index = 0;
		foreach(string tempType in arrayOfAnswer)
		{
			if(tempType == type)
			{
				return index;
			}
			index++;
		}
		UnityEngine.Debug.LogError("GetEnumType : _"+type+"_");
		return index;
	}
	
	public enum ChapterStatus
	{
		Unlock,
        FreeToUnlock,
		Lock,
        End,
        Promotion
	};
	
	public enum StoryItemType
	{
		Narator,
		StoryLine,
		Choices,
		Response,
		ChoicesHairClothes,
		TheEnd
	};
	
	public enum ActorEmotion
	{
		Neutral,
		Joy,
		Surprise,
		Contempt,
		Sadness,
		Anger,
		Disgust,
		Fear
	};
	
	public enum ActorType
	{
		Narator,
		Me,
		Other
	};
	
	public enum HairType
	{
	Straight, 
	Braid, 
	Curls, 
	Ponytail 
	};
	
}
