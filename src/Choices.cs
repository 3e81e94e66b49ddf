/*
 * Holds a question with its answers and responses and remembers the picked answer. That answer's
 * idResponse selects the response.
 */
using UnityEngine;
using System.Collections.Generic;

public class Choices : StoryItem {
	
	private Answer  selectedAnswer;

	public Line     question;
	public List<Answer> listAnswers;
	public List<Response> listResponses;


	public Choices(){
		question = null;
		selectedAnswer = null;
		listAnswers = new List<Answer> ();
		listResponses = new List<Response> ();
		type = GlobalEnum.StoryItemType.Choices;
	}

	public void SetAnswer (int index){
		SetAnswer(listAnswers [index]);
	}
	public  void SetAnswer (Answer answer){
		selectedAnswer = answer;
	}

	public  Answer GetAnswerSelected(){
		// With no answer set, the story book's current answer index restores one; index 1 selects
		// listAnswers[1]. A negative index leaves the selection null.
		if (selectedAnswer == null && GlobalVariables.storyBook.GetCurrentAnswerIndex() >=0) {
			SetAnswer (GlobalVariables.storyBook.GetCurrentAnswerIndex());
		}
		return selectedAnswer;
	}

	public int GetAnswerIndex(){
		try{
			return listAnswers.IndexOf (selectedAnswer);
		}catch{
			return -1;
		}
	}

	/// <summary>
	/// Reads the stored answer directly, so SetAnswer or GetAnswerSelected must run first. An
	/// idResponse of 2 returns listResponses[2].
	/// </summary>
	public Response GetResponse(){
		int index = selectedAnswer.idResponse;
		return listResponses [index];
	}

	public Line GetQuestion(){
		return question;
	}
}
