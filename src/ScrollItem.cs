/*
 * Generic base for list buttons that hold one data item of type T. Start wires the object's Button
 * so every click reaches the subclass's OnClick, and subclasses supply data binding plus the
 * language and unlock refresh handlers that Scroll calls by message.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AI;

using UnityEngine.Events;



public abstract class ScrollItem<T> : MonoBehaviour
{
    public T data;
	protected Button button;
    public static GameObject lastCenaPressed;
    public void Start() {
        button = this.gameObject.GetComponent<Button>();
        ButtonSetup (button);
    }
    protected void ButtonSetup(Button but) {
        // RemoveAllListeners clears only listeners added in code, so running Start twice still
        // leaves one click handler; listeners set in the Inspector are switched with the two
        // methods below.
        but.onClick.RemoveAllListeners ();
        but.onClick.AddListener(delegate {
            handleButton();
        });
    }
    void handleButton() {
        
        {
            Debug.Log("Button pressed!");
            OnClick();
        }
    }

    public void setOnOnClickAction(int index) {
        button.onClick.SetPersistentListenerState(index, UnityEventCallState.RuntimeOnly);
    }

    public void setOffOnClickAction(int index) {
        button.onClick.SetPersistentListenerState(index, UnityEventCallState.Off);
    }

	public abstract void OnClick ();
	public abstract void SetData (object objData);
	public abstract void OnLanguageChange();
    public abstract void RefreshUnlockItemData();

    public void ResetCenaAnimator()
    {
        Debug.Log("ResetCenaAnimator()");
    }
}
