/*
 * Types the text of the Text on this object letter by letter at an even rate. SetDuration sets how
 * long the whole text takes. StartTypeWriting takes the Text's current text, empties it and lets
 * Update add letters as time passes until the whole text shows again.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChatTypewriter : MonoBehaviour
{
    //Self Component
    private Text selfText;

    private string fullText;
    private float duration;
    private float elapsed;
    private bool writing;

    public void SetDuration(float seconds)
    {
        this.duration = seconds;
    }

    public void StartTypeWriting()
    {
        this.selfText = this.GetComponent<Text>();
        this.fullText = this.selfText.text;
        this.elapsed = 0;
        this.writing = true;
        this.ShowLetters();
    }

    // Update is called once per frame
    void Update()
    {
        if (this.writing)
        {
            this.elapsed += Time.deltaTime;
            this.ShowLetters();
        }
    }

    private void ShowLetters()
    {
        int shown = this.fullText.Length;
        if (this.elapsed < this.duration)
        {
            shown = (int)(this.fullText.Length * this.elapsed / this.duration);
        }
        else
        {
            this.writing = false;
        }
        this.selfText.text = this.fullText.Substring(0, shown);
    }
}
