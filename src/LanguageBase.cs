/*
 * Base for language-dependent UI. A subclass fills listTextStructura in SetList, which SetFont
 * calls only while the list is null, so not after Inicijalizacija has run. SetFont then gives each
 * Text the font that LanguageManager maps from its original font.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public abstract class LanguageBase : MonoBehaviour
{
    public List<TextSturuktua> listTextStructura;

    public void Inicijalizacija()
    {
        if (listTextStructura == null)
            listTextStructura = new List<TextSturuktua>();
    }

    public void SetFont()
    {
        if (listTextStructura == null)
            SetList();

        foreach (TextSturuktua text in listTextStructura)
            text.SetFont();
    }

    public abstract void OnLanguageChange();
    protected abstract void SetList();
}

public class TextSturuktua
{
    public Text textGUI;
    public Font fontStart;

    public TextSturuktua(Text txt)
    {
        textGUI = txt;
        // The font is captured once here, so repeated swaps always map from the original font and
        // never from an already swapped one.
        fontStart = textGUI.font;
    }

    public void SetFont()
    {
        textGUI.font = LanguageManager.Instance.GetFont(fontStart);
    }
}
