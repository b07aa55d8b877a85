using UnityEngine;

public class AnimateIn : MonoBehaviour
{
    void Start()
    {
        // Starts at y -2, then slides back to its placed position in two seconds.
        iTween.MoveFrom(this.gameObject, iTween.Hash("y", -2f, "time", 2f, "easeType", "linear"));
    }
    // Update is called once per frame
    void Update()
    {

    }
}
