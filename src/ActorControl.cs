/*
 * Drives one rigged 2D character's Animator: emotion changes, fading single layers for talking and
 * hand in pocket, and hair and clothing meshes loaded from Resources. Emotion state is the pair
 * emoCurrent and emoToChange. Characters flagged isMan blend emotion layers by weight in a
 * coroutine, and the others fire Animator triggers. The talk and hand fades share singleLayer and
 * singleLayerSpeed. Static test helpers keep one instance as the shown test actor.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using Anima2D;

public class ActorControl : MonoBehaviour {

	private GlobalEnum.ActorEmotion emoCurrent;
	private GlobalEnum.ActorEmotion emoToChange;

	/// <summary>
	/// Start sets this only for objects named "Duncan" or "Jason". It selects layer blending in
	/// ChangeEmotion and enables HandInPocket.
	/// </summary>
	public bool isMan = false;

	private Animator anim;
	private Vector3 startPosition;
	//---------------TEST ACTORS -----------------//
	public static ActorControl tempTestActor = null;
	private static Transform holderCenter;
	private bool isTalk = false;
	//-------------------END--------------------//

	// Pojedinacni layer za talk i draty. 
	private string singleLayer = "none";
	private float singleLayerSpeed = 1f;

	void Awake () {
		anim = GetComponent<Animator>();
		startPosition = transform.localPosition;
	}

	void Start () {
		if (gameObject.name == "Duncan") {
			isMan = true;
			SetEmoLayer ("JasonFaceFeatures", 0);
		}
		else if(gameObject.name == "Jason"){
			isMan = true;
			SetEmoLayer ("JasonFaceFeatures", 1);
		}
	}

	public void ResetLocalPosition(){
		transform.localPosition = startPosition;
	}

	/// <summary>
	/// The requested emotion becomes the target and the old target becomes current. Going from Joy
	/// toward Surprise snaps Joy to weight 1, then fades Joy down while Surprise rises. Requesting
	/// the present target starts no fade.
	/// </summary>
	public void ChangeEmotion (GlobalEnum.ActorEmotion tempEmo){
		if (isMan) {
			// A running crossfade is stopped first so that two blends never fight over the same
			// layers, and its end weights are set at once.
			StopCoroutine ("ChangeEmotionWeightSmooth");
			// The interrupted fade's layers jump to where it was heading: the old current goes to
			// 0 and the old target to 1. Neutral has no layer and is skipped.
			if (emoCurrent != GlobalEnum.ActorEmotion.Neutral) SetEmoLayer (emoCurrent.ToString (), 0);
			if (emoToChange != GlobalEnum.ActorEmotion.Neutral) SetEmoLayer (emoToChange.ToString (), 1);
			emoCurrent = emoToChange;
			emoToChange = tempEmo;
			if (emoCurrent != emoToChange) {
				StartCoroutine ("ChangeEmotionWeightSmooth");
			}
		} else {
			emoCurrent = emoToChange;
			emoToChange = tempEmo;
			if(emoCurrent != emoToChange){
				// Leaving any emotion other than Neutral, Joy or Surprise fires "From", then the
				// new emotion's trigger 0.1 s later. Leaving those three fires one trigger.
				if(emoCurrent != GlobalEnum.ActorEmotion.Neutral && emoCurrent != GlobalEnum.ActorEmotion.Joy && emoCurrent != GlobalEnum.ActorEmotion.Surprise){
					anim.SetTrigger("From");
					Invoke("SetTriggerAfter", 0.1f);
				}
				else{
					anim.SetTrigger(emoToChange.ToString());
				}
			}
		}
	}
	private void SetTriggerAfter(){
		anim.SetTrigger(emoToChange.ToString());
	}

	/// <summary>
	/// Weights move 1.5 per second, so a full blend takes about two thirds of a second. Each
	/// "Transition" trigger fires only on the first frame. When one side is Neutral its weight
	/// stays fixed, and the loop ends once the other side passes its bound.
	/// </summary>
	IEnumerator ChangeEmotionWeightSmooth(){
		bool firstFrame = true;
		float wCurrent = 1f;
		float wToChange = 0;
		while (wToChange < 1.01f && wCurrent > -0.01f) {
			if(emoToChange != GlobalEnum.ActorEmotion.Neutral){
				SetEmoLayer(emoToChange.ToString(), wToChange);
				wToChange += Time.deltaTime * 1.5f;
				if(firstFrame){
					anim.SetTrigger("Transition" + emoToChange.ToString());
				}
			}
			if(emoCurrent != GlobalEnum.ActorEmotion.Neutral){
				SetEmoLayer(emoCurrent.ToString(), wCurrent);
				wCurrent -= Time.deltaTime * 1.5f;
				if(firstFrame){
					anim.SetTrigger("Transition" + emoCurrent.ToString());
				}
			}
			firstFrame = false;
			yield return null;
		}
		yield return null;
	}

	private void SetEmoLayer(string layerName, float w){
		int layerIndex = anim.GetLayerIndex(layerName);
		anim.SetLayerWeight(layerIndex , w);
	}
	private float GetEmoLayer(string layerName){
		int layerIndex = anim.GetLayerIndex(layerName);
		return anim.GetLayerWeight (layerIndex);
	}

	/// <summary>
	/// Returns the position of type within Enum.GetNames. An unknown name is logged and returns the
	/// number of names, one past the last index.
	/// </summary>
	public static int GetEnumType(string type, Type enumType){
		string[] temp = Enum.GetNames (enumType);
		int n = 0;
		foreach (string str in temp) {
			if(str == type) return n;
			n++;
		}
		Debug.LogError ("GetEnumType : _" + type + "_");
		return n;
	}
	/// <summary>
	/// Both fades start from the layer's present weight and move at 0.5 × singleLayerSpeed per
	/// second. The layer name is read from singleLayer on every frame, so changing that field
	/// redirects a running fade.
	/// </summary>
	IEnumerator ChangeSingleWeightSmoothON(){
		float w = GetEmoLayer(singleLayer);
		while (w < 1.01f) {
			SetEmoLayer (singleLayer, w);
			w += Time.deltaTime * 0.5f * singleLayerSpeed;
			yield return null;
		}
		yield return null;
	}
	IEnumerator ChangeSingleWeightSmoothOFF(){
		float w = GetEmoLayer(singleLayer);
		while (w > -0.01f) {
			SetEmoLayer (singleLayer, w);
			w -= Time.deltaTime * 0.5f * singleLayerSpeed;
			yield return null;
		}
		yield return null;
	}

	/// <summary>
	/// A speed of 4 gives 2 weight per second, about half a second for a full fade. Asking to talk
	/// while the target emotion is Surprise fades the Talk layer out instead.
	/// </summary>
	public void Talk (bool isOn){
		singleLayerSpeed = 4;
		singleLayer = "Talk";
		if (isOn && emoToChange != GlobalEnum.ActorEmotion.Surprise) {
			StopCoroutine ("ChangeSingleWeightSmoothON");
			StopCoroutine ("ChangeSingleWeightSmoothOFF");
			StartCoroutine ("ChangeSingleWeightSmoothON");
		} 
		else {
			StopCoroutine ("ChangeSingleWeightSmoothOFF");
			StopCoroutine ("ChangeSingleWeightSmoothON");
			StartCoroutine ("ChangeSingleWeightSmoothOFF");
		}			
	}
	/// <summary>
	/// Uses the last singleLayerSpeed set: 1 at first, 4 after any Talk call.
	/// </summary>
	public void HandInPocket (){
		if (isMan) {
			singleLayer = "HandInPocket";
			StopCoroutine ("ChangeSingleWeightSmoothON");
			StartCoroutine ("ChangeSingleWeightSmoothON");
		}
	}

	public void SetHair(string hairName){
		string hair = "0" + hairName;
		SetHairPart("HairBack", hair);
		SetHairPart("HairLocks", hair);
		SetHairPart("HairBangs", hair);
		SetHairPart("HairFixed", hair);
	}

	private void SetHairPart(string part, string index){
		SpriteMesh temp = Resources.Load<SpriteMesh> ("Anima2D/Me/Meshes/" + part + index);
		SpriteMeshInstance spriteMeshInstance = transform.FindChild ("Sprites/Face/"+part).GetComponent<SpriteMeshInstance>();
		spriteMeshInstance.spriteMesh = temp;
		spriteMeshInstance.sortingLayerName = "Anima_Me";
	}

	public void SetClothes (string clothes){
		SetClothesPart ("JacketBack", clothes);
		SetClothesPart ("Jacket", clothes);
		SetClothesPart ("Body", clothes);
		SetClothesPart ("ArmR", clothes);
		SetClothesPart ("ArmL", clothes);
		SetClothesPart ("Belt", clothes);
		SetClothesPart ("Bottom", clothes);
		SetClothesPart ("Necklace", clothes);
		SetClothesPart ("Bow", clothes);
	}

	/// <summary>
	/// Clothes "Romantic" loads, for example, "Anima2D/Me/Meshes/JacketRomantic". A missing child
	/// is caught and logged, so the other parts of SetClothes still run.
	/// </summary>
	private void SetClothesPart (string part, string index){
		try{
		SpriteMesh temp = Resources.Load<SpriteMesh> ("Anima2D/Me/Meshes/" + part + index);
		SpriteMeshInstance spriteMeshInstance = transform.FindChild ("Sprites/"+part).GetComponent<SpriteMeshInstance>();
		spriteMeshInstance.spriteMesh = temp;
		spriteMeshInstance.sortingLayerName = "Anima_Me";
		}catch{
			Debug.LogError("SetClothesPart( " + part + ", " + index + ")");
		}
	}

	//---------------TESTING ACTORS --------------------//

	public void SetTestActor(){
		// Only one test actor is shown at a time: the previous actor's grandparent RectTransform
		// moves to x 1000, and this one's is centred.
		if (holderCenter == null) {
			holderCenter = GameObject.Find ("Canvas/Panel/Talk/HolderCenter").transform;
		}
		if (tempTestActor != null) {
			RemoveTestActor(tempTestActor);
		}
		tempTestActor = this;
		(tempTestActor.transform.parent.parent).GetComponent<RectTransform> ().pivot = new Vector2 (0.5f, 0.5f);
		(tempTestActor.transform.parent.parent).GetComponent<RectTransform>().anchoredPosition = new Vector2 (0, 0);
		tempTestActor.RefreshTalk ();
	}
	private void RemoveTestActor(ActorControl ac){
		(ac.transform.parent.parent).GetComponent<RectTransform>().anchoredPosition = new Vector2 (1000, 0);
	}

	public void SetTestHair(Button b){
		SetHair (b.name);
	}
	public void SetTestEmo(Button b){
		if (tempTestActor != null) {
			tempTestActor.ChangeEmotion ((GlobalEnum.ActorEmotion)GlobalEnum.GetEnumType (b.name, typeof(GlobalEnum.ActorEmotion)));
		}
	}
	public void SetTestClothes(Button b){
		switch (b.name) {
		case "1": 
			SetClothes("Default");
			break;
		case "2":
			SetClothes("Romantic");
			break;
		case "3":
			SetClothes("Emo");
			break;
		case "4":
			SetClothes("Casual");
			break;
		}
	}
	public void TestTalk(Button b){
		// A button with any green means talk is off. A press turns talk on and paints the button
		// red, and the next press turns talk off and paints it green.
		if (b.image.color.g > 0) {
			isTalk = true;
			b.image.color = Color.red;
		} else {
			isTalk = false;
			b.image.color = Color.green;
		}
		RefreshTalk ();
	}
	public void RefreshTalk(){
		if (isTalk) {
			tempTestActor.Talk (true);
		} else {
			tempTestActor.Talk (false);
		}
	}


}
