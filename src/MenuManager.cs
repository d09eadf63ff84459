/*
 * Runs the start menu. The name field and the Play button follow whether a "Name" key exists in
 * PlayerPrefs, and Play stores the typed name. The player then goes straight to the Main scene if
 * a "Level" key exists; otherwise the instructions and a start button are shown first. A static
 * DeletePlayer flag, checked in Start, wipes all PlayerPrefs and the item save files.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class MenuManager : MonoBehaviour {

    public static bool DeletePlayer = false;
    private string Name;
    public Button PlayButton;
    public InputField NameInput;
    public Button Delete;
    public Button StarGame;
    public Image Instructions;
    
    public void DeleteStats()
    {
        // DeleteAll clears every PlayerPrefs key, including the stored name, the level and the
        // statistics counters.
        PlayerPrefs.DeleteAll();
        SaveLoad.DeleteItems();
        
    }

    public void PlayButtonClick()
    {
        if (PlayerPrefs.HasKey("Name"))
        {
            ShowInstructions();
        }
        else
        {
            PlayerPrefs.SetString("Name", NameInput.text);
            PlayerPrefs.Save();
            ShowInstructions();
        }

    }
    public void StartGame()
    {
        SceneManager.LoadScene("Main");
    }
    /// <summary>
    /// With no "Level" key, this hides the name entry, Play and Delete controls and shows the
    /// instructions with the start button.
    /// </summary>
    public void ShowInstructions() 
    {
        if (PlayerPrefs.HasKey("Level"))
        {
            SceneManager.LoadScene("Main");
        }
        else
        {
            PlayButton.gameObject.SetActive(false);
            NameInput.gameObject.SetActive(false);
            Delete.gameObject.SetActive(false);
            Instructions.gameObject.SetActive(true);
            StarGame.gameObject.SetActive(true);
        }
    }
    void Start () {
        if(DeletePlayer==true)
        {
            DeleteStats();
            DeletePlayer = false;
        }
	}
	
	
	/// <summary>
	/// Play is enabled once a name is stored or the field holds any non-empty text.
	/// </summary>
	void Update () {

        if (PlayerPrefs.HasKey("Name"))
        {
            NameInput.gameObject.SetActive(false);
            PlayButton.interactable = true;
        }
        else
        {

            NameInput.gameObject.SetActive(true);
            PlayButton.interactable = false;
            Name = NameInput.text;
            if (Name != string.Empty)
            {
                PlayButton.interactable = true;
            }
        }
	}
}
