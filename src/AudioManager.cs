/*
 * Holds every game sound as an inspector-assigned clip and plays them through the AudioSource on
 * the same GameObject, keeping that source's volume in step with the "music" PlayerPrefs value.
 * Awake sets the volume before the first frame and Update repeats the same check every frame, so a
 * change to the setting takes effect on the next frame. Play fires one-shots, so several clips can
 * overlap on the single source.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Callers pick a clip field and pass it to Play, as GameButtons does with buttonClick on every
    /// click.
    /// </summary>
    public AudioClip buttonClick;

    public AudioClip purchase;
    public AudioClip AmmoPickUp;
    public AudioClip coin;
    public AudioClip crate_open;
    public AudioClip healthPickUp;
    public AudioClip playerHurt1;
    public AudioClip playerHurt2;
    public AudioClip playerHurt3;
    public AudioClip playerHurt4;
    public AudioClip resultFail;
    public AudioClip resultWin;
    public AudioClip weaponSwitch;
    public AudioClip bossAtack;
    public AudioClip bossRollMark;
    public AudioClip bossRoll;
    public AudioClip explosion1;
    public AudioClip explosion2;
    public AudioClip explosion3;
    public AudioClip granadeThrow;
    public AudioClip granadeFall;
    public AudioClip PlayerDead1;
    public AudioClip PlayerDead2;
    public AudioClip PlayerDead3;
    public AudioClip PlayerDead4;
    public AudioClip shotgun;
    public AudioClip zombieBite2;
    public AudioClip zombieBite1;
    public AudioClip axe1;
    public AudioClip axe2;
    public AudioClip axe3;
    public AudioClip axe4;
    public AudioClip pistol;
    public AudioClip rifleLongRange;
    public AudioClip rifleAuto;
    public AudioClip minigun;
    public AudioClip Swoosh;
    public AudioClip zombieDeath1;
    public AudioClip zombieDeath2;
    public AudioClip zombieDeath3;
    public AudioClip zombieDeath4;
    public AudioClip zombieGrunt1;
    public AudioClip zombieGrunt2;
    public AudioClip zombieGrunt3;
    public AudioClip zombieGrunt4;

    void Awake()
    {
        // GetInt returns 0 for a key that was never saved, so a fresh install starts muted until
        // "music" is set to 1; any nonzero value gives full volume.
        if (PlayerPrefs.GetInt("music") == 0)
            this.gameObject.GetComponent<AudioSource>().volume = 0;
        else
            this.gameObject.GetComponent<AudioSource>().volume = 1;
    }

    private void Update()
    {
        if (PlayerPrefs.GetInt("music") == 0)
            this.gameObject.GetComponent<AudioSource>().volume = 0;
        else
            this.gameObject.GetComponent<AudioSource>().volume = 1;

    }
    /// <summary>
    /// PlayOneShot is scaled by the source volume, so when "music" is 0 these effects are silent as
    /// well.
    /// </summary>
    public void Play(AudioClip clip)
    {
        this.gameObject.GetComponent<AudioSource>().PlayOneShot(clip);
    }
}
