/*
 * Counts down with Invoke from 5 after a failed level and opens the result view at 0. A relive
 * click stops the count and relives the player only when the rewarded video loaded and gave its
 * reward; otherwise it also opens the result view.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shown when a level fails: counts down from 5 to the result view, or relives the player through a
/// rewarded video.
/// </summary>
public class ContinueView : MonoBehaviour
{
    public Text CountDownText;

    int mCount;

    public void StartCountDown()
    {
        // Cancelling first keeps a repeated start from running two countdown chains at once.
        CancelInvoke("countDown");
        mCount = 5;
        CountDownText.text = "" + mCount;
        Invoke("countDown", 1);
    }

    void countDown()
    {
        mCount--;
        CountDownText.text = "" + mCount;
        // The text shows 4, 3, 2, 1 and then 0, when the result view opens about five seconds
        // after the start; Invoke runs on scaled time, so a paused game stalls the count.
        if (mCount <= 0)
        {
            BasketGame.Instance.ShowResultView();
        }
        else
        {
            Invoke("countDown", 1);
        }
    }

    public void onReliveClicked()
    {
        CancelInvoke("countDown");
        Analysis.Instance.OnClickReliveButton();
        Ads.Instance.ShowRewardedVideo((bool isReqSucc, bool isRewarded) => {
            if (isReqSucc && isRewarded)
            {
                Analysis.Instance.OnReliveSuccess();
                GamePlay.Instance.ButtonEffectSource.PlayOneShot(Game.Config.Relive);
                BasketGame.Instance.Relive();
            }
            else
            {
                BasketGame.Instance.ShowResultView();
            }
        });
    }
}
