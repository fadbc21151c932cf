/*
 * Keeps a TextMeshPro label filled with the localized string for StringID, cased as caseType says.
 * On first launch it stores the system language as "currLan". Every Awake then initializes
 * LocalizationManager from that pref, and Update rewrites the text each frame. The XML classes
 * describe a string resource file that holds one element per string id, with a child element per
 * language.
 */
using System.Threading;
using System.Globalization;
using System.Xml.Serialization;

using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System.Collections.Generic;

 public class SetLocalizedText : MonoBehaviour
{
    public CASE_TYPE caseType = CASE_TYPE.UPPER_FIRST;

    public string StringID;
    private int lastLang;

    void Awake()
    {
        // A missing "FirstStart" key marks the first launch. Only then is the system language
        // saved as the current language.
        if (!PlayerPrefs.HasKey("FirstStart"))
        {
            PlayerPrefs.SetString("currLan", LocalizationManager.GetApplicationSystemLanguage().ToString());
            PlayerPrefs.SetInt("FirstStart", 1);
        }
        else LocalizationManager.i.init(PlayerPrefs.GetString("currLan"));

        LocalizationManager.i.init(PlayerPrefs.GetString("currLan"));
        LocalizeText();
    }

    /// <summary>
    /// The label is refreshed every frame, so a language change in LocalizationManager appears
    /// without reloading the label.
    /// </summary>
    void Update()
    {
        
            LocalizeText();
    }

    void LocalizeText()
    {
        // The string is lower-cased first, then ToTitleCase (current thread culture) capitalizes
        // each word. For example, "KILL the BOSS" becomes "Kill The Boss". Every branch turns the
        // literal two characters \n into real line breaks.
        if (caseType == CASE_TYPE.UPPER_FIRST)
        {
            GetComponent<TextMeshProUGUI>().text =
            System.Threading.Thread.CurrentThread.CurrentCulture.TextInfo.ToTitleCase( 
            LocalizationManager.i.GetText(StringID).Replace("\\n", "\n").ToLower());
        }
        else
        if (caseType == CASE_TYPE.UPPER)
        {
            GetComponent<TextMeshProUGUI>().text = LocalizationManager.i.GetText(StringID).Replace("\\n", "\n").ToUpper();
        }
        else
        if (caseType == CASE_TYPE.LOWER)
        {
            GetComponent<TextMeshProUGUI>().text = LocalizationManager.i.GetText(StringID).Replace("\\n", "\n").ToLower();
        }
        else GetComponent<TextMeshProUGUI>().text = LocalizationManager.i.GetText(StringID).Replace("\\n", "\n");

       
    }
}

/// <summary>
/// Maps &lt;stringresources&gt;&lt;strings&gt;&lt;string id="..."&gt;. Each language field without
/// an attribute is read from a child element of the same name, such as &lt;en&gt; or &lt;de&gt;.
/// </summary>
[XmlRoot("stringresources")]
public class XMLLocalizedStringContainer
{
    [XmlArray("strings")]
    [XmlArrayItem("string")]
    public List<XMLLocalizedStringNode> xmlLocalizedStringNodes = new List<XMLLocalizedStringNode>();
}

public class XMLLocalizedStringNode
{
    [XmlAttribute("id")]
    public string id;
    public string en;
    public string sk;
    public string es;
    public string pt;
    public string it;
    public string de;
    public string fr;
    public string ru;
    public string chn;
    public string chns;
}
