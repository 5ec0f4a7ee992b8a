/*
 * Opens and closes the pause menu panel by firing Animator triggers, either from the "Toggle Menu"
 * input button or from UI calls. It can also leave for the main menu scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class InGameMenu : MonoBehaviour
{
    GameObject menuPanel;
    GameObject mainPanel;
    GameObject optionsPanel;

    bool menuShown;


    void Start()
    {
        menuPanel = transform.Find("Menu").gameObject;
        mainPanel = menuPanel.transform.Find("Main").gameObject;
        optionsPanel = menuPanel.transform.Find("Options").gameObject;
    }

    public void Update()
    {
        if (Input.GetButtonDown("Toggle Menu"))
        {
            // menuShown sets the toggle's direction. ToOptions and ToMainPanel keep it true, so
            // the next press closes the menu from either sub-panel.
            if (menuShown)
            {
                BackToGame();
            } else
            {
                ShowMenu();
            }
        }
    }

    public void ShowMenu()
    {
        menuShown = true;
        menuPanel.GetComponent<Animator>().SetTrigger("open");
    }

    public void BackToGame()
    {
        menuShown = false;
        menuPanel.GetComponent<Animator>().SetTrigger("close");
    }

    public void ToOptions()
    {
        menuShown = true;
        menuPanel.GetComponent<Animator>().SetTrigger("toOptions");
    }

    public void ToMainPanel()
    {
        menuShown = true;
        menuPanel.GetComponent<Animator>().SetTrigger("toMain");
    }

    public void ToMainMenu()
    {
        SceneManager.LoadSceneAsync("Main Menu");
    }
}
