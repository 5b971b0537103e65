/*
 * Drives one ball through a shot. Shot stores the direction, speed and spin and holds the body
 * kinematic, with an optional blinking alarm during the delay. StartGame then switches the body to
 * dynamic and applies the force. Touching the net schedules BallShotIn, which scores 2 points, or
 * 1 point if the ball touched an edge during the flight. A failure is reported when the ball falls
 * below the screen, or when the JudgeGameOver polling finds it at rest with no pencil left. The
 * mIsStart flag gates both failure paths.
 */
using UnityEngine;
using DG.Tweening;

public class BasketBall : MonoBehaviour {
	/// <summary>
	/// True from StartGame until the ball scores or fails. Update and JudgeGameOver only report
	/// failure while it is set.
	/// </summary>
	private bool mIsStart = false;
    private Vector2 mPrePos;

    private Vector2 mDir = new Vector2(0, 0);
    private float mSpeed = 0;
    private float mAngularVelocity = 0;

    public bool mIsShottedIn = false;

    public SpriteRenderer SkinSprite;
    private GameObject mLightDot;
    private GameObject BallAlarm;
    private GameObject mScoreSprite;

	// Use this for initialization
	void Start () {
        // The light dot is a separate root object, not a child, so Update moves it every frame and
        // OnDestroy must destroy it.
        mLightDot = createSpriteRender("light_dot", transform.position + new Vector3(0.1f, 0.1f, 0), "ball");
        SkinSprite.sprite = Game.Skin.GetCurrentBallSprite();

        // Ball skins with id 20 or higher show no highlight.
        if (Game.Skin.CurrentBallSkinId >= 20) {
            mLightDot.SetActive(false);
		}
	}

    public void StartGame()
    {
        if (BallAlarm != null)
        {
            Destroy(BallAlarm);
        }

        var rigidBody = GetComponent<Rigidbody2D>();
        rigidBody.bodyType = RigidbodyType2D.Dynamic;
        // The direction is normalized, so only mSpeed sets the magnitude: dir (3,4) with speed 100
        // gives a force of (60,80).
        rigidBody.AddForce(mSpeed * mDir.normalized);
        rigidBody.angularVelocity = mAngularVelocity;
        GamePlay.Instance.AudioEffectSource.PlayOneShot(Game.Config.BallShot);
        // Reset on every shot so the score reflects edge contact during this flight only.
        mCollisionEdge = false;
        mIsStart = true;
        mIsShottedIn = false;
        // Starting position for the first stillness comparison in JudgeGameOver.
        mPrePos = transform.position;
    }
    
    public void Shot(Vector2 dir, float speed, float delay = 0)
    {
        var rigidBody = GetComponent<Rigidbody2D>();
        // Kinematic keeps gravity from moving the ball while it waits out the delay.
        rigidBody.bodyType = RigidbodyType2D.Kinematic;
        mDir = dir;
        mSpeed = speed;
        mAngularVelocity = 500;

        if (delay != 0)
        {
            BallAlarm = createSpriteRender("ball_alarm", transform.position + new Vector3(0, 1.5f, 0), "ball");
            SpriteRenderer spriteAlarm = BallAlarm.GetComponent<SpriteRenderer>();
            Sequence fadeOutAndin = DOTween.Sequence();
            fadeOutAndin.Append(spriteAlarm.DOFade(0, 0.15f));
            fadeOutAndin.Append(spriteAlarm.DOFade(1, 0.15f));
            // Fades out and back in every 0.3 s with endless loops, until StartGame destroys the
            // alarm object.
            fadeOutAndin.SetLoops(-1);
            fadeOutAndin.Play();
        }

        // The call is made by method name, so renaming StartGame breaks it without any compile
        // error.
        this.Invoke("StartGame", delay);
    }

    public void OnTriggerEnter2D(Collider2D collision)
    {
        Debug.Log("Ball onTriggerEnter2D");
        if (collision.transform.tag == "net")
        {
            // Every net entry schedules a call, but the CancelInvoke at the start of BallShotIn
            // drops the calls that are still pending.
            this.Invoke("BallShotIn", 0.5f);
        }
    }

    private bool mCollisionEdge = false;
    public void OnCollisionEnter2D(Collision2D collision)
    {
        Debug.Log("Ball OnCollisionEnter2D");
        if (collision.transform.tag == "bouncer")
        {
            GamePlay.Instance.AudioEffectSource.PlayOneShot(Game.Config.BallCollision);
        }
        else if (collision.transform.tag == "edge")
        {
            // A single edge contact in a flight is enough to lower the score to 1.
            mCollisionEdge = true;
        }
    }

    public void BallShotIn()
    {
        // Cancels every pending Invoke on this component, including the JudgeGameOver loop, so a
        // failure cannot be reported after a score.
        CancelInvoke();
        mIsStart = false;
        mIsShottedIn = true;
        SpriteRenderer sprite = GetComponent<SpriteRenderer>();
        Debug.Log("BallShotIn");

        Tween ballFadeout = sprite.DOFade(0, 0.4f);
        Tween lightDotFadeout = mLightDot.GetComponent<SpriteRenderer>().DOFade(0, 0.5f);

        Vector3 effectPos = transform.position + new Vector3(0, 0.5f, 0);
        mScoreSprite = createSpriteRender(mCollisionEdge?"add1": "add2", effectPos, "net");
        GamePlay.Instance.ButtonEffectSource.PlayOneShot(mCollisionEdge?Game.Config.BallAdd1: Game.Config.BallAdd2);
        SpriteRenderer scoreSprite = mScoreSprite.GetComponent<SpriteRenderer>();
        Sequence addUp = DOTween.Sequence();
        // On this timeline the score sprite rises 0.3 units over 1.1 s and fades out between 0.8 s
        // and 1.3 s. At 0.2 s the basket count grows by 1 or 2 and GameOver runs.
        addUp
        .Append(mScoreSprite.transform.DOMove(effectPos +new Vector3(0, 0.3f, 0), 1.1f))
        .Insert(0.8f, scoreSprite.DOFade(0, 0.5f))
        .InsertCallback(0.2f, delegate ()
        {
            BasketGame.Instance.IncreaseBasketNum(mCollisionEdge?1:2);
            BasketGame.Instance.GameOver();
        });
        
        addUp.Play();

        var rb2d = GetComponent<Rigidbody2D>();
        // High drag and gravity make the fading ball sink and stop quickly.
        rb2d.drag = 80;
        rb2d.gravityScale = 10;
        GamePlay.Instance.AudioEffectSource.PlayOneShot(Game.Config.BallDisappear);
    }

    public void JudgeGameOver()
    {
        Vector2 curPos = transform.position;
        
        Debug.Log("BasketBall judgeGameOver");
        // Unity compares Vector2 values approximately, so a ball at rest since the check one
        // second earlier counts as unmoved. It fails only when BasketGame also reports no pencil
        // left.
        if (mIsStart && (mPrePos == curPos) && !BasketGame.Instance.HasPencilLeft())
        {
            CancelInvoke();
            mIsStart = false;
            Debug.Log("judgeGameOver,GameFailed");
            BasketGame.Instance.GameFailed();
        }
        else
        {
            mPrePos = curPos;
            // Reschedules itself every second, even while mIsStart is false. Only CancelInvoke or
            // a failure stops the loop.
            Invoke("JudgeGameOver", 1);
        }
    }

    // Update is called once per frame
    void Update () {
        // Requiring downward velocity means a ball still rising below the line is not failed yet.
        if (mIsStart && transform.position.y < -6.4 && GetComponent<Rigidbody2D>().velocity.y < 0)
        {
            Debug.Log("drop out of window:y = " + transform.position.y);
            Debug.Log("drop out of window:v.y = " + GetComponent<Rigidbody2D>().velocity.y);
            CancelInvoke();
            mIsStart = false;
            BasketGame.Instance.GameFailed();
        }

        // light dot follow
        mLightDot.transform.position = transform.position + new Vector3(0.15f, 0.15f, 0);
    }

    void OnDestroy()
    {
        CancelInvoke();

        // The helper sprites are root objects, so they would outlive the ball unless they are
        // destroyed here.
        Destroy(mLightDot);
        if (BallAlarm != null)
        {
            Destroy(BallAlarm);
        }
        if (mScoreSprite != null)
        {
            Destroy(mScoreSprite);
        }
    }

    private GameObject createSpriteRender(string resName, Vector3 pos, string sortingLayer)
    {
        Sprite sprite = Resources.Load<Sprite>(resName);
        var obj = new GameObject(resName);
        var renderer = obj.AddComponent<SpriteRenderer>();
        renderer.sprite = sprite;
        obj.transform.position = pos;
        // The sorting layer name decides which layer the new sprite is drawn on, here "ball" or
        // "net".
        obj.GetComponent<SpriteRenderer>().sortingLayerName = sortingLayer;
        return obj;
    }
}
