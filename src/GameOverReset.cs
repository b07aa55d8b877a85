/*
 * Reloads the Main scene when the left mouse button is released.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameOverReset : MonoBehaviour
{
    void Start()
    {

    }
    void Update()
    {
        if (Input.GetMouseButtonUp(0))
            SceneManager.LoadScene("Main");
    }
}
