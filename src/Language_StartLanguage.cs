/*
 * Localizes the start screen: it registers the language prompt Text, then fills it with
 * LanguageManager.chooseLanguage after setting the font.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Language_StartLanguage : LanguageBase {

    public Text chooseLanguage;


    protected override void SetList()
    {
        Inicijalizacija();

        listTextStructura.Add(new TextSturuktua(chooseLanguage));
    }

    public override void OnLanguageChange()
    {
        SetFont();
        chooseLanguage.text = LanguageManager.chooseLanguage;
    }
}
