/*
 * The alert popup only initializes the base and applies the font; it sets no text.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Language_PopUpAlert : LanguageBase {


    protected override void SetList()
    {
        Inicijalizacija();
    }

    public override void OnLanguageChange()
    {
        SetFont();
    }
}
