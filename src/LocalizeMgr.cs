/*
 * Keeps one shared instance that holds the current language and looks up localized strings by id
 * in a child LocalizeDB, returning the Japanese or English column.
 */
using Google2u;
using UnityEngine;

public class LocalizeMgr : MonoBehaviour
{
    public enum Lang
    {
        JAPANESE,
        ENGLISH
    }

    public static LocalizeMgr instance = null;
    [HideInInspector]
    public Lang lang;

    private LocalizeDB localizeDB;
    
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            // A later copy destroys its own GameObject so the first instance stays shared.
            Destroy(gameObject);
        }

        localizeDB = GetComponentInChildren<LocalizeDB>();
    }

    public void Init()
    {
        if (Application.systemLanguage == SystemLanguage.Japanese)
        {
            ChangeLang(Lang.JAPANESE);
        }
        else
        {
            ChangeLang(Lang.ENGLISH);
        }
    }

    public void ChangeLang(Lang langType)
    {
        lang = langType;
        // Every change saves, including the one from Init, so DataMgr.instance must exist first.
        DataMgr.instance.SaveLanguage();
    }

    public bool IsJP
    {
        get
        {
            return (lang == Lang.JAPANESE);
        }
    }

    public string Get(string id)
    {
        var row = localizeDB.GetRow(id);
        if (row == null)
        {
            // An unknown id returns this fixed text rather than null.
            return "Error1";
        }

        if (IsJP)
        {
            return row._JA;
        }
        else
        {
            return row._EN;
        }
    }
}
