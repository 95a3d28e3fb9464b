using System.Collections;
using UnityEngine;
using SimpleJSON;

/// <summary>
/// Loads the game data sets one after another from the data server (live, staging or local, as
/// AppSettings and DAO.IsInDebugMode say), then raises DAO.OnDataLoaded. On the first load each
/// data set fills a phase of the preloader's bar (4 to 9).
/// </summary>
public class ServerDataInterface
{
    // hosts
    private const string LIVE_DATA_URL_BASE = "https://data.example/data/get.php?data=";  // live server
    private const string STAGING_DATA_URL_BASE = "https://staging.example/data/get.php?data=";  // staging server
    private const string LOCAL_DATA_URL_BASE = "http://local.example/data/get.php?data=";  // local server

    private MonoBehaviour host;
    private IEnumerator loading;
    private bool firstLoad = true;

    public ServerDataInterface(MonoBehaviour host)
    {
        this.host = host;
    }

    /// <summary>
    /// (Re)loads every data set; a load still running is dropped.
    /// </summary>
    public void GetData()
    {
        if (loading != null)
            host.StopCoroutine(loading);
        loading = LoadAll();
        host.StartCoroutine(loading);
    }

    public string GetUrl(string dataName)
    {
        // The local server overrides both staging and live; debug mode picks staging.
        string url;
        if (AppSettings._.LOAD_DATA_FROM_LOCAL_SERVER)
            url = LOCAL_DATA_URL_BASE;
        else if (DAO.IsInDebugMode)
            url = STAGING_DATA_URL_BASE;
        else
            url = LIVE_DATA_URL_BASE;

        return url + dataName + "&cc=" + DAO.CountryCode + "&lang=" + DAO.AppLanguage;
    }

    IEnumerator LoadAll()
    {
        string[] names = { "settings", "language", "cups", "cup_runs", "easy_cup_runs", "tutorial_run", "test_run" };
        JSONNode[] sets = new JSONNode[names.Length];

        for (int i = 0; i < names.Length; i++)
        {
            string url = GetUrl(names[i]);
            DAO.Log("Loading " + url);
            WWW ajax = new WWW(url);
            while (!ajax.isDone)
            {
                yield return null;
            }

            // A missing data set stops the load: the data loaded before stays as it was and
            // OnDataLoaded is not raised.
            if (ajax.error != null)
            {
                Debug.LogError("DAO | Data set '" + names[i] + "' failed to load: " + ajax.error);
                loading = null;
                yield break;
            }

            sets[i] = JSON.Parse(ajax.text);
            // The run sets share the last phase.
            if (firstLoad && Preloader.Instance != null)
                Preloader.Instance.FillLoadingBar(Mathf.Min(4 + i, 9), names[i]);
        }

        DAO.Settings = new Settings(sets[0]);
        DAO.Language = new Language(sets[1]);
        DAO.Cups = sets[2];
        DAO.CupRuns = sets[3];
        DAO.EasyCupRuns = sets[4];
        DAO.TutorialRun = sets[5];
        DAO.TestRun = sets[6];

        firstLoad = false;
        loading = null;
        DAO.Log("Data loaded, language: " + DAO.AppLanguage);
        DAO.RaiseDataLoaded();
    }
}
