using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Title_Controller : MonoBehaviour
{
    public Text startbutton;
    const string start = "START";

    // Start is called before the first frame update
    void Start()
    {
        startbutton.text = start;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnStart()
    {
        // The scene name must match the game scene's name in the build settings.
        SceneManager.LoadScene("Main Scenes");
    }
}
