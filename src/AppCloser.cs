/*
 * Logs, then quits the running player; the editor ignores Application.Quit.
 */
using UnityEngine;

public class AppCloser : MonoBehaviour
{
    public void CloseApp()
    {
        Debug.Log("Quitting application...");
        Application.Quit();
    }
}
