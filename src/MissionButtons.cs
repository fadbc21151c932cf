/*
 * A mission-select button. When clicked, it fills the shared MenuController's mission panel with
 * localized texts and with this button's own sprite, shows the panel, and saves the chosen mission
 * to PlayerPrefs under "levelType". Awake finds the controller on the scene object named "GM", so
 * that object must exist before any click. ID picks the localized keys and becomes the stored
 * levelType.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionButtons : MonoBehaviour {

    /// <summary>
    /// Chooses the branch in onClick and is saved unchanged as "levelType". Any value outside 0–4
    /// makes a click do nothing.
    /// </summary>
    public int ID;

    private MenuController control;

    void Awake() {
        // GameObject.Find returns null when no object is named "GM". The GetComponent call would
        // then throw.
        control = GameObject.Find("GM").GetComponent<MenuController>();
    }

    public void onClick() {
        switch(ID) {
            case 0:
                // The text is the localized "Difficulty" label joined, with no separator, to the
                // text of this button's first child TextMeshPro label. Every mission button
                // therefore needs that label at child index 0.
                control.difficulty.text = LocalizationManager.i.GetText("Difficulty")
                    + gameObject.transform.GetChild(0).GetComponent<TMPro.TextMeshProUGUI>().text;
                control.catchPhrase.text = LocalizationManager.i.GetText("KillZombieBoss");
                control.description.text = LocalizationManager.i.GetText("Mission1");
                // The panel icon copies this button's own Image sprite, so the button's look also
                // serves as the mission icon.
                control.missionIcon.GetComponent<Image>().sprite = gameObject.GetComponent<Image>().sprite;
                control.ShowMissionBG();
                // PlayerPrefs keeps the chosen mission across scene loads and sessions, stored
                // under the same number as ID.
                PlayerPrefs.SetInt("levelType", 0);
            break;
            case 1:
                control.difficulty.text = LocalizationManager.i.GetText("Difficulty") 
                                        + gameObject.transform.GetChild(0).GetComponent<TMPro.TextMeshProUGUI>().text;
                control.catchPhrase.text = LocalizationManager.i.GetText("CollectCoins");
                // Description key numbers don't follow ID: ID 1 shows "Mission5", ID 2 "Mission4",
                // ID 3 "Mission3" and ID 4 "Mission2".
                control.description.text = LocalizationManager.i.GetText("Mission5");
                control.missionIcon.GetComponent<Image>().sprite = gameObject.GetComponent<Image>().sprite;
                control.ShowMissionBG();
                PlayerPrefs.SetInt("levelType", 1);
            break;
            case 2:
                control.difficulty.text = LocalizationManager.i.GetText("Difficulty")
                    + gameObject.transform.GetChild(0).GetComponent<TMPro.TextMeshProUGUI>().text;
                control.catchPhrase.text = LocalizationManager.i.GetText("ProtectTheStreet");
                control.description.text = LocalizationManager.i.GetText("Mission4");
                control.missionIcon.GetComponent<Image>().sprite = gameObject.GetComponent<Image>().sprite;
                control.ShowMissionBG();
                PlayerPrefs.SetInt("levelType", 2);
            break;
            case 3:
                control.difficulty.text = LocalizationManager.i.GetText("Difficulty") 
                                        + gameObject.transform.GetChild(0).GetComponent<TMPro.TextMeshProUGUI>().text;
                control.catchPhrase.text = LocalizationManager.i.GetText("RunForYourLife");
                control.description.text = LocalizationManager.i.GetText("Mission3");
                control.missionIcon.GetComponent<Image>().sprite = gameObject.GetComponent<Image>().sprite;
                control.ShowMissionBG();
                PlayerPrefs.SetInt("levelType", 3);
            break;
            case 4:
                control.difficulty.text = LocalizationManager.i.GetText("Difficulty")
                    + gameObject.transform.GetChild(0).GetComponent<TMPro.TextMeshProUGUI>().text;
                control.catchPhrase.text = LocalizationManager.i.GetText("StayAlive");
                control.description.text = LocalizationManager.i.GetText("Mission2");
                control.missionIcon.GetComponent<Image>().sprite = gameObject.GetComponent<Image>().sprite;
                control.ShowMissionBG();
                PlayerPrefs.SetInt("levelType", 4);
            break;
        }
    }

}
