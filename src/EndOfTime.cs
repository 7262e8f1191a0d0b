/*
 * Shows a panel for a timed span: startText resets a counter and shows the panel, Update raises
 * the counter by countSpeed per second, and at 100 it hides the panel, so the default 100 gives
 * about one second.
 */
using TMPro;
using UnityEngine;

public class EndOfTime : MonoBehaviour
{
    public float countSpeed = 100f;
    public GameObject panel;
    float counter;
    bool counting;

    void Start()
    {
        panel.SetActive(false);
    }

    void Update()
    {
        if (counting)
        {
            if (counter < 100)
            {
                counter += 1 * Time.deltaTime * countSpeed;
            }
            else
            {
                panel.SetActive(false);
                counting = false;
            }
        }
    }

    public void startText()
    {
        counter = 0;
        counting = true;
        panel.SetActive(true);
    }
}
