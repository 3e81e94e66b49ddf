/*
 * Stores the active scene's name in nameScena when the object starts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TestStrt : MonoBehaviour {

	public string nameScena;

	// Use this for initialization
	void Start () {
		nameScena = SceneManager.GetActiveScene().name;
	}
}
