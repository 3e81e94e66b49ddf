/*
 * Keeps the options menu's sound button and language flag in step with SoundManager and the stored
 * language, and stores the player's name. Start applies the saved language by finding the child of
 * btnLanguageHolder that carries its name.
 */
using UnityEngine;
using UnityEngine.UI;

public class AplicationOptionController : MonoBehaviour {

	public Image soundButton;
	public Image curentlanguageImage;
	public Transform btnLanguageHolder;


	public Sprite sprtSoundOn;
	public Sprite sprtSoundOff;

	public Text inputName;

	void Awake () { 
    }

    void Start(){
        SetStartSound();
        SetStartLanguage();
    }

	//--------------------- CHANGE LANGUAGE ----------------//
	public void SetLanguage (GameObject button){
		Debug.Log ("Jezik za namestanje: "+button.name);
		curentlanguageImage.sprite = button.GetComponent<Image> ().sprite;
		// The button's name is the language passed on. The story book's items are cleared
		// afterwards, and this also happens on every Start through SetStartLanguage.
		LanguageManager.Instance.SetChangeLanguageSceneMenu(button.name);

          GlobalVariables.storyBook.ClearAllStoryItems();
    }
    
    private void SetStartLanguage()
    {
        GameObject btn = btnLanguageHolder.FindChild(GlobalVariables.strMyLanguage).gameObject;

        SetLanguage(btn);
    }
    //----------------------------- SOUND ---------------//
    public void SetStartSound(){
		if(!SoundManager.soundOn){
			SetSoundOff();
		}else{
			SetSoundOn();
		}
	}

	public void SetSound(){
		if (SoundManager.soundOn) {
			SetSoundOff ();
		} else {
			SetSoundOn ();
		}
	}

	private void SetSoundOn(){
		SoundManager.SoundOn ();
		soundButton.sprite = sprtSoundOn;
	}

	private void SetSoundOff(){
		SoundManager.SoundOff ();
		soundButton.sprite = sprtSoundOff;
	}

	//---------------------- RATE US ---------------------------//
	public void RateApp(){
	}

	public void SetName(Text txtName){
		GlobalVariables.SetMyName(txtName.text);
	}
}
