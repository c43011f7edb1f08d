using System;
using System.Collections;
using UnityEngine;

/*
    hiscore_manager
    Local and world high-score lists

*/

[System.Serializable]
public class hiscore_manager : MonoBehaviour {

    public	static string url = "http://localhost:5080/";	//world-score server
    public	static int numHiscores = 4;
    public	static string[] resultNames = new string[numHiscores];
    public	static int[] resultScores = new int[numHiscores];
    public	static string[] wwwResultNamesA = new string[numHiscores];
    public	static int[] wwwResultScoresA = new int[numHiscores];
    public	static bool wwwGetScoreComplete;
    public	static bool wwwPostScoreComplete;

//----------------------------Initialization-----------------------------

public virtual void Start()
{
    // The local list is kept in PlayerPrefs, highest first. A score of 0 is an empty row.
    for (int i = 0; i < numHiscores; i++)
    {
        resultNames[i] = PlayerPrefs.GetString("HiscoreName" + i);
        resultScores[i] = PlayerPrefs.GetInt("HiscoreScore" + i);
    }
}

//----------------------------Local list---------------------------------

public static bool CheckLocalHiscore(int score)
{
    return score > resultScores[numHiscores - 1];
}

/// <summary>
/// Puts the score in at its rank, moving the lower ones down, and saves the list.
/// </summary>
public static void SetHScore_locally(int score, string name)
{
    int i = numHiscores - 1;
    if (!CheckLocalHiscore(score))
        return;
    for (; i > 0 && score > resultScores[i - 1]; i--)
    {
        resultScores[i] = resultScores[i - 1];
        resultNames[i] = resultNames[i - 1];
    }
    resultScores[i] = score;
    resultNames[i] = name;
    for (i = 0; i < numHiscores; i++)
    {
        PlayerPrefs.SetString("HiscoreName" + i, resultNames[i]);
        PlayerPrefs.SetInt("HiscoreScore" + i, resultScores[i]);
    }
}

//----------------------------World list---------------------------------

public static bool CheckWorldHiscore(int score)
{
    return score > wwwResultScoresA[numHiscores - 1];
}

/// <summary>
/// The server answers one "score TAB name" line a score, highest first. Rows it does not fill are
/// empty. The flag is set when the request has ended, whether it succeeded or not.
/// </summary>
public static IEnumerator GetScores()
{
    WWW www = new WWW(url);
    yield return www;
    if (www.error == null)
    {
        string[] lines = www.text.Split('\n');
        for (int i = 0; i < numHiscores; i++)
        {
            string[] entry = (i < lines.Length) ? lines[i].Split('\t', 2) : new string[0];
            wwwResultScoresA[i] = (entry.Length == 2) ? int.Parse(entry[0]) : 0;
            wwwResultNamesA[i] = (entry.Length == 2) ? entry[1] : String.Empty;
        }
    }
    else
        Debug.Log("World scores: " + www.error);
    wwwGetScoreComplete = true;
}

public static IEnumerator PostScore(string name, int score, int n)
{
    WWWForm form = new WWWForm();
    form.AddField("name", name);
    form.AddField("score", score);
    form.AddField("n", n);
    WWW www = new WWW(url, form);
    yield return www;
    if (www.error != null)
        Debug.Log("World score not posted: " + www.error);
    wwwPostScoreComplete = true;
}
}
