/*
 * Localizes the options menu's four labels; the sound label takes its text from the current sound
 * state.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Language_Options : LanguageBase {
    public Text languages;
    public Text rate;
    public Text setName;
    public Text sound;


    protected override void SetList()
    {
        Inicijalizacija();

        listTextStructura.Add(new TextSturuktua(languages));
        listTextStructura.Add(new TextSturuktua(rate));
        listTextStructura.Add(new TextSturuktua(setName));
        listTextStructura.Add(new TextSturuktua(sound));
    }

    public override void OnLanguageChange()
    {
        SetFont();

        languages.text = LanguageManager.languages;
        rate.text = LanguageManager.rate;
        setName.text = LanguageManager.setName;

        // The label shows the current state, so the on or off string is chosen from
        // SoundManager.soundOn at the moment the language changes.
        if(SoundManager.soundOn)
        {
            sound.text = LanguageManager.soundOn;
        }
            else
        {
            sound.text = LanguageManager.soundOff;
        }
    }
}
