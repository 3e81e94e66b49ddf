/*
 * Test-only tools: static cheats, a screenshot saver and recursive hierarchy walks, plus a
 * main-menu test panel. The panel keeps a static chapter number that SetChapNum cycles and
 * RefereshTestBtnName uses to label ten scene buttons. SetNextSceneParam then moves the story
 * book's current position to the chosen scene and mirrors that position into PlayerPrefs. Start
 * looks up the chapter button only in the MainMenu scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using System.IO;

public class HelpTest : MonoBehaviour
{

    #region - Test Cheats and Help -

    /// <summary>
    /// Wipes every saved preference, the story position keys included, and writes the empty store
    /// to disk at once.
    /// </summary>
    static public void ResetPlayerPrefs()
    {
        Debug.Log("ResetPlayerPrefs");
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Only logs a message and changes no state; DailyRewardAllFinished does the same.
    /// </summary>
    static public void UnlockAll()
    {
        Debug.Log("!!!Unlock All!!!");
    }

    static public void DailyRewardAllFinished()
    {
        Debug.Log("!!! DailyRewardsAll !!!");
    }

    static public void SaveScreenShoot()
    {
        string saveFile = Application.dataPath + "/DataSave";
        if (!Directory.Exists(saveFile))
        {
            Directory.CreateDirectory(saveFile);
        }

        // Date and time parts are joined without zero padding, so two captures in the same second
        // get the same file name.
        string fileName = Application.dataPath + "/DataSave/scr_" + System.DateTime.Now.Year + "_" + System.DateTime.Now.Month + "_" + System.DateTime.Now.Day + "_" + System.DateTime.Now.Hour + "_" + System.DateTime.Now.Minute + "_" + System.DateTime.Now.Second + ".png";
        Application.CaptureScreenshot(fileName);
        Debug.Log("--- TakeScreenShot : " + fileName);
    }

    #endregion

    /// <summary>
    /// Walks depth-first over everything below root, but not root itself. It never checks for an
    /// existing component, so a second call adds a second copy to each matching control.
    /// </summary>
    static public void AddScirptToGuiELements(GameObject root)
    {
        foreach (Transform child in root.transform)
        {
            GameObject childObj = child.gameObject;

            if (childObj.transform.GetComponent<Button>() != null ||
                childObj.transform.GetComponent<Slider>() != null ||
                childObj.transform.GetComponent<ScrollRect>() != null ||
                childObj.transform.GetComponent<Scrollbar>() != null)
            {
                childObj.AddComponent<ScrollBarDisableRotOfModel>();
            }

            AddScirptToGuiELements(childObj);
        }
    }

    /// <summary>
    /// Returns the first object, depth-first below root, whose skinned mesh bounds have a NaN x
    /// centre, or null if none does. Only x is tested.
    /// </summary>
    static public GameObject CheckInfinityError(GameObject root)
    {
        foreach (Transform child in root.transform)
        {
            GameObject childObj = child.gameObject;

            if (childObj.GetComponent<SkinnedMeshRenderer>() != null)
            {
                SkinnedMeshRenderer smr = childObj.GetComponent<SkinnedMeshRenderer>();
                if (float.IsNaN(smr.bounds.center.x))
                {
                    return childObj.gameObject;
                }
            }

            GameObject result = CheckInfinityError(childObj);
            if (result != null)
            {
                return result;
            }
        }
        return null;
    }

    public void SetNextSceneParam(GameObject btnSceneIndex)
    {
        // The button's name must be the scene index as digits, e.g. a button named 3 picks scene
        // 3. Any other name makes int.Parse throw before anything changes.
        int index = int.Parse(btnSceneIndex.name);

        GlobalVariables.storyBook.SetCurrentChapter(chapNum);
        GlobalVariables.storyBook.SetCurrentScene(index);
        GlobalVariables.storyBook.SetCurrentStoryItem(0);               // Narator  0
        GlobalVariables.storyBook.SetCurrentAnswerIndex(-1);
        GlobalVariables.storyBook.SetCurrentLine(0);                    // Line     0

        PlayerPrefs.SetInt("currentChapter", chapNum);
        PlayerPrefs.SetInt("currentScene", index);
        PlayerPrefs.SetInt("currentStoryItem", 0);      // Narator  0
        PlayerPrefs.SetInt("currentAnswer", -1);
        PlayerPrefs.SetInt("currentLine", 0);           // Line     0

        PlayerPrefs.Save();
    }

    /// <summary>
    /// Same as SetNextSceneParam, but always uses chapter index 0, whatever chapNum holds.
    /// </summary>
    public void SetNextSceneIndex(int index)
    {
        GlobalVariables.storyBook.SetCurrentChapter(0);                 // chapter  1
        GlobalVariables.storyBook.SetCurrentScene(index);
        GlobalVariables.storyBook.SetCurrentStoryItem(0);               // Narator  0
        GlobalVariables.storyBook.SetCurrentAnswerIndex(-1);
        GlobalVariables.storyBook.SetCurrentLine(0);                    // Line     0

        PlayerPrefs.SetInt("currentChapter", 0);    // chapter  1
        PlayerPrefs.SetInt("currentScene", index);
        PlayerPrefs.SetInt("currentStoryItem", 0);
        PlayerPrefs.SetInt("currentAnswer", -1);
        PlayerPrefs.SetInt("currentLine", 0);

        PlayerPrefs.Save();
    }

    public void SetChapNum()
    {
        // Cycles through 0 to 3, so 3 wraps to 0, and labels show the index plus one. chapBtn is
        // set only by Start in MainMenu.
        chapNum = (chapNum + 1) % 4;
        chapBtn.GetComponentInChildren<Text>().text = "Chapter " + (chapNum + 1).ToString();
        RefereshTestBtnName();
    }

    public int experience;
    void Start()
    {
        if (SceneManager.GetActiveScene().name == "MainMenu")
        {
            chapBtn = GameObject.Find("Canvas/MainMenu/TestChapter").GetComponent<Button>();
            chapBtn.transform.GetChild(0).GetComponent<Text>().text = "Chapter " + (chapNum+1).ToString();
            RefereshTestBtnName();
        }
    }
    Button chapBtn;
    void RefereshTestBtnName()
    {
        // Expects children named 0 to 9, each with a Text child; slots beyond the chapter's scene
        // count show x.
        Transform temp = GameObject.Find("Canvas/MainMenu/TestCoshka").transform;
        StoryChapter tempChapter = GlobalVariables.storyBook.listChapter[chapNum];

        for (int i = 0; i <= 9; i++)
        {
            if (i >= tempChapter.listStoryScene.Count)
            {
                temp.FindChild(i.ToString() + "/Text").GetComponent<Text>().text = "x";
            }
            else
            {
                // The label drops the first six characters of the scene name, so every name needs
                // at least six characters or Substring throws.
                temp.FindChild(i.ToString() + "/Text").GetComponent<Text>().text = tempChapter.listStoryScene[i].nameScene.Substring(6);
            }
        }
    }
    /// <summary>
    /// Static, so the choice survives scene loads and is shared by all instances; it starts at 3,
    /// shown as Chapter 4.
    /// </summary>
    static int chapNum = 3;
    public static void CheckTestOnBtn()
    {
        // TestON is shown only for one exact, case-sensitive player name and hidden for every
        // other name.
        if (GlobalVariables.strMyName == "Testeric")
        {
            GameObject.Find("Canvas/MainMenu").transform.FindChild("TestON").gameObject.SetActive(true);
        }
        else
        {
            GameObject.Find("Canvas/MainMenu").transform.FindChild("TestON").gameObject.SetActive(false);
        }
    }
}
