/*
 * Declares an empty class with no fields, constructors or methods.
 */
using UnityEngine;
using ArabicSupport;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class DataClass {
	
}
