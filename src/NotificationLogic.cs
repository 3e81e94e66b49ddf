/*
 * Schedules and cancels Android local notifications for chapter unlocks, through sendNotification
 * and cancelNotification on the Unity player's current activity. It also keeps in PlayerPrefs when
 * each chapter's wait started and how many hours it lasts. SetChapterTime records the start only
 * once and sends the notification. CheckChapterTime turns the stored values into remaining
 * seconds, and GetFormatedTime renders them.
 */
using UnityEngine;
using System.Collections.Generic;

public class NotificationLogic : MonoBehaviour {


    Dictionary<string, int> dicNotifikacijeID;
    Dictionary<string, string> dicNotifikacijeText;

    /// <summary>
    /// Hours of waiting used when no duration is stored for a chapter.
    /// </summary>
    int defaultDuration = 3;


    void Start()
    {
    }


    /// <summary>
    /// Maps a key such as "chapter3" to a fixed id and to translated text, then asks the activity
    /// to post it after secDuration seconds. Any exception from the lookup or the Java call is
    /// logged, not rethrown.
    /// </summary>
    public void SendNotification(string text, int secDuration)
    {
        Debug.Log("......................................................SendNotification " + text +" : "+System.DateTime.Now.AddSeconds(secDuration));

        try
        {
            int id = getId(text);
            text = getText(text);

            Debug.Log("+++++++++++++++++++++++++++++++ Saljem notifikaciju: " + text + " - za period: " + secDuration + " s  ; id = " + id);
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call("sendNotification", text, secDuration, id);
                }
            }
        }
        catch
        {
            Debug.Log("!!!!!!!!!!!!!!!!!!!!!!!!!!! ERROR Saljem notifikaciju: " + text + " - za period: " + secDuration + " s");
        }
    }

    /// <summary>
    /// Cancelling uses only the id; the text is looked up just for the log.
    /// </summary>
    public void CloseNotification(string text)
    {
        Debug.Log("......................................................closeNotification " + text);

        try
        {
            int id = getId(text);
            text = getText(text);

            Debug.Log("+++++++++++++++++++++++++++++++ Zatvaram notifikaciju: " + text + " ; id = " + id);
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call("cancelNotification", id);
                }
            }
        }
        catch
        {
            Debug.Log("!!!!!!!!!!!!!!!!!!!!!!!!!!! ERROR Zatvaram notifikaciju: " + text);
        }
    }

    /// <summary>
    /// The table is built once. Fixed ids let CloseNotification cancel the notification posted for
    /// the same key.
    /// </summary>
    int getId(string text)
    {
        if (dicNotifikacijeID == null)
        {
            dicNotifikacijeID = new Dictionary<string, int>();
            dicNotifikacijeID.Add("chapter2", 1112332);
            dicNotifikacijeID.Add("chapter3", 1112333);
            dicNotifikacijeID.Add("chapter4", 1112334);
            dicNotifikacijeID.Add("chapter5", 1112335);
            dicNotifikacijeID.Add("chapter6", 1112336);
        }

        if(dicNotifikacijeID.ContainsKey(text))
        {
            return dicNotifikacijeID[text];
        }

        // Unknown keys reuse chapter4's id.
        return 1112334;
    }

    /// <summary>
    /// Rebuilt on every call, so the chapter text follows the language loaded at that moment.
    /// Unknown keys get "Back to story!".
    /// </summary>
    string getText(string text)
    {
        if(dicNotifikacijeText == null)
        {
            dicNotifikacijeText = new Dictionary<string, string>();
        }
        else
        {
            dicNotifikacijeText.Clear();
        }

        dicNotifikacijeText.Add("backGame", "Back to story!");
        dicNotifikacijeText.Add("chapter2", LanguageManager.chapterUnlocked);
        dicNotifikacijeText.Add("chapter3", LanguageManager.chapterUnlocked);
        dicNotifikacijeText.Add("chapter4", LanguageManager.chapterUnlocked);
        dicNotifikacijeText.Add("chapter5", LanguageManager.chapterUnlocked);
        dicNotifikacijeText.Add("chapter6", LanguageManager.chapterUnlocked);


        if (dicNotifikacijeText.ContainsKey(text))
        {
            return dicNotifikacijeText[text];
        }

        return dicNotifikacijeText["backGame"];
    }

    private void OnApplicationPause(bool pauseStatus)
    {
    }

    /// <summary>
    /// Only the first call per chapter records the start and sends the notification. For
    /// chapterName "3" it stores "Notify_Time_Chapter_3" and sends key "chapter3".
    /// </summary>
    public void SetChapterTime(string chapterName)
    {
        string timeName = "Notify_Time_Chapter_"+chapterName;

        if (PlayerPrefs.HasKey(timeName))
        {
            Debug.Log("Vec je podeseno vreme za chapter_"+chapterName);
        }
        else
        {
            SendNotification("chapter"+chapterName, GetChapterDurationInSeconds(chapterName));
            // Stored in the invariant culture, so GetChapterTime can parse it.
            PlayerPrefs.SetString(timeName, System.DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture));
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// With no stored start, this call starts the wait now, sending the notification, and returns
    /// the current time.
    /// </summary>
    public System.DateTime GetChapterTime(string chapterName)
    {
        Debug.Log("GetChapterTime");
        string timeName = "Notify_Time_Chapter_" + chapterName;

        if (PlayerPrefs.HasKey(timeName))
        {
            string tempTime = PlayerPrefs.GetString(timeName);
            // Saved and read in the invariant culture, so a change of the device's culture keeps it.
            return System.DateTime.Parse(tempTime, System.Globalization.CultureInfo.InvariantCulture);
        }
        else
        {
            SetChapterTime(chapterName);
            return System.DateTime.Now;
        }
    }

    /// <summary>
    /// Stores sati as hours. A notification already sent keeps its old delay.
    /// </summary>
    public void SetChapterDuration(string chapterName, int sati)
    {
        string timeName = "Notify_Duration_Chapter_" + chapterName;

        
        PlayerPrefs.SetInt(timeName, sati);
        PlayerPrefs.Save();
    }

    public int GetChapterDuration(string chapterName)
    {
        string timeName = "Notify_Duration_Chapter_" + chapterName;

        if (PlayerPrefs.HasKey(timeName))
        {
            return(PlayerPrefs.GetInt(timeName));
        }
        else
        {
            return (defaultDuration);
        }
    }

    /// <summary>
    /// Hours to seconds: the default 3 gives 10800.
    /// </summary>
    public int GetChapterDurationInSeconds(string chapterName)
    {
        return(GetChapterDuration(chapterName) * 60 * 60);
    }

    /// <summary>
    /// Remaining seconds of a chapter's wait, and negative once it has passed. Example: start
    /// 10:00, 3 h, now 11:30 gives 5400. With no stored start, GetChapterTime starts the wait, so
    /// the result is about the full duration.
    /// </summary>
    public int CheckChapterTime(string chapterName)
    {
        System.DateTime timeNow = System.DateTime.Now;
        System.DateTime chapterTime = GetChapterTime(chapterName);
        int hours = GetChapterDuration(chapterName);

        chapterTime = chapterTime.AddHours(hours);

        System.TimeSpan tempSpan = chapterTime - timeNow;

        return((int)tempSpan.TotalSeconds);
    }

    /// <summary>
    /// Examples: 45 gives "45 s", 125 gives "02:05 min", and 3725 gives "1:02 h", because hours are
    /// not padded.
    /// </summary>
    public string GetFormatedTime(int second)
    {
        if(second<60)
        {
            return CheckBitNumber(second) +" s";
        }
        else
        if (second < 3600)
        {
            int tempMin = second / 60;
            return CheckBitNumber(tempMin) + ":" + CheckBitNumber((second % 60)) + " min";
        }
        else
        {
            int tempMin = second / 3600;
            int tempSec = ((second % 3600) / 60);
            return tempMin + ":" + CheckBitNumber(tempSec) + " h";
        }
    }

    /// <summary>
    /// Pads values below 10 with a leading zero: 7 becomes "07".
    /// </summary>
    public string CheckBitNumber(int value)
    {
        if(value<10)
        {
            return "0" + value;
        }
        else
        {
            return value.ToString();
        }
    }
}
