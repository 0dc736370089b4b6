/*
 * Starts loading the "Plugins" scene in the background with activation held back, plays the intro
 * movie, shows the splash object, then allows the loaded scene to activate. Awake starts
 * LoadPlugins before ActivateScene because StartCoroutine runs a coroutine up to its first yield
 * at once, so async is already set when ActivateScene uses it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class IntroMoviePlayer : MonoBehaviour {

    [SerializeField]
    string movieFileName;
    [SerializeField]
    GameObject originalSplash;

    AsyncOperation async;
    void Awake()
    {
        StartCoroutine(LoadPlugins());
        StartCoroutine(PlayIntroMovie());
        ActivateScene();
    }

    IEnumerator LoadPlugins()
    {
        async = SceneManager.LoadSceneAsync("Plugins");
        async.allowSceneActivation = false;
        yield return async;
    }

    IEnumerator PlayIntroMovie()
    {
        // Adds the extension only when it is missing: "intro" becomes "intro.mp4", while
        // "intro.mp4" stays unchanged.
        if (!movieFileName.Contains (".mp4"))
        {
            movieFileName = movieFileName.Insert(movieFileName.Length, ".mp4");
        }
        Handheld.PlayFullScreenMovie (movieFileName, Color.black, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.AspectFill);
        originalSplash.SetActive(true);
        yield return new WaitForEndOfFrame();
    }

    void ActivateScene()
    {
        async.allowSceneActivation = true;
    }
}
