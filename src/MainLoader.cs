/*
 * Startup logic that wipes saved prefs when the older build flag is present without the current
 * one. It then sends players who finished the tutorial level to the main menu. Everyone else goes
 * into the tutorial level with the first mountain's first character.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainLoader : MonoBehaviour
{
    private const string OldBuildDate = "Build 29.05.19";
    private const string BuildDate = "Build 12.06.19";
    
    private void Awake()
    {
        if (!ExtendedPlayerPrefs.GetBool(BuildDate) && ExtendedPlayerPrefs.GetBool(OldBuildDate))
            ResetGame();
        
        if (TutorialManager.Finished(TutorialKey.TutorialLevelCompleted))
        {
            SceneManager.LoadScene("MainMenu");
            // Returning here keeps the tutorial setup below from running once the main menu load
            // has been started.
            return;
        }

        MountainsAdministrator.InitializeTutorialLevel();
        
        MountainsAdministrator.MountainsData[0].Restock();
        
        GameManager.LoadLevel(MountainsAdministrator.TutorialLevelData, MountainsAdministrator.MountainsData[0].CharactersData.Characters[0]);
    }
    
    private void ResetGame()
    {
        PlayerPrefs.DeleteAll();
        // Written after DeleteAll, which would otherwise erase it. With this flag set and the old
        // one gone, the reset does not repeat on later launches.
        ExtendedPlayerPrefs.SetBool(BuildDate, true);
    }
}
