/*
 * Turns the Escape key, which is the Android back button, into a back action for each scene. On
 * HOME it closes the how-to-play panel if that panel is open, and otherwise quits. On GAMEPLAY it
 * goes to home or to the shop, depending on which scene came before. In any other scene it returns
 * to the previous scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AndroidInput : MonoBehaviour {

    void Update () {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Debug.Log("esc");

            if (SceneManager.GetActiveScene().name == "HOME")
            {
                if (MainMenuUIManager._instance.howToPlayPanel.activeInHierarchy)
                {
                    MainMenuUIManager._instance.howToPlayPanel.SetActive(false);
                    return;
                }
                else
                {
                    Application.Quit();
                }
            }
       
            else if (SceneManager.GetActiveScene().name == "GAMEPLAY")
            {
                // While _gameRunning is true the press is ignored, so the back action only happens
                // once the round has stopped.
                if (GameManager._instance._gameRunning)
                {
                    return;
                }

                if(SceneFadeInOut._instance.PreviousScene == "HOME")
                {
                    UIManager._instance._OnClickHome();

                }else
                    UIManager._instance._OnclickOpenShop();
                                             
            }

            else
            {
                SceneFadeInOut._instance._LoadPreviousScene();             
            }
        }

        if (Input.GetKeyDown(KeyCode.Home))
        {
    
        }
    }
}
