/*
 * Reads the story from XML text assets under Resources with LINQ to XML. ReadXMLBook fills
 * GlobalVariables.storyBook with chapters, scene stubs and actor data. ReadXMLScene later loads
 * one scene's file and builds its story items through the private Get helpers. The static fields
 * link the two parts: ReadXMLScene resets them and advances the item number, and the helpers read
 * them to tag items with analytics actions and to add to a word count. The tags are therefore
 * right only when the helpers run inside ReadXMLScene.
 */
using UnityEngine;
using System;
using System.Xml.Linq;
using System.Collections;
using System.Collections.Generic;

public class Parser
{
    /// <summary>
    /// These are set by ReadXMLScene: the scene name minus its first six characters, the index of
    /// the story item being parsed, and the running word count for the scene.
    /// </summary>
    static private string sceneName = string.Empty;
    static private int storyItemNum;
    static private int test_sceneNumWord;

    #region - Metoda za test parsiranje  -

    /// <summary>
    /// The actor and emotion attributes are required, because a missing one makes .Value throw;
    /// action is optional.
    /// </summary>
    private static Line GetLine(XElement xmlLine)
    {
        Line temp = new Line();

        // Get Actor
        temp.actor = xmlLine.Attribute("actor").Value;

        // Get Text
        temp.textLine = xmlLine.Value;

        // Get Emotion
        temp.emotion = (GlobalEnum.ActorEmotion)GlobalEnum.GetEnumType(xmlLine.Attribute("emotion").Value, typeof(GlobalEnum.ActorEmotion));

        // Get actions, ima zadnji #, moras sve splitovat sa #
        if (xmlLine.Attribute("action") != null)
        {
            // If the value ends with #, splitting leaves a final empty entry. For example, A#B#
            // gives A, B and an empty string, and each of the three is passed to SetAction as its
            // own ActionStory.
            string[] tempActions =
                xmlLine.Attribute("action").Value.Split('#');

            foreach (string x in tempActions)
            {
                ActionStory tempAction = new ActionStory();
                tempAction.SetAction(x);
                temp.actions.Add(tempAction);
            }
        }

        // Sracunaj koliko reci u ovoj liniji
        string temp2 = temp.textLine.Replace(" a ", " ");
        // For the word count, articles, dashes, ellipses, asterisk runs and # marks are stripped
        // and double spaces are reduced before the text is split.
        temp2 = temp2.Replace(" the ", " ");
        temp2 = temp2.Replace(" -", string.Empty);
        temp2 = temp2.Replace("... ", string.Empty);
        temp2 = temp2.Replace(" ...", string.Empty);
        temp2 = temp2.Replace(" ****", string.Empty);
        temp2 = temp2.Replace("**** ", string.Empty);
        temp2 = temp2.Replace("##", string.Empty);
        temp2 = temp2.Replace("#", string.Empty);
        temp2 = temp2.Replace("  ", " ");

        // Possessive forms are removed before the plain names. In the other order the plain name
        // would be cut first and leave 's behind, which would count as a word.
        temp2 = temp2.Replace(" Anna's", string.Empty);
        temp2 = temp2.Replace(" Anna", string.Empty);
        temp2 = temp2.Replace(" Steven's", string.Empty);
        temp2 = temp2.Replace(" Steven", string.Empty);
        temp2 = temp2.Replace(" Michael's", string.Empty);
        temp2 = temp2.Replace(" Michael", string.Empty);

        // This counts tokens between single spaces: an empty line still adds 1, and a leading or
        // trailing space adds an empty token. Example: "Look at the door" becomes "Look at door"
        // and adds 3.
        test_sceneNumWord += temp2.Split(' ').Length;

        return temp;
    }

    /// <summary>
    /// Actions are handled as in GetLine, but answer text is not added to the word count.
    /// idResponse must be an integer or int.Parse throws.
    /// </summary>
    private static Answer GetAnswer(XElement xmlAnswer)
    {
        Answer temp = new Answer();

        // Get Texture
        temp.tex = xmlAnswer.Attribute("tex").Value;

        // Get Answer index
        temp.idResponse = int.Parse(xmlAnswer.Attribute("idResponse").Value);

        // Get Actors Answer
        temp.textAnswer = xmlAnswer.Value;

        // Get actions, ima zadnji #, moras sve splitovat sa #
        if (xmlAnswer.Attribute("action") != null)
        {
            string[] tempActions =
                xmlAnswer.Attribute("action").Value.Split('#');

            foreach (string x in tempActions)
            {
                ActionStory tempAction = new ActionStory();
                tempAction.SetAction(x);
                temp.actions.Add(tempAction);
            }
        }

        return temp;
    }

    /// <summary>
    /// Lines in a response go through GetLine, so they add to the word count but get no analytics
    /// action.
    /// </summary>
    private static Response GetResponse(XElement xmlResponse)
    {
        Response temp = new Response();

        // Get InDex
        temp.index = int.Parse(xmlResponse.Attribute("index").Value);

        // Get Lines
        IEnumerable<XElement> tempLines = xmlResponse.Elements("line");

        foreach (XElement xmlLine in tempLines)
        {
            Line line = GetLine(xmlLine);
            temp.listLines.Add(line);
        }

        return temp;
    }

    /// <summary>
    /// Only the first line gets the extra analytics action, added after its own actions. Its name
    /// joins sceneName and storyItemNum, e.g. scene X at item 2 gives AnalitcStoryItem_X_2. An
    /// element with no lines gets none.
    /// </summary>
    private static Narator GetNarator(XElement xmlNarator)
    {
        Narator temp = new Narator();

        bool addSceneAnalytic = true;

        // Get Lines
        IEnumerable<XElement> tempLines = xmlNarator.Elements("line");

        foreach (XElement xmlLine in tempLines)
        {
            Line line = GetLine(xmlLine);
            temp.listLines.Add(line);

            // Add Analytic if neccessary
            if (addSceneAnalytic == true)
            {
                ActionStory tempAction = new ActionStory();
                tempAction.SetAction("AnalitcStoryItem_" + sceneName + "_" + storyItemNum.ToString());
                line.actions.Add(tempAction);
                addSceneAnalytic = false;
            }
        }

        Debug.Log("\t+ Finished Narator + " + temp.listLines.Count);

        return temp;
    }

    /// <summary>
    /// Works the same way as GetNarator, but builds a StoryLine.
    /// </summary>
    private static StoryLine GetStoryLine(XElement xmlStoryLine)
    {
        StoryLine temp = new StoryLine();

        bool addSceneAnalytic = true;

        // Get Lines
        IEnumerable<XElement> tempLines = xmlStoryLine.Elements("line");

        foreach (XElement xmlLine in tempLines)
        {
            Line line = GetLine(xmlLine);
            temp.listLines.Add(line);

            // Add Analytic if neccessary
            if (addSceneAnalytic == true)
            {
                ActionStory tempAction = new ActionStory();
                tempAction.SetAction("AnalitcStoryItem_" + sceneName + "_" + storyItemNum.ToString());
                line.actions.Add(tempAction);
                addSceneAnalytic = false;
            }
        }

        Debug.Log("\t+ Finished StoryLine + " + temp.listLines.Count);

        return temp;
    }

    private static Choices GetChoices(XElement xmlChoices)
    {
        Choices temp = new Choices();

        // Get Question
        XElement xmlQuestion = xmlChoices.Element("question");
        // The question element is required; without it GetLine receives null and throws. The
        // analytics action here always goes on the question.
        temp.question = GetLine(xmlQuestion);
        
        // Add Analytic for Question
        ActionStory tempAction = new ActionStory();
        tempAction.SetAction("AnalitcStoryItem_" + sceneName + "_" + storyItemNum.ToString());
        temp.question.actions.Add(tempAction);
        
        // Get Responses
        IEnumerable<XElement> tempResponses = xmlChoices.Elements("storyItem");

        // Responses are read before answers so that their count exists for the check below.
        // idResponse refers to a response's position in listResponses, not to its index attribute.
        foreach (XElement xmlResponse in tempResponses)
        {
            Response response = GetResponse(xmlResponse);
            temp.listResponses.Add(response);
        }

        // Get Answers
        IEnumerable<XElement> tempAnswers = xmlChoices.Elements("answer");

        foreach (XElement xmlAnswer in tempAnswers)
        {
            Answer answer = GetAnswer(xmlAnswer);
            temp.listAnswers.Add(answer);

            // Proveri koji je Answer index
            if (answer.idResponse < 0 || answer.idResponse >= temp.listResponses.Count)
            {
                Debug.LogError("Ne postoji responese: " + answer.idResponse);
            }
        }

        Debug.Log("\t+ Finished Choices + " + temp.listAnswers.Count + " : " + temp.listResponses.Count);

        return temp;
    }

    #endregion

    #region - Metode koje citaju Book.xml, Na pocetku igre. Ulaze ovde responsive liste i red scena  -

    /// <summary>
    /// Appends to the shared storyBook without clearing it first. A second call therefore
    /// duplicates the chapters and throws at the first actor name already in dicActorsData, since
    /// Dictionary.Add rejects duplicate keys.
    /// </summary>
    public static void ReadXMLBook()
    {
        // Load Resources/XML/StoryBook.xml
        TextAsset bookTextAsset = Resources.Load("XML/StoryBook") as TextAsset;

        // Parse Resources/XML/StoryBook.xml
        XElement xmlDoc = XElement.Parse(bookTextAsset.ToString());

        // Get all Chapters
        IEnumerable<XElement> chapters = xmlDoc.Elements("chapter");

        foreach (XElement chapter in chapters)
        {
            // Create Chapter Object
            StoryChapter tempChapter = new StoryChapter();

            // Get Chapter Name
            tempChapter.name = chapter.Attribute("name").Value;

            // Get Chapter State
            GlobalEnum.ChapterStatus tempState =
                (GlobalEnum.ChapterStatus)GlobalEnum.GetEnumType(chapter.Attribute("state").Value, typeof(GlobalEnum.ChapterStatus));

            if (tempState != GlobalEnum.ChapterStatus.Promotion)
            {
                // The chapter name must be an integer and is turned into a zero-based index, so
                // chapter 2 asks for status 1. A stored status of 0 or more overrides the XML
                // state, and a negative one keeps the XML state.
                int chapterState = GlobalVariables.GetChapterStatus(int.Parse(tempChapter.name) - 1);

                if (chapterState < 0)
                {
                    tempChapter.state = tempState;
                }
                else
                {
                    tempChapter.state = (GlobalEnum.ChapterStatus)chapterState;
                }
            
                // Get Scens
                IEnumerable<XElement> scenes = chapter.Elements("scene");
                
                // Only each scene's name and character count are stored here; its items are filled
                // later by ReadXMLScene.
                foreach (XElement scene in scenes)
                {
                    // Get Scene Name
                    string nameScene = scene.Attribute("name").Value;
                    
                    // Get Number of Chars
                    int numOfChars = int.Parse(scene.Attribute("numOfCharacter").Value);
                   
                    // Create Scene Object
                    StoryScene tempScene = new StoryScene();
                    
                    tempScene.nameChapter = tempChapter.name;
                    tempScene.nameScene = nameScene;
                    tempScene.numOfCharacter = numOfChars;
                    
                    // Add Chapeter
                    tempChapter.listStoryScene.Add(tempScene);
                }
            }
            else
            {
                tempChapter.state = tempState;

                // A promotion chapter gets store links instead of scenes and needs both link
                // children with a url attribute.
                tempChapter.linkgp = chapter.Element("linkgp").Attribute("url").Value;
                tempChapter.linkios = chapter.Element("linkios").Attribute("url").Value;
            }

            // Add Chapter
            GlobalVariables.storyBook.listChapter.Add(tempChapter);
        }

        // Get actors
        IEnumerable<XElement> actors = xmlDoc.Elements("actor");

        foreach (XElement actor in actors)
        {
            string aName = actor.Attribute("name").Value;
            string aTexture = actor.Attribute("texture").Value;
            int isAnim2D = int.Parse(actor.Attribute("isAnima2D").Value);
            ActorData ad = new ActorData(aName, aTexture, isAnim2D);
            GlobalVariables.storyBook.dicActorsData.Add(ad.name, ad);

        }

        Debug.Log("+ Finished ReadXMLBook + " + GlobalVariables.storyBook.listChapter.Count + " : " + GlobalVariables.storyBook.dicActorsData.Count);
    }

    #endregion

    #region - Metode koja citaju svaku scenu pojedinacno, i stvara listu storyItems, sa opet razlizitim materijama  -

    /// <summary>
    /// Parses a scene at most once: if the scene already has items, it only logs an error and
    /// returns.
    /// </summary>
    public static void ReadXMLScene(StoryScene tempScene)
    {
        if (tempScene.listStoryItems.Count > 0)
        {
            Debug.LogError("lista je puna " + tempScene.listStoryItems.Count.ToString());
            return;
        }

        test_sceneNumWord = 0;
        storyItemNum = 0;
        sceneName = tempScene.nameScene;
        // The scene name must have at least six characters or Substring throws; the rest becomes
        // the analytics scene name.
        sceneName = sceneName.Substring(6);

        // The file is looked up at XML/<chapter>/<language>/<scene>, so each language needs its
        // own copy. A missing asset makes the cast give null, and parsing then throws.
        Debug.Log("---------- parsiramo : " + tempScene.nameScene);

        // Load Resources/XML/Chapter 1/Eng/ScenesXXX.xml
        TextAsset bookTextAsset = Resources.Load("XML/" + tempScene.nameChapter + "/" + GlobalVariables.strMyLanguage + "/" + tempScene.nameScene) as TextAsset;

        // Parse Resources/XML/Chapter 1/Eng/ScenesXXX.xml
        XElement xmlDoc = XElement.Parse(bookTextAsset.ToString());

        // Get Story Items
        IEnumerable<XElement> storyItems = xmlDoc.Elements("storyItem");

        foreach (XElement storyItem in storyItems)
        {
            // Get Type
            string strType = storyItem.Attribute("type").Value;
            GlobalEnum.StoryItemType type = 
                (GlobalEnum.StoryItemType)GlobalEnum.GetEnumType(strType, typeof(GlobalEnum.StoryItemType));

            // Get specific StoryItem
            StoryItem tempStoryItem = null;
            switch (type)
            {
                case GlobalEnum.StoryItemType.Narator:
                    tempStoryItem = GetNarator(storyItem);
                    break;

                case GlobalEnum.StoryItemType.StoryLine:
                    tempStoryItem = GetStoryLine(storyItem);
                    break;

                case GlobalEnum.StoryItemType.Choices:
                    tempStoryItem = GetChoices(storyItem);
                    break;

                case GlobalEnum.StoryItemType.ChoicesHairClothes:
                    tempStoryItem = GetChoices(storyItem);
                    // Parsed exactly like Choices, then retagged so the item keeps its own type.
                    tempStoryItem.type = GlobalEnum.StoryItemType.ChoicesHairClothes;
                    break;

                    
                case GlobalEnum.StoryItemType.TheEnd:
                    Debug.Log("Preskacemo THE END, sekciju, ipak nam nije potrebna");
                    // This continue belongs to the foreach, so both the add and the counter
                    // increment are skipped and an end marker takes no item number.
                    continue;

                default:
                    Debug.LogError("Nije ni jedan od tipova: " + strType);
                    // An unknown type stops the whole scene. Items already added stay, and because
                    // the list is then non-empty, a later call for this scene returns at the first
                    // check.
                    return;
            }

            tempScene.listStoryItems.Add(tempStoryItem);
            // Incremented after the add, so the helpers tag each item with its own index in
            // listStoryItems, starting at 0.
            storyItemNum++;
        }

        Debug.Log("+ Finished ReadXMLScene + " + tempScene.listStoryItems.Count);

        Debug.Log("----------------------------------------------------------------------");
        Debug.Log("--------------------   " + sceneName + "   ---------------");
        Debug.Log("----------------------------------------------------------------------");
        Debug.Log("+ Num of words = " + test_sceneNumWord.ToString());
    }

    #endregion
}
