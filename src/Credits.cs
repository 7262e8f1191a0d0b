using UnityEngine;
using UnityEngine.SceneManagement;

public class Credits : MonoBehaviour
{
    [Header("Settings")]
    public float endTimeMargin;
    public RectTransform creditsObj;
    public AudioSource music;
    
    // Update is called once per frame
    void Update()
    {
        float elapsedTime = 1 / (music.clip.length - endTimeMargin);
        elapsedTime *= music.time;

        float YPos = Mathf.Lerp(0, creditsObj.sizeDelta.y + 640, elapsedTime);
        creditsObj.anchoredPosition = Vector2.up * YPos;

        //Checks if the music is playing to determine wether to end loop or not
        if (!music.isPlaying)
        {
            SceneManager.LoadScene(0);
        }
    }
}
