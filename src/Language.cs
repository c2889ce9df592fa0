/*
 * Holds localized text. The first access to instance builds the single Language object and loads
 * the Cfg/Language and Cfg/tip tables, where each row is an integer id followed by one text column
 * per language. GetText and GetTipsText search their list by id and return the text for the
 * language set by SetLanguage, which is English until changed, or an empty string when the id is
 * missing.
 */
using System.Collections.Generic;
using UnityEngine;

public class LanguageInfo
{
    public int id { get; set; }
    /// <summary>
    /// Sized for two languages; Load writes NUMTYPE entries, so NUMTYPE must not exceed 2.
    /// </summary>
    public string[] contents = new string[2];
}

public class Language
{
    private static Language _instance;

    public List<LanguageInfo> _infos = new List<LanguageInfo>();
    public List<LanguageInfo> _tipsInfos = new List<LanguageInfo>();

    LaunguageType _type = LaunguageType.EN;

    public static Language instance 
    {
        get 
        {
            if (_instance == null)
            {
                _instance = new Language();
                _instance.Load();
                _instance.LoadPlayTips();
            }
            return _instance;
        }
    }

    public void Load()
    {
        DataTable table = TableFileReader.ReadTableFileFromRes("Cfg/Language", true);

        for (int r = 0; r < table.rows.Count; r++)
        {
            LanguageInfo languageInfo = new LanguageInfo();
            int c = 0;

            // The column counter advances after each read: column 0 holds the id and columns 1
            // onward hold the texts, one per language.
            languageInfo.id = table.GetInt(r, c++, 0);
            for (int i = 0; i < (int)LaunguageType.NUMTYPE; ++i)
            {
                languageInfo.contents[i] = table.GetString(r, c++, string.Empty);
            }
            _infos.Add(languageInfo);
        }
    }

    public void LoadPlayTips()
    {
        DataTable table = TableFileReader.ReadTableFileFromRes("Cfg/tip", true);

        for (int r = 0; r < table.rows.Count; r++)
        {
            LanguageInfo languageInfo = new LanguageInfo();
            int c = 0;

            languageInfo.id = table.GetInt(r, c++, 0);
            for (int i = 0; i < (int)LaunguageType.NUMTYPE; ++i)
            {
                languageInfo.contents[i] = table.GetString(r, c++, string.Empty);
            }
            _tipsInfos.Add(languageInfo);
        }
    }

    public void SetLanguage(LaunguageType type)
    {
        _type = type;
    }

    public string GetText(int id)
    {
        // Linear search where the first row with the id wins if ids repeat.
        for (int i = 0; i < _infos.Count; ++i)
        {
            if (_infos[i].id == id)
            {
                return _infos[i].contents[(int)_type];
            }
        }
        return string.Empty;
    }

    public string GetTipsText(int id)
    {
        for (int i = 0; i < _tipsInfos.Count; ++i)
        {
            if (_tipsInfos[i].id == id)
            {
                return _tipsInfos[i].contents[(int)_type];
            }
        }
        return string.Empty;
    }
}
