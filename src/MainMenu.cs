/*
 * Switches between the main, play (rules) and credits panels and records the one showing in text.
 * From the rules panel any key press loads scene index 1, while Escape returns to the main panel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    [SerializeField]
    private GameObject mainScreen;
    [SerializeField]
    private GameObject playScreen;
    [SerializeField]
    private GameObject creditsScreen;

    private string text = "main";

    public GameObject HighScoreText;
    private bool inRulesMenu;

    // Start is called before the first frame update
    void Start()
    {
        // Returning here from a pause or defeat leaves timeScale at 0, and it outlasts the load.
        Time.timeScale = 1;

    }

    // Update is called once per frame
    void Update()
    {
        // Escape is checked first, so on the rules screen it returns to the main panel instead of
        // starting the game.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            MainMenuScreen();
        }
        else if(Input.anyKeyDown && inRulesMenu && text.Equals("rules")) // loads game after rules
        {
            SceneManager.LoadScene(1);
        }



    }

    public void Play()
    {
        mainScreen.SetActive(false);
        playScreen.SetActive(true);
        this.inRulesMenu = true;
        text = "rules";

    }

    public void Credits()
    {
        mainScreen.SetActive(false);
        creditsScreen.SetActive(true);
        // Credits also sets inRulesMenu, but text becomes "credits", so a key press there doesn't
        // load the game.
        this.inRulesMenu = true;
        text = "credits";

    }

    public void MainMenuScreen()
    {
        creditsScreen.SetActive(false);
        playScreen.SetActive(false);
        mainScreen.SetActive(true);
        this.inRulesMenu = false;
        text = "main";
    }

    public void QuitGame()
    {
        Application.Quit();
    }
}
