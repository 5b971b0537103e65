/*
 * Shows a text tip that fades out and then hides itself. Start caches the child Text named Tip and
 * deactivates the object, so ShowTip needs Start to have run first. ShowTip activates the object,
 * waits one second, then fades the sprite and the text to transparent over half a second.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Tip : MonoBehaviour
{
    public static Tip Instance;
    private Text mText;


    private void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    private void Start()
    {
        mText = transform.Find("Tip").gameObject.GetComponent<Text>();
        mText.text = string.Empty;
        gameObject.SetActive(false);
    }

    public void ShowTip(string tip)
    {
        gameObject.SetActive(true);
        mText.text = tip;

        SpriteRenderer sp = GetComponent<SpriteRenderer>();

        Sequence mySequence = DOTween.Sequence();
        mySequence.AppendInterval(1);
        mySequence.Append(sp.DOFade(0, 0.5f));
        // Inserting at time 1 makes the text fade run alongside the sprite fade instead of after
        // it.
        mySequence.Insert(1, mText.DOFade(0, 0.5f));
        mySequence.AppendCallback(delegate()
        {
            HideTip();
            // Restoring full alpha lets the next ShowTip start visible.
            sp.DOFade(1, 0.2f);
            mText.DOFade(1, 0.2f);
        });

        mySequence.Play();
    }

    private void HideTip()
    {
        gameObject.SetActive(false);
    }
}
