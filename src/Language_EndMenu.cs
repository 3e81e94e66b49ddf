/*
 * Localizes the end menu. SetList registers its three Text fields with the base list, and
 * OnLanguageChange applies the font, then copies the end, more games and watch video strings.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Language_EndMenu : LanguageBase {

    public Text end;
    public Text moreGames;
    public Text watchVideo;


    protected override void SetList()
    {
        Inicijalizacija();

        Debug.Log("Awake");
        listTextStructura.Add(new TextSturuktua(end));
        listTextStructura.Add(new TextSturuktua(moreGames));
        listTextStructura.Add(new TextSturuktua(watchVideo));
    }

    public override void OnLanguageChange()
    {
        SetFont();
        end.text = LanguageManager.end;
        moreGames.text = LanguageManager.moreGames;
        watchVideo.text = LanguageManager.watchVideo;
    }
}
