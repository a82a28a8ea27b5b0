/*
 * Closes a built game on ExitGame; in the editor Application.Quit has no effect.
 */
using UnityEngine;

public class exitscr : MonoBehaviour
{
    public void ExitGame()
    {
        Application.Quit();
    }
    
}
