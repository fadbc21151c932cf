/*
 * Keeps one instance alive across scene loads. On start it loads scene 1 after a one-second wait.
 * LoadScene switches to scene 0 at once, then loads the requested scene index one second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingScript : MonoBehaviour
{
    public static LoadingScript i;

    private void Awake()
    {
        if (i != null)
        {
            Destroy(this);
            return;
        }
        i = this;
        DontDestroyOnLoad(this);
    }
    void Start()
    {
        StartCoroutine(load(1));
    }
    public void LoadScene(int levelToLoad)
    {
        SceneManager.LoadSceneAsync(0);
        StartCoroutine(load(levelToLoad));
    }

    IEnumerator load(int levelToLoad)
    {
        yield return new WaitForSeconds(1f);
        SceneManager.LoadSceneAsync(levelToLoad);
    }
}
