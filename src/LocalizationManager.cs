/*
 * Holds localized strings for seven language codes behind a lazily created singleton. init must
 * run before GetText: it builds a fresh table, fills it through initStrings from an XML resource,
 * and then maps a Unity-style language name to the current code. GetText reads from that table.
 * GetApplicationSystemLanguage stands apart: it asks the Android default locale for its English
 * language name and falls back to Unity's own setting.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

public class LocalizationManager
{
    public static LocalizationManager instance;

    public static LocalizationManager i
    {
        get
        {
            if (instance == null)
            {
                instance = new LocalizationManager();
            }
            return instance;
        }
    }

    /// <summary>
    /// Each code must also be a field on the XML node type, because initStrings reads the field of
    /// that exact name by reflection.
    /// </summary>
    string[] languages = { "en", "de", "fr", "es", "pt", "it", "ru" };
    Dictionary<string, string> unityLanguages = new Dictionary<string, string>();
    private Dictionary<string, Dictionary<string, string>> localizedContent;
    string _currentLanguage = "en";

    public LocalizationManager()
    {
        unityLanguages.Add("English", "en");
        unityLanguages.Add("German", "de");
        unityLanguages.Add("French", "fr");
        unityLanguages.Add("Spanish", "es");
        unityLanguages.Add("Portuguese", "pt");
        unityLanguages.Add("Italian", "it");
        unityLanguages.Add("Russian", "ru");
        // Slovak has no text column of its own and falls back to the English texts.
        unityLanguages.Add("Slovak", "en");
    }
    public void initStrings()
    {
        XmlSerializer serializer = new XmlSerializer(typeof(XMLLocalizedStringContainer));
        Stream stream = new MemoryStream((Resources.Load("localized_texts/LStrings") as TextAsset).bytes);
        XMLLocalizedStringContainer _loadedXmlData = serializer.Deserialize(stream) as XMLLocalizedStringContainer;
        stream.Close();

        // Builds an id-to-text table for each code. A node with id X and field de ends up at
        // localizedContent["de"][X]. A repeated id makes Add throw.
        for (int a = 0; a < languages.Length; a++)
        {
            Dictionary<string, string> texts = new Dictionary<string, string>();
            string lang = languages[a];
            for(int b = 0; b < _loadedXmlData.xmlLocalizedStringNodes.Count; b++)
            {
                string value = (string)_loadedXmlData.xmlLocalizedStringNodes[b].GetType().GetField(lang).GetValue(_loadedXmlData.xmlLocalizedStringNodes[b]);
                texts.Add(_loadedXmlData.xmlLocalizedStringNodes[b].id, value);
            }
            localizedContent.Add(lang, texts);
        }
    }

    public string GetText(string ID)
    {
        // Only a missing key or language yields an empty string. If init has not run,
        // localizedContent is still null and that exception is not caught here.
        try
        {
            return localizedContent[_currentLanguage][ID];
        }
        catch (System.Collections.Generic.KeyNotFoundException)
        {
            return "";
        }
    }

    public static SystemLanguage GetApplicationSystemLanguage()
    {
        string lang = "English";
        // The display language is requested in US English, so the name reads like "German", which
        // is spelled like the SystemLanguage enum member.
        try
        {
            AndroidJavaClass javaLanguageClass = new AndroidJavaClass("java/util/Locale");
            AndroidJavaObject currentLocale = javaLanguageClass.CallStatic<AndroidJavaObject>("getDefault");
            AndroidJavaObject usLocale = javaLanguageClass.GetStatic<AndroidJavaObject>("US");
            lang = currentLocale.Call<string>("getDisplayLanguage", usLocale);
        }
        catch
        {
            // If any Java call throws, Unity's own system language is used instead.
            return Application.systemLanguage;
        }

        SystemLanguage r;
        try
        {
            // A name with no matching enum member, compared case-sensitively, becomes
            // SystemLanguage.Unknown.
            r = (SystemLanguage)System.Enum.Parse(typeof(SystemLanguage), lang);
        }
        catch
        {
            r = SystemLanguage.Unknown;
        }
        return r;
    }

    public void init(string currentLanguage)
    {
        // A new table on each call keeps the Add calls in initStrings from colliding with a
        // previous load.
        localizedContent = new Dictionary<string, Dictionary<string, string>>();
        initStrings();

        string result;
        // Expects a name such as "German". Any name not in unityLanguages selects "en".
        if (unityLanguages.TryGetValue(currentLanguage, out result))
        {
            _currentLanguage = result;
        }
        else
        {
            _currentLanguage = "en";
        }
    }
}
