/*
 * Localizes the main menu's remove-ads and restore labels: it registers both Text fields, sets the
 * font, then copies the matching LanguageManager strings.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Language_MainMenu : LanguageBase {

    public Text removeAds;
    public Text restore;


    protected override void SetList()
    {
        Inicijalizacija();

        listTextStructura.Add(new TextSturuktua(removeAds));
        listTextStructura.Add(new TextSturuktua(restore));
    }

    public override void OnLanguageChange()
    {
        SetFont();
        removeAds.text = LanguageManager.removeAds;
        restore.text = LanguageManager.restore;
    }
}
