/*
 * Loads the HOME scene in the background while a bar fills, then fades a panel to black and lets
 * the scene take over. The loader and the bar are separate coroutines that share isSceneReady. The
 * bar fills faster once the scene is ready. SimpleFadeIn starts only when the bar reaches 1, and
 * it releases activation at the end.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainSceneLoader : MonoBehaviour
{
    public Image loadingBar;
    public Image panelImage;
    AsyncOperation ao;
    
    private bool isSceneReady = false;

    private void Awake()
    {
        StartCoroutine(AsynchronousLoad("HOME"));
        StartCoroutine("LoadingBar");
        TelbetorPromo.RequestTelbetorPromo();
    }

    IEnumerator AsynchronousLoad(string scene)
    {
        yield return null;

        ao = SceneManager.LoadSceneAsync(scene);
        // Holding activation keeps the new scene from replacing this one until the fade has
        // finished.
        ao.allowSceneActivation = false;

        while (!isSceneReady)
        {
            float progress = Mathf.Clamp01(ao.progress / 0.9f);
            // With activation held, Unity's load progress stops at 0.9, so that value marks the
            // scene as fully loaded.
            if (ao.progress == 0.9f)
            {
                isSceneReady = true;
            }
            yield return null;
        }
    }

    IEnumerator LoadingBar()
    {
        yield return null; // to prevent freezing on scene while waiting for loading scene
        float fill = 0f;

        // At 0.01 per frame the bar needs about 100 frames; once the scene is ready, 0.02 halves
        // the frames that remain.
        while (fill < 1f)
        {
            if (isSceneReady)
            {
                fill += 0.02f;
            }
            else
            {
                fill += 0.01f;
            }

            loadingBar.fillAmount = fill;
            yield return null;
        }
        StartCoroutine("SimpleFadeIn");
    }

    IEnumerator SimpleFadeIn()
    {
        panelImage.color = Color.clear;
        panelImage.enabled = true;

        float alpha = 0;
        // Alpha steps 0, 0.2, up to 1.0, and the colour lags one step behind the check, so the
        // loop ends after alpha 1.0 is shown; pure black is then set exactly.
        while (panelImage.color.a < 0.96f)
        {
            panelImage.color = new Color(0, 0, 0, alpha);
            alpha += 0.2f;
            yield return new WaitForSeconds(0.001f);
        }
        panelImage.color = Color.black;

        ao.allowSceneActivation = true;
    }
}
