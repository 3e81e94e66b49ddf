/*
 * An empty localizer: it only initializes the base and applies the font on a language change.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Language_PopUpTemplate : LanguageBase {




    protected override void SetList()
    {
        Inicijalizacija();

    }

    public override void OnLanguageChange()
    {
        SetFont();

    }
}
