/*
 * Localizes the insert-name screen: it registers its single Text and fills it with
 * LanguageManager.insertName after setting the font.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Language_InsertName : LanguageBase {

    public Text insertName;


    protected override void SetList()
    {
        Inicijalizacija();

        listTextStructura.Add(new TextSturuktua(insertName));
    }

    public override void OnLanguageChange()
    {
        SetFont();
        insertName.text = LanguageManager.insertName;
    }
}
