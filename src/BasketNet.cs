/*
 * Gives a hoop's net its reactions: a trigger entry counts the hit and marks a shot, a bomb
 * entering hides the whole hoop a second later, and body collisions play a short vertical squash
 * tween that clears the counters when it ends. The backboard methods switch on a board that sits
 * beside this net under the shared parent object.
 */
using UnityEngine;
using DG.Tweening;

public class BasketNet : MonoBehaviour {

    bool mIsCollision;
    int mCount = 0;
    bool mShotIn = false;
    // Use this for initialization
    void Start () {

	}

    public void OnTriggerEnter2D(Collider2D collision)
    {
        mCount++;

        Debug.Log("onTriggerEnter2D");
        mShotIn = true;

        if (collision.gameObject.tag == "bomb")
        {
            // Hides the net's parent, the whole hoop, after one second, and only if it is still
            // active.
            Invoke("impactedByBomb", 1f);
        }
    }

    public void OnCollisionEnter2D(Collision2D collision)
    {
        // Post-increment: the squash runs when the count was 1 or 0 before this hit; Reset at the
        // end of the tween sets the count back to 0.
        if (mCount++ == 1)
        {
            mIsCollision = true;
            runScaleAction();
          
        }
        else if(mCount == 1)
        {
            runScaleAction();
        }
       
    }

    void runScaleAction()
    {
        Sequence seq = DOTween.Sequence();
        // Stretches Y to 1.1 over 0.3 s and back to 1 over 0.2 s; the final callback runs Reset.
        seq.Append(transform.DOScaleY(1.1f, 0.3f));
        seq.Append(transform.DOScaleY(1, 0.2f));
        seq.AppendCallback(() => {
            Reset();
        });
        seq.Play();
    }
    
    public void ShowBackboardLeft()
    {
        GameObject obj = transform.parent.Find("leftBoard").gameObject;
        obj.SetActive(true);
    }

    public void ShowBackboardRight()
    {
        GameObject obj = transform.parent.Find("rightBoard").gameObject;
        obj.SetActive(true);
    }

    void Reset()
    {
        mCount = 0;
        mIsCollision = false;
        mShotIn = false;
    }

    void impactedByBomb()
    {
        GameObject basketnet = transform.parent.gameObject;

        if (basketnet.activeSelf)
        {
            basketnet.SetActive(false);
        }
    }
}
