/*
 * Holds one choice option: its text, tex, its actions, and the index of its Response in
 * Choices.listResponses.
 */
using UnityEngine;
using System.Collections.Generic;
using ArabicSupport;

public class Answer {

	public string                 textAnswer = string.Empty;
	public string                 tex = "null";
	public int                   idResponse = 0;
	public   List<ActionStory>    actions = new List<ActionStory>();
}
