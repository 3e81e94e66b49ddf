/*
 * Registers the share button's Text so it gets the language font; its text itself is never changed
 * here.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Language_PopUpShare : LanguageBase {

    public Text btnShare;

    protected override void SetList()
    {
        Inicijalizacija();

        listTextStructura.Add(new TextSturuktua(btnShare));
    }

    public override void OnLanguageChange()
    {
        SetFont();

    }
}
