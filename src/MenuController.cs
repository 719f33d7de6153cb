using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Button handlers for scene changes, quitting and the click sound.
/// </summary>
public class MenuController : MonoBehaviour{

    public AudioClip _Ping;

    //Szene wechseln zu Main:
    public void PlayGame(){
        // Each name has to match a scene in the build settings.
        SceneManager.LoadScene("Main");
    }

    //Spiel beenden:
    public void CloseGame() {
        // Quit has no effect in the editor.
        Application.Quit();
    }

    //Zurück ins Hauptmenu:
    public void LoadMenu() {
        SceneManager.LoadScene("Menu");
    }

    //Laden der Highscore Szene:
    public void HighScores() {
        SceneManager.LoadScene("HighScore");
    }

    //Sound wenn Button gedrückt wird
    public void PlaySound() {
        AudioSource.PlayClipAtPoint(_Ping, transform.position);
    }
}
