/*
 * Shows a line as "[PLAYER] TEXT" in each Text of texts. After a delay, it widens the parent of
 * texts[1] toward the width of texts[0], sweeping a karaoke fill across the line, and hides itself
 * once the fill is full and the display time has passed.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerKaraokeText : MonoBehaviour
{
    public Text[] texts;
    public float scrollSpeed;

    float _currentDelay;
    float _currentTime;
    float _startTime;
    bool _active;

    public void ShowText(string player, string text, float time, float delay)
    {
        this.gameObject.SetActive(true);
        // Collapses the fill's width so each new line sweeps from empty.
        texts[1].transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(0, texts[1].transform.parent.GetComponent<RectTransform>().sizeDelta.y);
        
        foreach (var t in texts)
            t.text = "[" + player.ToUpper() + "] " + text.ToUpper();

        _startTime = Time.time;
        _currentDelay = delay;
        _currentTime = time;
        _active = true;
    }

    void LateUpdate()
    {
        if (_active)
        {
            if (Time.time < (_startTime + _currentDelay))
                return;

            texts[1].transform.parent.GetComponent<RectTransform>().offsetMax = Vector2.MoveTowards(texts[1].transform.parent.GetComponent<RectTransform>().offsetMax, new Vector2(texts[0].GetComponent<RectTransform>().rect.width, texts[1].transform.parent.GetComponent<RectTransform>().offsetMax.y), scrollSpeed * Time.deltaTime);
            Canvas.ForceUpdateCanvases();

            if (texts[1].transform.parent.GetComponent<RectTransform>().offsetMax.x >= texts[0].GetComponent<RectTransform>().rect.width)
            {
                // Time counts from ShowText, delay included. With delay 2.5 and time 8, the sweep
                // starts at 2.5 s, and the object hides at 8 s or when the fill completes,
                // whichever comes later.
                if (Time.time >= (_startTime + _currentTime))
                {
                    this.gameObject.SetActive(false);
                    _active = false;
                }
            }
        }
    }
}
