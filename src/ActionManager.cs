/*
 * Turns story actions, each a function name with string parameters, into calls on the actor
 * manager, story manager, sound manager, shared globals and the scene's background images. Start
 * reads both managers from the object named "Aplikacija", so Start must run before DoAction.
 * Character-animation actions write the animation name into GlobalVariables.strAnimActor before
 * asking ActorManager to animate the current actor.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActionManager : MonoBehaviour {

	public ActorManager _actorManager;
	private StoryManager _storyManager;

	// Use this for initialization
	void Start () {
		_actorManager = GameObject.Find ("Aplikacija").GetComponent<ActorManager>();
		_storyManager = GameObject.Find ("Aplikacija").GetComponent<StoryManager> ();
	}

	/// <summary>
	/// The switch matches the exact, case-sensitive function string. An unknown name is logged and
	/// ignored, and a null name only logs. Each case reads listParameter by position, so an action
	/// with fewer parameters than its case uses throws ArgumentOutOfRangeException.
	/// </summary>
	public void DoAction(ActionStory action){
		if (action.function != null) {
			switch (action.function) {
			case "ChangeClothes": 		
				ChangeClothes (action.listParameter[0]);
				break;
			case "ChangeClothesOther":
				ChangeClothesOther (action.listParameter[0], action.listParameter[1]);
				break;
			case "ChangeHairstyle": 		
				_actorManager.ChangeHairStyle (action.listParameter[0], "Me");
				break;
			case "ChangeHairstyleOther":
				_actorManager.ChangeHairStyle (action.listParameter[0], action.listParameter[1]);
				break;
			case "AnimationActor":
				AnimationActor (action.listParameter [0]);
				_storyManager._textBox.CheckCloud (action.listParameter [0]);
				break;
			case "AnimationActorStop":
				AnimationActor (action.listParameter [0]);
				_actorManager.AnimationActorCurrActor ();
				_storyManager._textBox.CheckCloud (action.listParameter [0]);
				break;
			case "BasketballAnim":
				_storyManager.BallAnimation(action.listParameter[0]);
				break;
			case "BasketBall":
				_storyManager.BallSetActive(action.listParameter[0]);
				break;
			case "PaperAnim":
				_storyManager.PaperAnimation();
				break;
			case "PhotoAnim":
				_storyManager.PhotoAnimation();
				break;
			case "FoundItem":
				_storyManager.FoundItem();
				break;
			case "Unconscios":
				_storyManager.UnconsciousAnimation();
				break;
			case "MomentAnim":
				_storyManager.MomentAnimation();
				break;
			case "MomentAnimShare":
				_storyManager.MomentAnimationShare();
				break;
			case "SoundOn":
				SoundManager.SoundAction(action.listParameter[0]);
				break;
			case "SoundOff":
                SoundManager.SoundStopAction(action.listParameter[0]);
				break;
			case "AnalitcStoryItem":
				// For the parameters "2" and "Key" the logged event is
				// "StortyItem|scene|2|item|Key".
				ZenvirixCMS.Instance.FlurryEvent("StortyItem|scene|"+action.listParameter[0]+"|item|"+action.listParameter[1]);
				break;
			case "NextScene":
				GlobalVariables.SetNextScene(action.listParameter[0]);
				break;
			case "ClockSet":
				// int.Parse throws FormatException on non-numeric text; "ClockSet_10_30" passes 10
				// and 30.
				_actorManager.ClockSet(int.Parse (action.listParameter[0]) , int.Parse (action.listParameter[1]));
				break;
			case "ClockAnima":
				// Only the exact text "On" passes true; any other value passes false.
				_actorManager.AnimationClock(action.listParameter[0] == "On" ? true : false);
				break;
			case "ShowChoiceser":
				_storyManager.ShowChoiceser();
				break;
			case "LightRoom":
				// "On" sets both background images to white; any other value tints them grey, with
				// each channel at 66/255, about 0.26.
				if(action.listParameter[0] == "On"){
					GameObject.Find("CanvasBack/Panel/Background/Image1").GetComponent<Image>().color = Color.white;
					GameObject.Find("CanvasBack/Panel/Background/Image2").GetComponent<Image>().color = Color.white;
				}
				else{
					GameObject.Find("CanvasBack/Panel/Background/Image1").GetComponent<Image>().color = new Color(66f/255f, 66f/255f, 66f/255f);
					GameObject.Find("CanvasBack/Panel/Background/Image2").GetComponent<Image>().color = new Color(66f/255f, 66f/255f, 66f/255f);
				}
				break;
			case "StevenKiss":
				_actorManager.KissAnimation("Steven", action.listParameter[0]);
				break;
			case "MichaelKiss":
				_actorManager.KissAnimation("Michael", action.listParameter[0]);
				break;
			case "PedroFlower":
				_actorManager.FlowerAnimation("Pedro", action.listParameter[0]);
				break;
			default :
				Debug.LogError ("Ne postoji HANDLER za funkciju : "+action.function);
				break;
			}
		} else {
			Debug.Log ("Nema akcije za ovaj deo price!!!");
		}
	}

	private void ChangeClothes(string typeClothe){
		_actorManager.ChangeClothes (typeClothe, "Me");
	}

	private void ChangeClothesOther(string typeClothe, string actor){
		_actorManager.ChangeClothes (typeClothe, actor);
	}

	/// <summary>
	/// The name goes into the shared global first, and ActorManager is asked to animate its current
	/// actor afterwards. AnimationActorStop makes that same request once more after this method
	/// returns.
	/// </summary>
	private void AnimationActor(string anima){
		GlobalVariables.strAnimActor = anima;
		_actorManager.AnimationActorCurrActor ();
	}
}
