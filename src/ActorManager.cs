/*
 * Drives the on-screen characters of a dialogue scene. Start maps each actor name in the story
 * data to a child "Actor_<name>" under Canvas/Panel/Talk, applies any stored clothes and hair,
 * then hides every actor. SetActor runs for each dialogue line: it shows one actor, hides the
 * rest, pans the background according to that actor's tag, and sets its emotion. Extra one-shot
 * effects are requested by writing GlobalVariables.strAnimActor, which AnimationActor reads and
 * then resets. Most methods read currentActor, so an actor must be shown before
 * GetCurrentActor-based calls, which otherwise hit a null actor.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using ArabicSupport;

public class ActorManager : MonoBehaviour
{
    public List<Sprite[]> tex_Actor;
    /// <summary>
    /// Maps an actor name from the story data to its scene object. It is filled in Start, and only
    /// names whose "Actor_&lt;name&gt;" child exists are added.
    /// </summary>
    private Dictionary<string, GameObject> dicActors;
    
    /// <summary>
    /// Holds the name last passed to ShowActor. "none" matches no key, so GetCurrentActor returns
    /// null until an actor is shown.
    /// </summary>
    string currentActor = "none";
    /// <summary>
    /// Holds the dicActors key of the actor whose thought cloud "SelfCloud" opened, so that
    /// "SelfCloudStop" can close it later.
    /// </summary>
    string actorCloud = "Me";

    //Promene za animcije (pojedinacne)
    string actor = "none";
    /// <summary>
    /// Holds a pending kiss or flower request. While actor is "none", nothing is pending and
    /// CheckFinishChoiceser does nothing.
    /// </summary>
    string animMode = "none";

    MenuManager _menuManager;
    /// <summary>
    /// Holds the actor hidden by ShowCurrentActor(false), which ShowCurrentActor(true) shows again.
    /// </summary>
    string lastShowActor = "none";

    Animator anim_backgound;

    StoryManager _storyManager;

    /// <summary>
    /// Finds the collaborators by fixed scene paths. Awake runs before Start, so _menuManager is
    /// already set when Start calls CloseAll.
    /// </summary>
    void Awake()
    {
        _menuManager = GameObject.Find("Canvas").GetComponent<MenuManager>();
        anim_backgound = GameObject.Find("CanvasBack/Panel/Background").GetComponent<Animator>();
        _storyManager = GameObject.Find("Aplikacija").GetComponent<StoryManager>();

    }

    // Use this for initialization
    void Start()
    {
        dicActors = new Dictionary<string, GameObject>();
        Transform root = GameObject.Find("Canvas/Panel/Talk").transform;

        // A name without a matching child only logs a warning. SetActor then logs it as unknown,
        // while the other dictionary lookups throw.
        foreach (string actorName in GlobalVariables.storyBook.dicActorsData.Keys)
        {
            Transform searchActor = root.FindChild("Actor_" + actorName);

            if (searchActor != null)
            {
                dicActors.Add(actorName, searchActor.gameObject);
                // Only values that differ from "Default" clothes and "Straight" hair are applied,
                // and the prefab's own look is kept otherwise.
                if (GlobalVariables.storyBook.dicActorsData[actorName].clothes != "Default")
                {
                    this.ChangeClothes(GlobalVariables.storyBook.dicActorsData[actorName].clothes, actorName);
                }

                if (GlobalVariables.storyBook.dicActorsData[actorName].hair != "Straight")
                {
                    this.ChangeHairStyle(GlobalVariables.storyBook.dicActorsData[actorName].hair, actorName);
                }
            }
            else
            {
                Debug.LogWarning("Nema ga odgovarajuci actor : _" + actorName + "_");
            }
        }

        // ShowActor("none") matches no key, so every actor plays its stop animation and starts
        // hidden.
        CloseAll();

        //preset clothes
        ChangeClothes(GlobalVariables.strMyChlothes, "Me");
        ChangeHairStyle(GlobalVariables.strMyHairstyle, "Me");
        // If a Me_Michael or Me_Steven object is present, the matching actor gets the player's
        // look; Me_Michael is checked first.
        if (GameObject.Find("Canvas/Panel/Talk/Me_Michael") != null)
        {
            ChangeClothes(GlobalVariables.strMyChlothes, "MeMichael");
            ChangeHairStyle(GlobalVariables.strMyHairstyle, "MeMichael");
        }
        else if (GameObject.Find("Canvas/Panel/Talk/Me_Steven") != null)
        {
            ChangeClothes(GlobalVariables.strMyChlothes, "MeSteven");
            ChangeHairStyle(GlobalVariables.strMyHairstyle, "MeSteven");
        }
        
    }

    public void CloseAll()
    {
        ShowActor("none");
    }

    /// <summary>
    /// Plays the open animation on the actor whose key equals name. Every other actor gets the stop
    /// animation plus AnimationActorStop, so a name that is not a key hides all of them.
    /// </summary>
    public void ShowActor(string name)
    {
        
        foreach (string actorName in dicActors.Keys)
        {
            if (name == actorName)
            {
                bool isAnimaNew = _menuManager.PlayOpenSingleAnimaton(dicActors[actorName].GetComponent<Animator>());
                
                // When the open call returns false, the text box is set to full scale right away.
                // Otherwise StopTextBoxAnimation stops its animator 0.05 s later.
                if (!isAnimaNew)
                {
                    Debug.Log("!!!!!!!!!! _storyManager._textBox.AnimScaleFinish()");
                    _storyManager._textBox.AnimScaleFinish();
                    _storyManager._textBox.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                }
                else
                {
                    StartCoroutine("StopTextBoxAnimation");
                }

            }
            else
            {
                _menuManager.PlayStopSingleAnimaton(dicActors[actorName].GetComponent<Animator>());
                AnimationActorStop(dicActors[actorName].transform);
            }
        }
        currentActor = name;
    }

    /// <summary>
    /// Waits 0.05 s after the actor opens before stopping the text box animator.
    /// </summary>
    IEnumerator StopTextBoxAnimation()
    {
        yield return new WaitForSeconds(0.05f);
        _menuManager.PlayStopSingleAnimaton(_storyManager._textBox.GetComponent<Animator>());
    }

    /// <summary>
    /// An exception anywhere in this chain, such as a missing data entry or a missing child path,
    /// is caught and logged with the actor name instead of propagating.
    /// </summary>
    public void SetActor(Line _line)
    {       
        try
        {

            if (dicActors.ContainsKey(_line.actor))
            {                
                ShowActor(_line.actor);
                BackgroundSet(_line.actor);

                // Names containing "Narator" are only shown and get a background pan, with no
                // emotion set.
                if (!_line.actor.Contains("Narator"))
                {
                    if (GlobalVariables.storyBook.dicActorsData[_line.actor].isAnima2D)
                    {

                        // For 2D-animated actors, the ActorControl under AnimaHolder/<name>
                        // switches the emotion and starts talking. CurrentActorStopTalk ends the
                        // talking later.
                        ActorControl ac = dicActors[_line.actor].transform.FindChild("AnimaHolder/" + _line.actor).GetComponent<ActorControl>();
                        ac.ChangeEmotion(_line.emotion);
                        ac.Talk(true);
                    }
                    else
                    {
                        Sprite setEmotion = GlobalVariables.GetSpriteEmotion(_line.emotion.ToString(), GlobalVariables.storyBook.dicActorsData[_line.actor]);

                        // Unity's object-to-bool check treats a missing sprite as false. The image
                        // is then hidden, so an earlier emotion sprite does not stay visible.
                        if (setEmotion)
                        {
                            dicActors[_line.actor].transform.FindChild("emotion").GetComponent<Image>().enabled = true;
                            dicActors[_line.actor].transform.FindChild("emotion").GetComponent<Image>().sprite = setEmotion;
                        }
                        else
                        {
                            dicActors[_line.actor].transform.FindChild("emotion").GetComponent<Image>().enabled = false;
                        }
                    }
                }
            }
            else
            {
                Debug.LogError("Ne postoji actor : -" + _line.actor + "-");
            }
        }
        catch
        {
            Debug.LogError("GLUMAC GRESAN: " + _line.actor);
        }


    }

    /// <summary>
    /// Stops the talking animation of the current 2D-animated actor. When currentActor is "none" or
    /// unknown, the lookup throws and the error is only logged.
    /// </summary>
    public void CurrentActorStopTalk()
    {
        try
        {
            if (GlobalVariables.storyBook.dicActorsData[currentActor].isAnima2D)
            {
                ActorControl ac = dicActors[currentActor].transform.FindChild("AnimaHolder/" + currentActor).GetComponent<ActorControl>();
                ac.Talk(false);
            }
        }
        catch
        {
            Debug.LogError("GLUMAC Talk: " + currentActor);
        }
    }

    /// <summary>
    /// Returns null for an unknown name instead of throwing.
    /// </summary>
    public GameObject GetActor(string name)
    {
        if (dicActors.ContainsKey(name))
        {
            return dicActors[name];
        }
        return null;
    }

    public GameObject GetCurrentActor()
    {
        return GetActor(currentActor);
    }


    /// <summary>
    /// The actor object's tag selects where the background pans. A trigger is set only when the
    /// background is not already in that state, so consecutive lines from the same side do not
    /// restart the animation. A missing or other tag is logged.
    /// </summary>
    public void BackgroundSet(string name)
    {
        switch (dicActors[name].gameObject.tag)
        {
            case "Center":              //center

                if (!anim_backgound.GetCurrentAnimatorStateInfo(0).IsName("Center"))
                {
                    anim_backgound.SetTrigger("goCenter");
                }

                break;

            case "Left":                //left

                if (!anim_backgound.GetCurrentAnimatorStateInfo(0).IsName("CenterToLeft"))
                {
                    anim_backgound.SetTrigger("goLeftCenter");
                }

                break;

            case "Right":               //right

                if (!anim_backgound.GetCurrentAnimatorStateInfo(0).IsName("CenterToRight"))
                {
                    anim_backgound.SetTrigger("goRightCenter");
                }

                break;

            default:
                Debug.LogError("BackgroundSet - invalid TAG : " + name);
                break;
        }

    }

    /// <summary>
    /// Shifts the animated child by pomeraj along local x, and repeated calls add up: x 10 with
    /// pomeraj -3 gives 7. ResetLocalPosition hands the reset to ActorControl.
    /// </summary>
    public void MoveActor(string actorName, float pomeraj)
    {
        Transform anima = dicActors[actorName].transform.FindChild("AnimaHolder/" + actorName);
        if (anima != null)
        {
            anima.localPosition = new Vector3(anima.localPosition.x + pomeraj, anima.localPosition.y, anima.localPosition.z);
        }
        else
        {
            Debug.LogError("MoveActor( " + actorName + ", " + pomeraj.ToString() + ")");
        }
    }

    public void ResetLocalPosition(string actorName)
    {
        Transform anima = dicActors[actorName].transform.FindChild("AnimaHolder/" + actorName);
        if (anima != null)
        {
            anima.GetComponent<ActorControl>().ResetLocalPosition();
        }
        else
        {
            Debug.LogError("ResetLocalPosition( " + actorName + ")");
        }
    }

    /// <summary>
    /// Needs an ActorControl at AnimaHolder/&lt;actorName&gt;, or it throws, since nothing here
    /// catches. Only "Me" persists its choice globally.
    /// </summary>
    public void ChangeClothes(string typeClothe, string actorName)
    {
        ActorControl ac = dicActors[actorName].transform.FindChild("AnimaHolder/" + actorName).GetComponent<ActorControl>();

        ac.SetClothes(typeClothe);
        if (actorName == "Me")
        {
            GlobalVariables.SetMyClothes(typeClothe);
        }
    }

    public void ChangeHairStyle(string typeHair, string actorName)
    {
        Debug.Log("Menjam hairstyle, promeniti sprite : " + typeHair);
        // The index is GetEnumType's result for typeHair within HairType plus one, sent as a
        // string, so a result of 0 becomes "1".
        int index = GlobalEnum.GetEnumType(typeHair, typeof(GlobalEnum.HairType)) + 1;

        ActorControl ac = dicActors[actorName].transform.FindChild("AnimaHolder/" + actorName).GetComponent<ActorControl>();

        ac.SetHair(index.ToString());
        if (actorName == "Me")
        {
            GlobalVariables.SetMyHairstyle(typeHair);
        }
    }


    /// <summary>
    /// Plays the one-shot effect named by GlobalVariables.strAnimActor. Most branches also require
    /// currActor's name to match. The Layla scarf, calendar and SelfCloudStop branches act on fixed
    /// dicActors entries whatever currActor is.
    /// </summary>
    public void AnimationActor(Transform currActor)
    {
        if (GlobalVariables.strAnimActor != "none")
        {
            Debug.Log("+++++++++++Pustamo animaciju : " + GlobalVariables.strAnimActor);
            if (GlobalVariables.strAnimActor == "Clock" && currActor.name == "Actor_Narator_Clock")
            {
                _menuManager.PlayOpenSingleAnimaton(currActor.FindChild("HolderTexBox/Image/Shadow/Clock").GetComponent<Animator>());
            }
            else if (GlobalVariables.strAnimActor == "Phone" && currActor.name.Contains("Phone"))
            {
                _menuManager.PlayOpenSingleAnimaton(currActor.FindChild("Phone").GetComponent<Animator>());
            }
            else if (GlobalVariables.strAnimActor == "SMSnotif" && currActor.name.Contains("SMS"))
            {
                currActor.FindChild("Phone").GetComponent<Animator>().SetTrigger("notification");
            }
            else if (GlobalVariables.strAnimActor == "SMSopen" && currActor.name.Contains("SMS"))
            {
                currActor.FindChild("Phone").GetComponent<Animator>().SetTrigger("open");
            }
            else if (GlobalVariables.strAnimActor == "LaylaMaramaOn")
            {
                dicActors["Layla"].transform.FindChild("AnimaHolder/Layla/Sprites/LaylaScarf").GetComponent<SkinnedMeshRenderer>().enabled = true;
            }
            else if (GlobalVariables.strAnimActor == "LaylaMaramaOff")
            {
                dicActors["Layla"].transform.FindChild("AnimaHolder/Layla/Sprites/LaylaScarf").GetComponent<SkinnedMeshRenderer>().enabled = false;
            }
            else if (GlobalVariables.strAnimActor == "CalendarOn")
            {
                _menuManager.PlayOpenSingleAnimaton(dicActors["Narator_Calendar"].transform.FindChild("HolderTexBox/Image/CalendarPanel").GetComponent<Animator>());
            }
            else if (GlobalVariables.strAnimActor == "CalendarOff")
            {
                _menuManager.PlayStopSingleAnimaton(dicActors["Narator_Calendar"].transform.FindChild("HolderTexBox/Image/CalendarPanel").GetComponent<Animator>());
            }
            else if (GlobalVariables.strAnimActor == "SelfCloud")
            {
                _menuManager.PlayOpenSingleAnimaton(currActor.FindChild("HolderTexBox/Cloud").GetComponent<Animator>());
                // Cuts the first six characters, the length of "Actor_", to turn "Actor_Me" into
                // the dicActors key "Me".
                actorCloud = currActor.name.Substring(6);
                // Hides the normal bubble image while the cloud is open; SelfCloudStop enables it
                // again.
                currActor.FindChild("HolderTexBox/Image").GetComponent<Image>().enabled = false;
            }
            else if (GlobalVariables.strAnimActor == "SelfCloudStop")
            {
                dicActors[actorCloud].transform.FindChild("HolderTexBox/Image").GetComponent<Image>().enabled = true;
                _menuManager.PlayStopSingleAnimaton(dicActors[actorCloud].transform.FindChild("HolderTexBox/Cloud").GetComponent<Animator>());
            }
            else if (GlobalVariables.strAnimActor == "SchoolBell" && currActor.name == "Actor_Narator_SchoolBell") 
            {
                _menuManager.PlayOpenSingleAnimaton(currActor.FindChild("HolderTexBox/Image/Shadow").GetComponent<Animator>());
            }
            else if (GlobalVariables.strAnimActor == "Money" && currActor.name =="Actor_Ana") 
            {
                // Calling Stop before Play restarts the particle effect from its beginning even if
                // it is still playing.
                currActor.FindChild("Money").GetComponent<ParticleSystem>().Stop();
                currActor.FindChild("Money").GetComponent<ParticleSystem>().Play();
            }
            else
            {
                Debug.LogError("Neodgovarajuci format funkcije : " + GlobalVariables.strAnimActor + " - za Glumca: " + currActor.name);
            }

            // Resets in every branch, the error branch included, so each request fires once.
            GlobalVariables.strAnimActor = "none";
        }
        else
        {
            Debug.Log("Neman dodatnih animacija.");
        }
    }

    public void AnimationActorCurrActor()
    {
        AnimationActor(GetCurrentActor().transform);
    }

    /// <summary>
    /// Closes the effect panel of an actor that ShowActor is hiding. Names that match no branch are
    /// left untouched.
    /// </summary>
    void AnimationActorStop(Transform currActor)
    {
        if (currActor.name == "Actor_Narator_Clock")
        {
            _menuManager.PlayStopSingleAnimaton(currActor.FindChild("HolderTexBox/Image/Shadow/Clock").GetComponent<Animator>());
        }
        else if (currActor.name.Contains("Phone"))
        {
            _menuManager.PlayStopSingleAnimaton(currActor.FindChild("Phone").GetComponent<Animator>());
        }
        else if (currActor.name == "Actor_Me")
        {
            _menuManager.PlayStopSingleAnimaton(currActor.FindChild("HolderTexBox/Cloud").GetComponent<Animator>());          
        }
        else if (currActor.name == "Actor_Narator_SchoolBell")
        {
            _menuManager.PlayStopSingleAnimaton(currActor.FindChild("HolderTexBox/Image/Shadow").GetComponent<Animator>());
        }
    }

    /// <summary>
    /// Acts only when currentActor is exactly "Narator"; it opens or stops that actor's "Me"
    /// animator.
    /// </summary>
    public void AnimationNaratorSet(bool isPlay)
    {
        if (currentActor == "Narator")
        {
            Animator anim = GetCurrentActor().transform.FindChild("HolderTexBox/Image/Me").GetComponent<Animator>();
            if (isPlay)
            {
                _menuManager.PlayOpenSingleAnimaton(anim);
            }
            else
            {
                _menuManager.PlayStopSingleAnimaton(anim);
            }
        }
    }

#region Animacija za sat
    /// <summary>
    /// Holds the clock animation's simulated hour and minute. AnimationClock resets them to zero.
    /// </summary>
    int animaH;
    int animaMin;    

    /// <summary>
    /// Each hour turns the small hand 30°, plus a fraction for the minutes, and each minute turns
    /// the large hand 6°; the angles are subtracted from 360. For h 3 and min 30, the small hand
    /// goes to 255 and the large hand to 180. Without a clock on the current actor, the coroutine
    /// is stopped.
    /// </summary>
    public void ClockSet(int h, int min)
    {
        Transform currTransform = GetCurrentActor().transform;

        Transform clockFind = currTransform.FindChild("HolderTexBox/Image/Shadow/Clock");

        if (clockFind == null)
        {
            StopCoroutine("AnimaClock");
            return;
        }

        RectTransform mala = clockFind.FindChild("mala").GetComponent<RectTransform>();
        mala.localRotation = new Quaternion(0,0,0,0);                
        mala.Rotate(new Vector3(0, 0, 360 - 30 * (h + min / 60f)));

        RectTransform velika = clockFind.FindChild("velika").GetComponent<RectTransform>();
        velika.localRotation = new Quaternion(0, 0, 0, 0);
        velika.Rotate(new Vector3(0, 0, 360 - 6 * min));
    }

    /// <summary>
    /// Stops any running coroutine before starting a new one, so repeated calls never run two at
    /// once. Passing false only stops and resets it.
    /// </summary>
    public void AnimationClock(bool onOff)
    {
        animaH = 0;
        animaMin = 0;

        StopCoroutine("AnimaClock");
        if (onOff == true)
        {
            StartCoroutine("AnimaClock");
        }
    }

    /// <summary>
    /// Advances one minute per step with a 0.005 s wait until animaH reaches 40, which takes 2400
    /// steps. Hours beyond 12 simply keep the hands turning.
    /// </summary>
    IEnumerator AnimaClock()
    {        
        ClockSet(animaH, animaMin);
        yield return null;
        while (animaH < 40)
        {
            animaMin++;
            if (animaMin == 60)
            {
                animaH++;
                animaMin = 0;
            }
            ClockSet(animaH, animaMin);
            yield return new WaitForSeconds(0.005f);
        }
    }

    /// <summary>
    /// Moves BlackCoverChoiceser out of view to anchored y 2000 instead of disabling it.
    /// </summary>
    public void FinishAnimationClock()  //skloni bb
    {
        GameObject bb = GameObject.Find("Talk").transform.FindChild("BlackCoverChoiceser").gameObject;
        bb.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 2000);
    }
    
#endregion


  
#region Poljupci
    /// <summary>
    /// "Move" runs at once and clears the request. Any other mode is stored until
    /// CheckFinishChoiceser runs it.
    /// </summary>
    public void KissAnimation(string actor, string animMode)
    {
        this.actor = actor;
        this.animMode = animMode;

        if (animMode == "Move")
        {
            KissAnimation();
            this.actor = "none";
            this.animMode = "none";
        }
    }

    public void CheckFinishChoiceser()
    {
        if (actor != "none")
        {
            KissAnimation();
            actor = "none";
            animMode = "none";
        }
    }

    /// <summary>
    /// Targets Canvas/Panel/Talk/Me_&lt;actor&gt;. "Move" activates it, and Kiss, Slap and Push set
    /// the Animator integer "mode" to 1, 2 and 3. Each handled case brings the object to the front,
    /// and an unknown mode does nothing.
    /// </summary>
    public void KissAnimation()
    {
        switch (animMode)
        {
            case "Move":
                GameObject.Find("Canvas/Panel/Talk/Me_" + actor).SetActive(true);
                GameObject.Find("Canvas/Panel/Talk/Me_" + actor).transform.SetAsLastSibling();
                break;
            case "Kiss":
                GameObject.Find("Canvas/Panel/Talk/Me_" + actor).GetComponent<Animator>().SetInteger("mode", 1);
                GameObject.Find("Canvas/Panel/Talk/Me_" + actor).transform.SetAsLastSibling();
                break;

            case "Push":
                GameObject.Find("Canvas/Panel/Talk/Me_" + actor).GetComponent<Animator>().SetInteger("mode", 3);
                GameObject.Find("Canvas/Panel/Talk/Me_" + actor).transform.SetAsLastSibling();
                break;

            case "Slap":
                GameObject.Find("Canvas/Panel/Talk/Me_" + actor).GetComponent<Animator>().SetInteger("mode", 2);
                GameObject.Find("Canvas/Panel/Talk/Me_" + actor).transform.SetAsLastSibling();
                break;
        }
    }
#endregion

#region Animacija Whisper
    /// <summary>
    /// With false, it stores the current actor, moves the text box into that actor's
    /// PositionTexBox, clears the text and hides all actors. With true, it shows the stored actor
    /// again, repositions and clears the text box, and sends Me_Steven or Me_Michael to the back;
    /// when neither exists, it deactivates Flower_Pedro.
    /// </summary>
    public void ShowCurrentActor(bool isShow)
    {
        if (isShow)
        {
            Debug.Log(currentActor + " - " + lastShowActor);
            ShowActor(lastShowActor);
            _storyManager._textBox.SetPosition(GetCurrentActor().transform);
            _storyManager._textBox.SetText(string.Empty);

            if (GameObject.Find("Canvas/Panel/Talk/Me_Steven") != null)
            {
                GameObject.Find("Canvas/Panel/Talk/Me_Steven").transform.SetAsFirstSibling();
            }
            else if (GameObject.Find("Canvas/Panel/Talk/Me_Michael") != null)
            {
                GameObject.Find("Canvas/Panel/Talk/Me_Michael").transform.SetAsFirstSibling();
            }
            else {
                GameObject.Find("Canvas/Panel/Talk/Flower_Pedro").SetActive(false);
            }
        }
        else
        {
            // Must be saved before CloseAll sets currentActor to "none".
            lastShowActor = currentActor;
            // After reparenting, the text box is drawn last among its new siblings and centred at
            // anchor (0, 0).
            _storyManager._textBox.transform.SetParent(GetCurrentActor().transform.FindChild("HolderTexBox/PositionTexBox"));
            _storyManager._textBox.transform.SetAsLastSibling();
            _storyManager._textBox.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
            _storyManager._textBox.SetText(string.Empty);
            CloseAll();
        }
    }
#endregion

#region Flowers

    /// <summary>
    /// Writes the same actor and animMode fields that CheckFinishChoiceser reads for kisses.
    /// </summary>
    public void FlowerAnimation(string actor, string animMode)
    {
        this.actor = actor;
        this.animMode = animMode;
        FlowerAnimation();
    }

    /// <summary>
    /// Activates Flower_&lt;actor&gt; and brings it to the front of the Talk panel.
    /// </summary>
    public void FlowerAnimation()
    {
        GameObject.Find("Canvas/Panel/Talk/Flower_" + actor).SetActive(true);
        GameObject.Find("Canvas/Panel/Talk/Flower_" + actor).transform.SetAsLastSibling();
    }
#endregion
}
