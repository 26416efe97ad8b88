/*
 * Marks new news. CheckNews, called by MainMenu through SendMessage, downloads a number and
 * compares it with the saved JNValue; if they differ, it adds a ping-pong alpha tween that blinks
 * this object. NewsClicked saves the downloaded number and removes the tween.
 */
using UnityEngine;
using System.Collections;

public class WeldedexNews : MonoBehaviour
{
    int newsCurrent;
    int newsNew;

    void CheckNews()
    {
        StartCoroutine(DownloadWeldedexNews());
    }

    void NewsClicked()
    {
        // Stores the last downloaded number, so the next check matches and no blink is added.
        DataFile.instance.SaveIntValue("JNValue", newsNew);
        TweenAlpha alpha = gameObject.GetComponent<TweenAlpha>();
        if(alpha)
            Destroy(alpha);
    }

    IEnumerator DownloadWeldedexNews()
    {
        yield return null;
        WWW website = new WWW("http://studio.example/News/new.txt");
        // Checks once per second until the download finishes or reports an error.
        while (!website.isDone && website.error == null)
        {
            yield return new WaitForSeconds(1f);
        }

        if (website.error == null)
        {
            newsCurrent = DataFile.instance.LoadIntValue("JNValue");
            // int.Parse throws on text that is not an integer, which ends the coroutine with no
            // blink.
            newsNew = int.Parse(website.text);
            if (newsNew != newsCurrent)
            {
                TweenAlpha alpha = gameObject.AddComponent<TweenAlpha>();
                alpha.style = UITweener.Style.PingPong;
                alpha.from = 1.0f;
                alpha.to = 0.0f;
                alpha.Play(true);
            }
        }
    }
}
