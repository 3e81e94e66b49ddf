/*
 * Forwards short calls with int or string arguments to the scene controller, story manager, actor
 * manager, sound manager and globals. The story and actor managers are looked up only outside
 * MainMenu and scenes whose names contain "EndMenu", so the methods that use them work only in the
 * other scenes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AnimationEventController : MonoBehaviour {


	private ScenaControler    _scenaControler;
	private StoryManager      _storyManager;
	private ActorManager      _actorManager;

	// Use this for initialization
	void Start () {
		_scenaControler = GameObject.Find("Canvas").GetComponent<ScenaControler>();

		if(SceneManager.GetActiveScene().name != "MainMenu" && !SceneManager.GetActiveScene().name.Contains("EndMenu")){
			_storyManager   = GameObject.Find ("Aplikacija").GetComponent<StoryManager>();
			_actorManager   = GameObject.Find ("Aplikacija").GetComponent<ActorManager>();
		}
	}

	public void GoToNextScene(){
		// A value of 2 goes to the end menu, 1 goes to the next scene, and any other value goes
		// home.
		if (GlobalVariables.isNextScene == 2) {
			_scenaControler.GoToEndMenuAfterAnim();
		} else if(GlobalVariables.isNextScene == 1){
            _scenaControler.GoToNextSceneAfterAnima();
        }else {
			_scenaControler.GoToHomeAfterAnim();
		}
	}

	/// <summary>
	/// Here only "Actor_Me" repositions the text box; in ActorFinishRightToLeft only the other
	/// actors do. An object named "Choiceser" is ignored in both.
	/// </summary>
	public void ActorFinishLeftToRigh(){
		Transform actor = this.gameObject.transform;
		if (actor != null && this.gameObject.name != "Choiceser") {
			if (actor.name == "Actor_Me") {
				_storyManager._textBox.SetPosition (actor);
			} else {
				Debug.Log ("-+-" + actor.name + " izlazi sa scene");
			}
		}
	}

	public void ActorFinishRightToLeft(){
		Transform actor = this.gameObject.transform;
		if (actor != null && this.gameObject.name != "Choiceser") {
			if (actor.name != "Actor_Me") {
				_storyManager._textBox.SetPosition (actor);
			} else {
				Debug.Log ("-+-" + actor.name + " izlazi sa scene");
			}
		}
	}

	public void AnswerShow(int i){
		_storyManager.AnswerAnimation (i);
	}

	public void SetActiveCurrentActor(int isShow){
		// 1 shows the current actor; any other value hides it.
		_actorManager.ShowCurrentActor (isShow == 1 ? true : false);
	}

	public void SoundOn(string clip){
		SoundManager.SoundAction (clip);
	}

	public void ChoiceserFinish(){
		_actorManager.CheckFinishChoiceser ();
	}

	public void KissAnimationFinish(){
		_storyManager._textBox.Next ();
	}

	public void ChoiserAnima(int flag){
		GlobalVariables.isChoserAnima = flag;
	}
}
