/*
 * Launches a bomb and blows it up. Shot freezes the Rigidbody2D and, for a nonzero delay, shows a
 * blinking alarm sprite. startShot then makes the body dynamic, pushes it along the stored
 * direction and schedules detonate 3.5 s later. Touching a "net" trigger swaps that timer for a
 * 0.5 s one that detonates and fails the game, and falling below y -6.4 drops all pending timers.
 * detonate hides the bomb, spawns the particle effect and reports the position to BasketGame.
 */
using UnityEngine;
using DG.Tweening;

public class Bomb : MonoBehaviour
{
    Vector2 mDir;

    float mSpeed;

    public GameObject BombAlarm;

    public GameObject CollisionBasketNet;

    public GameObject BombParticlePrefab;

    //粒子特效实例对象
    private GameObject mBombParticle;

    // Use this for initialization
    void Start()
    {
        
    }

    public void Shot(Vector2 dir, float speed, float delay = 0)
    {
        mDir = dir;
        mSpeed = speed; 
        Rigidbody2D rb = GetComponent<Rigidbody2D>();
        // Static holds the bomb in place during the delay; startShot switches it back to Dynamic.
        rb.bodyType = RigidbodyType2D.Static;

        if (delay != 0)
        {
            // The alarm sits 1.5 units above the bomb; one blink is a 0.15 s fade out plus a 0.15
            // s fade in, and SetLoops(-1) repeats it without end.
            BombAlarm = createSpriteRender("bomb_alarm", transform.position + new Vector3(0, 1.5f, 0), "ball");
            SpriteRenderer sr = BombAlarm.GetComponent<SpriteRenderer>();
            Sequence seq = DOTween.Sequence();
            seq.Append(sr.DOFade(0, 0.15f))
                .Append(sr.DOFade(1, 0.15f))
                .SetLoops(-1)
                .Play();
        }
        Invoke("startShot", delay);    
        
    }

    private void startShot()
    {
        if (BombAlarm != null)
        {
            Destroy(BombAlarm);
        }
        Rigidbody2D rb = GetComponent<Rigidbody2D>();
        rb.bodyType = RigidbodyType2D.Dynamic;
        rb = GetComponent<Rigidbody2D>();
        // AddForce uses the default force mode, so mSpeed scales a force along the unit direction
        // rather than setting a velocity.
        rb.AddForce(mSpeed * mDir.normalized);
        Invoke("detonate", 3.5f);

        GamePlay.Instance.BgMusicSource.clip = Game.Config.Bomb;
        GamePlay.Instance.BgMusicSource.Play();
        GamePlay.Instance.AudioEffectSource.PlayOneShot(Game.Config.BallShot,1f);
    }

    

    public void OnTriggerEnter2D(Collider2D collision)
    {
        Debug.Log("Bomb onTriggerEnter2D");
        if (collision.transform.tag == "net")
        {
            // Cancels every pending Invoke on this component, including the 3.5 s detonate and a
            // startShot not yet run, so only inNetDetonate remains.
            CancelInvoke();
            CollisionBasketNet = collision.gameObject;
            Invoke("inNetDetonate",0.5f);
        }
    }

    public void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.transform.tag == "bouncer")
        {
            GamePlay.Instance.AudioEffectSource.PlayOneShot(Game.Config.BombCollision,1f);
        }
    }

    void inNetDetonate()
    {
        detonate();
        if (CollisionBasketNet)
        {
            CollisionBasketNet.transform.parent.gameObject.SetActive(false);
        }
        Debug.Log("inNetDetonate gamefailed");
        BasketGame.Instance.GameFailed();
    }

    void detonate()
    {
        // After the first call the object is inactive, so this guard makes any later call do
        // nothing and the explosion happens once.
        if (gameObject.activeSelf)
        {
            
            GamePlay.Instance.AudioEffectSource.PlayOneShot(Game.Config.Bombboom);
            gameObject.SetActive(false);


           
            mBombParticle = Instantiate(BombParticlePrefab);
            mBombParticle.transform.position = transform.position;

           

            ParticleSystem ps = mBombParticle.GetComponent<ParticleSystem>();
            ps.Play();
            BasketGame.Instance.ImpactedByBomb(transform.position);
        }
    }

    private GameObject createSpriteRender(string resName, Vector3 pos, string sortingLayer)
    {
        Sprite sprite = Resources.Load<Sprite>(resName);
        GameObject go = new GameObject();
        go.AddComponent<SpriteRenderer>().sprite = sprite;
        go.transform.position = pos;
        go.GetComponent<SpriteRenderer>().sortingLayerName = sortingLayer;
        return go;
    }

    void OnDestroy()
    {
        CancelInvoke();

        if (BombAlarm != null)
        {
            Destroy(BombAlarm);
        }

        

        
        if (mBombParticle != null)
        {
           
            Destroy(mBombParticle);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Once the bomb is below y -6.4 and still moving down, all pending timers are dropped, so
        // a bomb that falls off the bottom never detonates or fails the game.
        if (transform.position.y < -6.4)
        {
            if (GetComponent<Rigidbody2D>().velocity.y < 0)
            {
                CancelInvoke();
            }
        }
    }
    
}
