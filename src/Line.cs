/*
 * Holds one spoken line: its text, the speaker (default "me"), the emotion (default Neutral) and
 * the actions to run.
 */
using UnityEngine;
using System.Collections.Generic;
using ArabicSupport;

public class Line {

	public string           textLine = string.Empty;
	public string           actor= "me";
	public GlobalEnum.ActorEmotion emotion = GlobalEnum.ActorEmotion.Neutral;
	public List<ActionStory> actions = new List<ActionStory>();
}
