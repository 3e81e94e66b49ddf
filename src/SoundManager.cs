/*
 * Keeps one persistent audio object alive across scene loads and plays or stops its named child
 * AudioSources through static methods. Awake removes any duplicate copy, stores the children in
 * static fields and restores the on/off choice saved in PlayerPrefs under "SoundOn". Each play
 * request goes through PlayOnObject, which starts a source only while soundOn is true. Stop
 * requests go through StopOnObject regardless of the setting. After each scene load, and whenever
 * the setting changes, CheckBackgroundMusic enables or disables the AudioSource on the scene's
 * "Canvas" object and on its "Panel" child to match.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// All callers share the static flag and the cached child fields, so the static Play and Stop
/// methods only work after a surviving instance has run Awake.
/// </summary>
public class SoundManager : MonoBehaviour {
  /// <summary>
  /// True when effects and Canvas audio may sound. PlayOnObject and CheckBackgroundMusic read it.
  /// Awake sets it from PlayerPrefs, and SoundOn and SoundOff set it and also persist it.
  /// </summary>
  public static bool soundOn;

  void Awake() {
    // DontDestroyOnLoad runs first so the first instance survives scene changes. A copy placed in
    // a later scene then counts two SoundManagers in its own Awake and destroys itself before it
    // can overwrite the static fields.
    DontDestroyOnLoad(gameObject);
    if (FindObjectsOfType(GetType()).Length > 1) {
      DestroyImmediate(gameObject);
      return;
    }

    // Each child is looked up by its exact name, so every name listed here must exist under this
    // object. The results are stored in static fields so the static methods can reach them without
    // an instance.
    clock = this.transform.FindChild("Clock").gameObject;
    phone = this.transform.FindChild("Phone").gameObject;
    bell = this.transform.FindChild("Bell").gameObject;
    money = this.transform.FindChild("Money").gameObject;
    calling = this.transform.FindChild("Calling").gameObject;
    doorNock = this.transform.FindChild("DoorNock").gameObject;
    doorBell = this.transform.FindChild("DoorBell").gameObject;
    doorOpen = this.transform.FindChild("DoorOpen").gameObject;
    phoneSMS = this.transform.FindChild("PhoneSMS").gameObject;
    writeOnPaper = this.transform.FindChild("WriteOnPaper").gameObject;
    throwPaper = this.transform.FindChild("ThrowPaper").gameObject;
    pistaljka = this.transform.FindChild("Pistaljka").gameObject;
    kosNavijaci = this.transform.FindChild("KosNavijaci").gameObject;
    kiss = this.transform.FindChild("Kiss").gameObject;
    samar = this.transform.FindChild("Samar").gameObject;
    photoCamera = this.transform.FindChild("PhotoCamera").gameObject;
    stoneWindow = this.transform.FindChild("StoneWindow").gameObject;
    autoKocenje = this.transform.FindChild("AutoKocenje").gameObject;
    phoneEndCall = this.transform.FindChild("PhoneEndCall").gameObject;
    clickInterface = this.transform.FindChild("Click_Interface").gameObject;
    clickChoiceser = this.transform.FindChild("Click_Choiceser").gameObject;
    clickNext = this.transform.FindChild("Click_Next").gameObject;

    // Now we turn sound on
    if (PlayerPrefs.HasKey("SoundOn")) {
      // Any stored value other than 0 counts as on. Only the saved flag is applied here and
      // nothing is written back.
      soundOn = PlayerPrefs.GetInt("SoundOn") == 0 ? false : true;
      CheckBackgroundMusic();
    } else {
      // On first run no key exists yet. SoundOn sets the flag and also stores 1, so later launches
      // take the branch above.
      SoundOn();
    }
  }

  private void OnEnable() {
    // The handler is added here and removed in OnDisable so the static sceneLoaded event does not
    // keep calling a disabled or destroyed object.
    SceneManager.sceneLoaded += OnSceneLoaded;
  }

  private void OnDisable() {
    SceneManager.sceneLoaded -= OnSceneLoaded;
  }

  /// <summary>
  /// SceneManager calls this after every load. Only the effects that StopAllEffect covers are
  /// stopped, and then the newly loaded Canvas audio is switched to match soundOn.
  /// </summary>
  void OnSceneLoaded(Scene scene, LoadSceneMode mode) {
    // In case we went back to menu, we want to stop all added sounds
    StopAllEffect();
    CheckBackgroundMusic();
  }

  // BACKGROUND MUSIC
  public static void CheckBackgroundMusic() {
    // GameObject.Find returns the first active object named "Canvas". If there is none, nothing
    // changes. The source is toggled through its enabled flag rather than Play or Stop.
    var bgm = GameObject.Find("Canvas");
    if (bgm != null) {
      bgm.GetComponent<AudioSource>().enabled = soundOn;
      // The Panel child is optional, and so is its AudioSource, so both are checked before use.
      if (bgm.transform.FindChild("Panel") != null) {
        var panelSounds = bgm.transform.FindChild("Panel").GetComponent<AudioSource>();
        if (panelSounds != null) {
          panelSounds.enabled = soundOn;
        }
      }
    }
  }

  /// <summary>
  /// Flips the setting. Whichever branch runs also saves the new value and updates the Canvas
  /// audio.
  /// </summary>
  public static void SoundSwitch() {
    if (soundOn) {
      SoundOff();
    } else {
      SoundOn();
    }
  }
  public static void SoundOff() {
    soundOn = false;
    // Save is called right away, so the choice is already written to storage when this returns.
    PlayerPrefs.SetInt("SoundOn", 0);
    PlayerPrefs.Save();
    CheckBackgroundMusic();
  }
  public static void SoundOn() {
    soundOn = true;
    PlayerPrefs.SetInt("SoundOn", 1);
    PlayerPrefs.Save();
    CheckBackgroundMusic();
  }

  // Puštanje zvuka (tipa SoundAction_Bell)
  public static void SoundAction(string sound) {
    // Maps a sound name to its Play method by exact, case-sensitive match. An unknown name only
    // logs an error.
    switch (sound) {
    case "Clock": PlayClock(); break;
    case "Phone": PlayPhone(); break;
    case "Bell": PlayBell(); break;
    case "Money": PlayMoney(); break;
    case "Calling": PlayCalling(); break;
    case "DoorNock": PlayDoorNock(); break;
    case "DoorBell": PlayDoorBell(); break;
    case "DoorOpen": PlayDoorOpen(); break;
    case "ThrowPaper": PlayThrowPaper(); break;
    case "WriteOnPaper": PlayWriteOnPaper(); break;
    case "PhoneSMS": PlayPhoneSMS(); break;
    case "Pistaljka": PlayPistaljka(); break;
    case "KosNavijaci": PlayKosNavijaci(); break;
    case "Kiss": PlayKiss(); break;
    case "Samar": PlaySamar(); break;
    case "PhotoCamera": PlayPhotoCamera(); break;
    case "StoneWindow": PlayStoneWindow(); break;
    case "AutoKocenje": PlayAutoKocenje(); break;
    case "PhoneEndCall": PlayPhoneEndCall(); break;
    // These three cases use no cached child. Each loads a clip from a Resources path, puts it on
    // the Canvas AudioSource in place of its current clip, and plays it there. Like any other
    // effect, the clip stays silent while soundOn is false.
    case "ClassroomQuiet":
        GameObject.Find("Canvas").GetComponent<AudioSource>().clip = (AudioClip)Resources.Load("Audio/UcionicaTisina"); PlayOnObject(GameObject.Find("Canvas")); break;
    case "PartyMusic":
        GameObject.Find("Canvas").GetComponent<AudioSource>().clip = (AudioClip)Resources.Load("Audio/ZurkaMusic"); PlayOnObject(GameObject.Find("Canvas")); break;
    case "SkolskoDvoriste":
        GameObject.Find("Canvas").GetComponent<AudioSource>().clip = (AudioClip)Resources.Load("Audio/Skolsko dvoriste"); PlayOnObject(GameObject.Find("Canvas")); break;
    default: Debug.LogError("Ne postoji akcija za SoundAction_" + sound); break;
    }
  }
  public static void SoundStopAction(string sound) {
    // Stops an effect by name through its cached child. A name with no case here logs an error and
    // stops nothing.
    switch (sound) {
    case "Clock": StopClock(); break;
    case "Phone": StopPhone(); break;
    case "Bell": StopBell(); break;
    case "Calling": StopCalling(); break;
    case "DoorNock": StopDoorNock(); break;
    case "DoorBell": StopDoorBell(); break;
    case "DoorOpen": StopDoorOpen(); break;
    case "ThrowPaper": StopThrowPaper(); break;
    case "WriteOnPaper": StopWriteOnPaper(); break;
    case "PhoneSMS": StopPhoneSMS(); break;
    case "Pistaljka": StopPistaljka(); break;
    case "KosNavijaci": StopKosNavijaci(); break;
    case "Kiss": StopKiss(); break;
    case "Samar": StopSamar(); break;
    case "PhotoCamera": StopPhotoCamera(); break;
    case "StoneWindow": StopStoneWindow(); break;
    case "AutoKocenje": StopAutoKocenje(); break;
    case "PhoneEndCall": StopPhoneEndCall(); break;
    default: Debug.LogError("Ne postoji akcija za SoundAction_" + sound); break;
    }
  }

  // Zvuci
  private static GameObject clock;
  private static GameObject phone;
  private static GameObject bell;
  private static GameObject money;
  private static GameObject calling;
  private static GameObject doorNock;
  private static GameObject doorBell;
  private static GameObject doorOpen;
  private static GameObject phoneSMS;
  private static GameObject writeOnPaper;
  private static GameObject throwPaper;
  private static GameObject pistaljka;
  private static GameObject kosNavijaci;
  private static GameObject kiss;
  private static GameObject samar;
  private static GameObject photoCamera;
  private static GameObject stoneWindow;
  private static GameObject autoKocenje;
  private static GameObject phoneEndCall;
  /// <summary>
  /// The three click sources have no SoundAction entry. Callers reach them only through
  /// PlayClickInterface, PlayClickChoiceser and PlayClickNext.
  /// </summary>
  private static GameObject clickInterface;
  private static GameObject clickChoiceser;
  private static GameObject clickNext;

  // STOP ALL SOUND EFFECTS
  public static void StopAllEffect() {
    // Only bell, clock, phone and calling are stopped. Any other effect that is already playing
    // carries on through a scene load.
    StopBell();
    StopClock();
    StopPhone();
    StopCalling();
  }

  // FUNKCIJE za svaki zvuk
  // clock
  public static void PlayClock() {
    // PlayOnObject checks soundOn, so this call does nothing while sound is off.
    PlayOnObject(clock);
  }

  public static void StopClock() {
    StopOnObject(clock);
  }

  // phone
  public static void PlayPhone() {
    PlayOnObject(phone);
  }

  public static void StopPhone() {
    StopOnObject(phone);
  }

  // bell
  public static void PlayBell() {
    PlayOnObject(bell);
  }

  public static void StopBell() {
    StopOnObject(bell);
  }

  // money
  public static void PlayMoney() {
    // Money can be started by name through SoundAction, but it can only be stopped by calling
    // StopMoney directly.
    PlayOnObject(money);
  }

  public static void StopMoney() {
    StopOnObject(money);
  }

  // calling
  public static void PlayCalling() {
    PlayOnObject(calling);
  }

  public static void StopCalling() {
    StopOnObject(calling);
  }

  // doorNock
  public static void PlayDoorNock() {
    PlayOnObject(doorNock);
  }

  public static void StopDoorNock() {
    StopOnObject(doorNock);
  }

  // doorBell
  public static void PlayDoorBell() {
    PlayOnObject(doorBell);
  }

  public static void StopDoorBell() {
    StopOnObject(doorBell);
  }

  // doorOpen
  public static void PlayDoorOpen() {
    PlayOnObject(doorOpen);
  }

  public static void StopDoorOpen() {
    StopOnObject(doorOpen);
  }

  // phoneSMS
  public static void PlayPhoneSMS() {
    PlayOnObject(phoneSMS);
  }

  public static void StopPhoneSMS() {
    StopOnObject(phoneSMS);
  }

  // writeOnPaper
  public static void PlayWriteOnPaper() {
    PlayOnObject(writeOnPaper);
  }

  public static void StopWriteOnPaper() {
    StopOnObject(writeOnPaper);
  }

  // throwPaper
  public static void PlayThrowPaper() {
    PlayOnObject(throwPaper);
  }

  public static void StopThrowPaper() {
    StopOnObject(throwPaper);
  }

  // pistaljka
  public static void PlayPistaljka() {
    PlayOnObject(pistaljka);
  }

  public static void StopPistaljka() {
    StopOnObject(pistaljka);
  }

  // kosNavijaci
  public static void PlayKosNavijaci() {
    PlayOnObject(kosNavijaci);
  }

  public static void StopKosNavijaci() {
    StopOnObject(kosNavijaci);
  }

  // kiss
  public static void PlayKiss() {
    PlayOnObject(kiss);
  }

  public static void StopKiss() {
    StopOnObject(kiss);
  }

  // samar
  public static void PlaySamar() {
    PlayOnObject(samar);
  }

  public static void StopSamar() {
    StopOnObject(samar);
  }

  // photoCamera
  public static void PlayPhotoCamera() {
    PlayOnObject(photoCamera);
  }

  public static void StopPhotoCamera() {
    StopOnObject(photoCamera);
  }

  // stoneWindow
  public static void PlayStoneWindow() {
    PlayOnObject(stoneWindow);
  }

  public static void StopStoneWindow() {
    StopOnObject(stoneWindow);
  }

  // autoKocenje
  public static void PlayAutoKocenje() {
    PlayOnObject(autoKocenje);
  }

  public static void StopAutoKocenje() {
    StopOnObject(autoKocenje);
  }

  // phoneEndCall
  public static void PlayPhoneEndCall() {
    PlayOnObject(phoneEndCall);
  }

  public static void StopPhoneEndCall() {
    StopOnObject(phoneEndCall);
  }

  // clickInterface
  public static void PlayClickInterface() {
    // Click sounds follow the same rule as the other effects and stay silent while soundOn is
    // false.
    PlayOnObject(clickInterface);
  }

  public static void StopClickInterface() {
    StopOnObject(clickInterface);
  }

  // clickChoiceser
  public static void PlayClickChoiceser() {
    PlayOnObject(clickChoiceser);
  }

  public static void StopClickChoiceser() {
    StopOnObject(clickChoiceser);
  }

  // clickNext
  public static void PlayClickNext() {
    PlayOnObject(clickNext);
  }

  public static void StopClickNext() {
    StopOnObject(clickNext);
  }

  public static void PlayOnObject(GameObject childSource) {
    // A child without an AudioSource is skipped quietly. A null childSource, as before Awake has
    // filled the fields, fails at GetComponent. Play restarts a source that is already playing, so
    // repeated calls start the clip again from the beginning.
    if (childSource.GetComponent<AudioSource>() != null && soundOn)
      childSource.GetComponent<AudioSource>().Play();
  }

  /// <summary>
  /// Stops the source whether sound is on or off, so an effect started before sound was turned off
  /// can still be stopped.
  /// </summary>
  public static void StopOnObject(GameObject childSource) {
    // The same missing-AudioSource check as in PlayOnObject applies. Stop on a source that is
    // already stopped has no effect.
    if (childSource.GetComponent<AudioSource>() != null)
      childSource.GetComponent<AudioSource>().Stop();
  }

  private static Dictionary<string, int> bc;
  private static Dictionary<string, int> bd;
}
