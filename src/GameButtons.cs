/*
 * One component shared by many UI buttons, with behaviour chosen by the inspector ID. OnClick
 * plays the click sound, then either loads a scene or scales pause-menu panels through
 * GameController, tracking gameUiPhase: 0 for no menu, 1 for the pause screen, 2 for the mission
 * description. The remaining public methods are wired to gameplay buttons and forward to the
 * player's PlayerAnimationControl.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GameButtons : MonoBehaviour
{
    GameController control;

    /// <summary>
    /// OnClick handles 0, 1, 2, 3, 4, 6, 7 and 8; any other ID, such as 5, only plays the click
    /// sound.
    /// </summary>
    public int ID;

    void Awake()
    {
        control = GameObject.Find("GM").GetComponent<GameController>();

        // Only the music button needs a starting sprite; an unset "music" key reads 0 and shows
        // musicOff, matching AudioManager's muting.
        if (ID == 6)
        {
            //set music button sprite
            if (PlayerPrefs.GetInt("music") == 1)
            {
                this.gameObject.transform.GetChild(0).GetComponent<Image>().sprite = control.musicOn;
            }
            else
            {
                this.gameObject.transform.GetChild(0).GetComponent<Image>().sprite = control.musicOff;
            }
        }
    }

    public void OnClick()
    {
        control.audiomanager.Play(control.audiomanager.buttonClick);
        switch (ID)
        {
            //Main menu

            case 0: //start game button
                {
                    // SetScene is a GameController coroutine, but it runs on this button's
                    // component and stops if this button is deactivated.
                    StartCoroutine(control.SetScene(1));
                    break;
                }
            case 1: //settings
                {
                    control.gameUiPhase = 1;
                    control.pauseScreen.transform.DOScale(1, 0.5f);
                    control.bgFade.DOFade(0.7f, 0.5f);
                    control.gamePaused = true;
                    break;
                }
            case 2: //close settings 
                {
                    control.gameUiPhase = 0;
                    control.pauseScreen.transform.DOScale(0, 0.5f);
                    control.bgFade.DOFade(0f, 0.5f);
                    control.gamePaused = false;
                    break;
                }
            case 3: //change game mode button (pause menu)
                {
                    StartCoroutine(control.SetScene(2));
                    break;
                }
            case 4:
                {
                    StartCoroutine(control.SetScene(1));
                    break;
                }
            case 8: //continue or restart game
                {
                    // Context-sensitive: from phase 1 it closes the pause screen like ID 2, from
                    // phase 2 it returns to the pause screen, and in phase 0 it does nothing.
                    if(control.gameUiPhase == 1)
                    {
                        control.gameUiPhase = 0;
                        control.pauseScreen.transform.DOScale(0, 0.5f);
                        control.bgFade.DOFade(0f, 0.5f);
                        control.gamePaused = false;
                    }
                    else if(control.gameUiPhase == 2)
                    {
                        // Going back leaves gamePaused and bgFade unchanged, since the game stays
                        // paused on the pause screen.
                        control.gameUiPhase = 1;
                        control.pauseScreen.transform.DOScale(1, 0.5f);
                        control.pauseDesc.transform.DOScale(0, 0.5f);
                        control.pauseBackButton.transform.DOScale(0, 0.5f);
                        control.pauseLogo.transform.DOScale(0, 0.5f);
                    }
                    break;
                }
            case 6: //sound and music button
                {
                    // Any value other than 1, including an unset key, toggles to 1; AudioManager
                    // applies the new volume on its next Update.
                    if (PlayerPrefs.GetInt("music") == 1)
                    {
                        PlayerPrefs.SetInt("music", 0);
                        this.gameObject.transform.GetChild(0).GetComponent<Image>().sprite = control.musicOff;
                    }
                    else
                    {
                        PlayerPrefs.SetInt("music", 1);
                        this.gameObject.transform.GetChild(0).GetComponent<Image>().sprite = control.musicOn;
                    }
                    break;
                }
            case 7: // pause menu change screen to show mission desc
                {
                    // Phase 2 swaps the pause screen for the description, back button and logo; ID
                    // 8 reverses this.
                    control.gameUiPhase = 2;
                    control.pauseScreen.transform.DOScale(0, 0.5f);
                    control.pauseDesc.transform.DOScale(1, 0.5f);
                    control.pauseBackButton.transform.DOScale(1, 0.5f);
                    control.pauseLogo.transform.DOScale(1, 0.5f);
                    break;
                }
        }
    }


    public void CycleWeapon(int indexOfGun)
    {
        control.player.GetComponent<PlayerAnimationControl>().CycleWeapon(indexOfGun);
    }

    public void ShootCurrGun()
    {
        // Skips the call while already shooting, so repeated presses do not restart it.
        if(!control.player.GetComponent<PlayerAnimationControl>().shooting)
            control.player.GetComponent<PlayerAnimationControl>().ShootCurrGun();
    }

    public void StopShooting()
    {
        control.player.GetComponent<PlayerAnimationControl>().StopShooting();
    }

    public void KnifeHit()
    {
        control.player.GetComponent<PlayerAnimationControl>().KnifeHit();
    }

    public void ChargeNade()
    {
        control.player.GetComponent<PlayerAnimationControl>().ChargeNade();
    }

    public void StopNadeCharging()
    {
        // StopNadeCharging is a coroutine, run on this button's component.
        StartCoroutine(control.player.GetComponent<PlayerAnimationControl>().StopNadeCharging());
    }
}
