/*
 * Fills a UI Dropdown with the app's available languages and switches the app language when the
 * user picks another one. InitLanguages turns each name in DAO.Settings.AvailableLanguages into a
 * sprite-name nick and copies the matching entry from the languages list, so option indices follow
 * that list's order; it then selects the current language. OnLanguageChange stores the new
 * language in DAO.AppLanguage, starts a scene transition and waits for its shown event before
 * requesting data from the server.
 */
using RTL;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class languageDropDown : MonoBehaviour
{
    private int currentLang;
    public Dropdown dD;

    public List<Dropdown.OptionData> languages;

    private string[] savedLanguages =
    {
        "SP", "CA", "FR", "DE", "RU", "PT", "KO", "ZH", "JP","AR","TR"
    };

    private void Start()
    {
        InitLanguages();
    }

    private void InitLanguages()
    {
        for (var i = 0; i < DAO.Settings.AvailableLanguages.Count; i++)
        {
            // A name with no matching sprite in languages adds no option, so the indices of later
            // options shift down by one.
            AddElement(ConvertLangNameToLangNick(DAO.Settings.AvailableLanguages[i]));
        }
        // currentLang is set before dD.value, so OnLanguageChange, which compares the two, sees no
        // change from this assignment. Example: available English and Catalan give the options
        // English and Catalonic, and AppLanguage Catalan selects index 1.
        currentLang = GetLangIdByLangName(DAO.AppLanguage);
        dD.value = currentLang;
    }

    public void AddElement(string language)
    {
        foreach (var l in languages)
        {
            // Options are matched by the name of their image sprite, which holds the nick; a
            // duplicate entry in languages adds the option twice.
            if (l.image.name == language)
            {
                dD.options.Add(l);
            }
        }
    }

    public void OnLanguageChange()
    {
        if (currentLang == dD.value) return;
        SceneTransitionContainer.Instance.showTransition();
        currentLang = dD.value;
        DAO.AppLanguage = ConvertLangNickToLangName(dD.options[currentLang].image.name);
        AnimationEvents.OnSceneTransitionShownEvent += OnSceneTransitionShown;
    }

    private void OnSceneTransitionShown()
    {
        // Unsubscribing first makes the handler run once per language change.
        AnimationEvents.OnSceneTransitionShownEvent -= OnSceneTransitionShown;
        DAO.Instance.SERVER.GetData();
    }

    private string ConvertLangNickToLangName(string nick)
    {
        // An unknown nick falls back to English, as does an unknown name in the reverse mapping.
        switch (nick)
        {
            case "English":
                return "English";
            case "Spanish":
                return "Spanish";
            case "Catalonic":
                return "Catalan";
            case "French":
                return "French";
            case "German":
                return "German";
            case "Russian":
                return "Russian";
            case "Portuguesse":
                return "Portuguese";
            case "Korean":
                return "Korean";
            case "Chinese":
                return "Chinese";
            case "Japanese":
                return "Japanese";
            case "Arabic":
                return "Arabic";
            case "Turkish":
                return "Turkish";
        }
        return "English";
    }

    private string ConvertLangNameToLangNick(string name)
    {
        switch (name)
        {
            case "English":
                return "English";
            case "Spanish":
                return "Spanish";
            case "Catalan":
                return "Catalonic";
            case "French":
                return "French";
            case "German":
                return "German";
            case "Russian":
                return "Russian";
            case "Portuguese":
                return "Portuguesse";
            case "Korean":
                return "Korean";
            case "Chinese":
                return "Chinese";
            case "Japanese":
                return "Japanese";
            case "Arabic":
                return "Arabic";
            case "Turkish":
                return "Turkish";
        }
        return "English";
    }

    private int GetLangIdByLangName(string name)
    {
        for (var n = 0; n < dD.options.Count; n++)
        {
            if (dD.options[n].image.name == ConvertLangNameToLangNick(name))
                return n;
        }

        // Falls back to the first option when the language has no option.
        return 0;
    }
}
