/*
 * Every LateUpdate, mirrors the text and alignment of the TexBox/Text under
 * HolderTexBox/PositionTexBox, found six parents up, while that holder has a child.
 */
using ArabicSupport;
using UnityEngine;
using UnityEngine.UI;

public class TextBoxShadow : MonoBehaviour {
    Text myText;
    Transform positionText;

    // Use this for initialization
    void Start () {
        myText = GetComponent<Text>();
        positionText = transform.parent.parent.parent.parent.parent.parent.FindChild("HolderTexBox/PositionTexBox");
	}

    void LateUpdate() {
        if(positionText.childCount > 0) {
            myText.text = positionText.FindChild("TexBox/Text").GetComponent<Text>().text;
            myText.alignment = positionText.FindChild("TexBox/Text").GetComponent<Text>().alignment;
        }
    }
	
}
