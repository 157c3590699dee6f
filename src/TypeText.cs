/*
 * Types the story text into a UI Text one character at a time. A '$' in the string clears the
 * text, so it can mark the start of a new page.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class TypeText : MonoBehaviour
{
    public string txtStory;
    public Text story;
    public GameObject thirdPos;

    void Start()
    {
        TextStory();
    }

    void TextStory()
    {
        thirdPos.transform.DOLocalMoveX(0, 0).OnComplete(() =>
        {
            thirdPos.transform.DOScale(1, 0).OnComplete(() =>
            {
                StartCoroutine(TypeTxt(txtStory));
            });
        });
    }

    IEnumerator TypeTxt(string msg)
    {
        foreach(char letter in msg.ToCharArray())
        {
            story.text += letter;
            // The '$' is appended first and then cleared, so the next page starts blank.
            if(letter == '$')
            {
                story.text = string.Empty;
            }
            // Each character waits one frame plus 0.01 seconds, so typing speed depends on frame
            // rate.
            yield return 0;
            yield return new WaitForSeconds(0.01f);
        }
    }

}
