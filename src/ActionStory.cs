/*
 * Holds one story action as a function name and its ordered string parameters, parsed from
 * underscore-separated text.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ActionStory  {

	public string function;
	public List<string> listParameter;

	public ActionStory(){
		function = null;
		listParameter = new List<string>();
	}
	public ActionStory(string actionFormat){
		function = null;
		listParameter = new List<string>();
		SetAction (actionFormat);
	}

	/// <summary>
	/// "ChangeClothesOther_Romantic_Steven" gives the function "ChangeClothesOther" and the
	/// parameters "Romantic" and "Steven". Text without an underscore sets only the function and
	/// logs an error. Parameters are appended, so a second call adds to the earlier list.
	/// </summary>
	public void SetAction(string actionFormat){
		if (actionFormat != null && actionFormat != string.Empty) {
			string[] actionParts = actionFormat.Split ('_');
			if (actionParts.Length > 0) {
				function = actionParts [0];
				if (actionParts.Length > 1) {
					for (int i = 1; i < actionParts.Length; i++) {
						listParameter.Add (actionParts [i]);
					}
				} else {
					Debug.LogError ("Action bez parametara: " + actionFormat);
				}
			} else {
				Debug.LogError ("Action invalid format: " + actionFormat);
			}
		} else {
			Debug.LogError ("Action prazana string.");
		}
	}

}
