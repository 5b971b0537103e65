/*
 * Runs a draw-a-line basketball game: it builds each level's hoops, bouncers, balls, bombs and
 * diamonds from LevelConfig, lets the player draw up to three lines with pointer events, and
 * decides whether the level is won or lost. Pointer down starts a LineRenderer, dragging appends
 * points and box colliders, and pointer up after the third line stops drawing and starts a
 * six-second check. GameOver moves on to the next level once every ball is in a net, while that
 * check or GameFailed leads to the continue or result view. Everything spawned for a level goes
 * into mOneLevelObj, which clearObjForThisLevel destroys before the next screen.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

public class BasketGame : MonoBehaviour, IPointerUpHandler, IDragHandler, IPointerDownHandler
{
    public GameObject Line;
    [SerializeField]
    public List<GameObject> mPencils = new List<GameObject>();
    [SerializeField]
    public List<GameObject> Menus =new List<GameObject>();
   
    Vector2 mBeginPos;
    /// <summary>
    /// Line objects drawn in the current level; its count is the number of pencils used, and the
    /// pointer handlers stop new lines at three.
    /// </summary>
    ArrayList mDraws = new ArrayList();
    /// <summary>
    /// Every object spawned for the current level, drawn lines included; clearObjForThisLevel
    /// destroys them all and empties the list.
    /// </summary>
    ArrayList mOneLevelObj = new ArrayList();

    bool mCanDraw = true;
    float LineWidth = 0.15f;
    Vector3 mDiff;
    bool mIsRelive = false;

    /// <summary>
    /// Point count of the line being drawn; DrawLine stops adding points once it passes
    /// mMaxPointNum.
    /// </summary>
    int mPointIdx = 0;

    Vector3 mStartDrawPos;
    Vector3 mLastDrawPos;

    public GameObject BallPrefab;
    public GameObject BasketNetPrefab;
    public GameObject BombPrefab;
    public GameObject BouncerPrefab;
    public GameObject DiamondPrefab;

    private List<GameObject> mCurrentBalls = new List<GameObject>();
    private List<GameObject> mCurrentBasketNets = new List<GameObject>();
    private List<GameObject> mCurrentBombs = new List<GameObject>();

    public GameObject CameraObj;
    public GameObject BasketNetAnimation;
    public GameObject CurrentShottedInNum;
    public GameObject CurrentDiamondNum;

    public GameObject ContinueLayer;
    public GameObject StartObjects;
    public GameObject PlayObjects;
    public GameObject ResultView;
    public GameObject PauseView;
    public Text LevelText;
    public Button FreeGift;

    /// <summary>
    /// Set in Awake, so other scripts reach the running game through this static.
    /// </summary>
    public static BasketGame Instance;

    private int mMaxPointNum = 70;
    
    bool mStartGame = false;
    int mLevel;
    /// <summary>
    /// Snapshot of mLevel taken on pointer up; IsLevelPassed fails the level only if mLevel is
    /// unchanged six seconds later.
    /// </summary>
    int mPreLevel;
    LevelData mCurrentLevelData;
    
    private bool mIsDark = true;
    public GameObject TutorialLine;
    public GameObject TutorialFinger;
    private Tweener mTutorialTweener;
    bool mIsPaused = false;

    [HideInInspector]
    public int ShotInScore = 0;
    int mCurrentDiamondNum = 0;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        mCurrentDiamondNum = PlayerPrefs.GetInt(PrefsName.savedNumberOfDiamonds, 0);
        RefreshDiamondNum();
        showTutorial();
        StartGame();
        // The saved flag is inverted here because switchBg flips it again before saving: a stored
        // 1 becomes false, switchBg turns it back to true and applies the dark background.
        mIsDark = PlayerPrefs.GetInt(PrefsName.IsDarkBg, 0) == 1;
        mIsDark = !mIsDark;
        switchBg();
    }

    public void RefreshDiamondNum(int i = 0)
    {
        mCurrentDiamondNum += i;
        CurrentDiamondNum.GetComponent<Text>().text = "" + mCurrentDiamondNum;
        PlayerPrefs.SetInt(PrefsName.savedNumberOfDiamonds, mCurrentDiamondNum);
        // Only nonzero changes are reported, so the call from Start with the default 0 updates the
        // label and prefs without an analytics event.
        if (i != 0)
        {
            Analysis.Instance.OnCoinChanged(i);
        }
    }

    void setMenuVisible(bool visible)
    {
        foreach(GameObject menu in Menus)
        {
            menu.SetActive(visible);
        }
    }

    private void switchBg()
    {
        GameObject bgBtn = transform.Find("start/switchBgBtn").gameObject;
        
        Image img = bgBtn.GetComponent<Image>();
        Camera cam = CameraObj.GetComponent<Camera>();
       
        var currentColor = cam.backgroundColor;
        mIsDark = !mIsDark;
        // Saved at once so the next Start restores this choice.
        PlayerPrefs.SetInt(PrefsName.IsDarkBg, mIsDark ? 1 : 0);
        if (mIsDark)
        {
            cam.backgroundColor = new Color(0, 0, 0, 0.8f);
            img.sprite = Resources.Load("icon2", typeof(Sprite)) as Sprite;
        }
        else
        {
            cam.backgroundColor = new Color(0.875f, 0.875f, 0.875f, 1f);
            img.sprite = Resources.Load("icon1", typeof(Sprite)) as Sprite;
        }
    }

    public void OnLightClicked()
    {
        switchBg();
    }

    void hidePencils()
    {
        foreach (var pencil in mPencils)
        {
            Image img = pencil.GetComponent<Image>();
            img.color = Color.white;
            pencil.SetActive(false);
        }
    }

    void showPencils()
    {
        Sprite sp = Resources.Load("pencil", typeof(Sprite)) as Sprite;
       
        foreach (var pencil in mPencils)
        {
            Image img = pencil.GetComponent<Image>();
            img.sprite = sp;
            pencil.SetActive(true);
        }
    }

    void setPencilUsed(int idx)
    {
        // Only the first three pencils can be greyed; any other index is ignored.
        if (idx < 0 || idx >= 3)
        {
            return;
        }
        // startDrawLine passes mDraws.Count - 1, so the first line greys pencil 0 and the third
        // greys pencil 2.
        GameObject pencil = mPencils[idx];
        Image img = pencil.GetComponent<Image>();
        img.sprite = Resources.Load("pencil_grey", typeof(Sprite)) as Sprite;
      
    }

    void showStartMenu()
    {
        StartObjects.SetActive(true);
        PlayObjects.SetActive(false);
        ContinueLayer.SetActive(false);
        ResultView.SetActive(false);
        PauseView.SetActive(false);
    }

    void showPlayMenu()
    {
        StartObjects.SetActive(false);
        PlayObjects.SetActive(true);
        ContinueLayer.SetActive(false);
        ResultView.SetActive(false);
        PauseView.SetActive(false);
    }

    void showContinueView()
    {
        // Level objects are destroyed before the continue layer appears and starts its countdown.
        clearObjForThisLevel();
        StartObjects.SetActive(false);
        PlayObjects.SetActive(false);
        ContinueLayer.SetActive(true);
        ResultView.SetActive(false);
        PauseView.SetActive(false);

        ContinueView cv = ContinueLayer.GetComponent<ContinueView>();
        cv.StartCountDown();     
    }

    public void ShowResultView()
    {
        // PlayTimes is incremented in StartGame, so on every fifth play (5, 10, 15) an
        // interstitial is shown first and the result view appears only from the ad callback.
        if (Game.PlayTimes % 5 == 0)
        {       
            Ads.Instance.ShowInterstitial(() => {
                StartCoroutine(OnRestartShowInterstitial());
            });       
        }
        else
        {
            displayResultView();
        }
    }

    void displayResultView()
    {
        clearObjForThisLevel();
        StartObjects.SetActive(false);
        PlayObjects.SetActive(false);
        ContinueLayer.SetActive(false);
        ResultView.SetActive(true);
        PauseView.SetActive(false);
    }

    private IEnumerator OnRestartShowInterstitial()
    {
        // WAITING A FRAME UNTIL ALL OBJECTS DESTROYED
        yield return null;
        displayResultView();
        yield return null;
    }

    public void ShowPauseView()
    {
        // The "top" sorting layer draws the canvas with the pause view above the rest;
        // hidePauseView puts it back on "Default".
        gameObject.GetComponent<Canvas>().sortingLayerName = "top";
        PauseView.SetActive(true);
    }

    public void hidePauseView()
    {
        gameObject.GetComponent<Canvas>().sortingLayerName = "Default";
        PauseView.SetActive(false);
    }

    void showTutorial()
    {
        TutorialLine.SetActive(true);
        TutorialFinger.SetActive(true);

        // The looping tween is built once, with -1 loops repeating it without end; later calls
        // restart that same tween instead of creating another.
        if (mTutorialTweener == null)
        {
            mTutorialTweener = ((RectTransform)TutorialFinger.transform).DOAnchorPos(new Vector2(80, -210), 1.5f);
            mTutorialTweener.SetLoops(-1);
        }
        else
        {
            mTutorialTweener.Restart(true, -1);
        }
    }

    public void StartGame()
    {
        // The start screen gets its own hoop and ball at fixed positions; they join mOneLevelObj
        // so the first NextLevel clears them.
        GameObject net = createSingleBasketNet(new Vector2(-1.03f, -1.02f));

        GameObject ball = createSingleBall(new Vector2(2.5f, 1.2f));

        net.SetActive(true);

        GameObject board = net.transform.Find("leftBoard").gameObject;
        board.SetActive(true);
        ball.SetActive(true);

        Rigidbody2D rigidBody = ball.GetComponent<Rigidbody2D>();
        // Static holds the ball in place until the first drag switches it to Dynamic in OnDrag.
        rigidBody.bodyType = RigidbodyType2D.Static;

        mCanDraw = true;
        // Set to -1 so the first increaseLevel in NextLevel lands on index 0 and the label shows
        // "1".
        mLevel = -1;

        mStartGame = false;
        mIsRelive = false;

        ShotInScore = 0;
        Game.PlayTimes++;

        showPencils();
        showStartMenu();

        CurrentShottedInNum.SetActive(false);

        mCurrentBalls.Add(ball);
        mCurrentBasketNets.Add(net);

        mOneLevelObj.Add(ball);
        mOneLevelObj.Add(net);
    }

    public void GameFailed()
    {
        // Pending checks are cancelled first so a scheduled IsLevelPassed cannot report the
        // failure a second time.
        CancelInvoke("IsLevelPassed");
        cancelBallAndBombInvoke();
        int score = PlayerPrefs.GetInt(PrefsName.highScore, 0);
        if (ShotInScore > score)
        {
            PlayerPrefs.SetInt(PrefsName.highScore, ShotInScore);
        }


        mCanDraw = false;
        CancelInvoke("NextLevel");

        // A player who already relived gets the result view; otherwise the continue view offers a
        // relive. Either appears after two seconds.
        if (mIsRelive)
        {
            mIsRelive = false;
            Invoke("ShowResultView", 2);
        }
        else
        {
            Invoke("showContinueView", 2);            
        }
    }

    void cancelBallAndBombInvoke()
    {
        foreach(var ball in mCurrentBalls)
        {
            BasketBall obj = ball.GetComponent<BasketBall>();
            obj.CancelInvoke();
        }
        foreach(var bomb in mCurrentBombs)
        {
            Bomb obj = bomb.GetComponent<Bomb>();
            obj.CancelInvoke();
        }
    }

    public void GameOver()
    {
        // Nothing happens until every ball reports mIsShottedIn; an empty ball list counts as all
        // in.
        if (isAllBallInBasketNet())
        {
            mCanDraw = false;

            cancelBallAndBombInvoke();

            Debug.Log("success for this level");
            foreach (var net in mCurrentBasketNets)
            {
                // Animations are spawned before clearObjForThisLevel so each one takes its net's
                // position before the nets are destroyed.
                playBasketNetAnimation(net);
            }
            clearObjForThisLevel();
            Invoke("NextLevel",1f);
        }
    }

    void increaseLevel()
    {
        mLevel++;
        LevelText.text = "" + (mLevel+1);
    }

    public void IncreaseBasketNum(int num)
    {
        ShotInScore += num;
        Debug.Log("IncreaseBasketNum " + ShotInScore);
        CurrentShottedInNum.SetActive(true);
        CurrentShottedInNum.GetComponent<Text>().text = "" + ShotInScore;
    }

    bool isAllBallInBasketNet()
    {
        foreach(GameObject ball in mCurrentBalls)
        {
            BasketBall bb = ball.GetComponent<BasketBall>();
            if (!bb.mIsShottedIn)
            {
                return false;
            }
        }
        return true;
    }

    void playBasketNetAnimation(GameObject net)
    {
        // Inactive nets, such as one hidden by a bomb, get no animation.
        if (net.activeSelf)
        {
            net.SetActive(false);
            GameObject anim = GameObject.Instantiate(BasketNetAnimation);
            anim.transform.position = net.transform.position;
            anim.GetComponent<Animator>().enabled = true;
        }
    }   

    void clearObjForThisLevel()
    {
        // Destroys every spawned object of the level, lines included, and empties all tracking
        // lists so ball checks and isInBasketNet see nothing from the old level; background music
        // stops too.
        foreach (Object o in mOneLevelObj)
        {
            Destroy(o);
        }
        mOneLevelObj.Clear();
        mDraws.Clear();
        mCurrentBalls.Clear();
        mCurrentBombs.Clear();
        mCurrentBasketNets.Clear();
        GamePlay.Instance.BgMusicSource.Stop();
    }

    public void Relive()
    {
        // Relive goes through NextLevel, which increments mLevel, so play resumes at the following
        // level index with fresh pencils.
        mIsRelive = true;
        NextLevel();
    }

    public void NextLevel()
    {
        // Stops a queued NextLevel from GameOver or a pending failure check from running after the
        // level has already changed.
        CancelInvoke("NextLevel");
        CancelInvoke("IsLevelPassed");
        clearObjForThisLevel();
        increaseLevel();
        // Out-of-range indexes fall back to 40: with 50 levels, finishing index 49 gives 50, which
        // becomes 40, then 41 and so on, so LevelConfigData needs more than 40 entries.
        if (mLevel >= LevelConfig.Instance.LevelConfigData.Count || mLevel < 0)
        {
            mLevel = 40;
        }

        mCurrentLevelData = LevelConfig.Instance.LevelConfigData[mLevel];

        createBasketNets();

        createBouncers();

        createBalls();

        createBombs();

        createDiamonds();

        showPencils();

        showPlayMenu();

        // Drawing is switched back on here because GameFailed, GameOver and the third pointer up
        // turn it off.
        mCanDraw = true;

        Debug.Log("level = " + mLevel);
    }

    public void ReStartGame()
    {
        clearObjForThisLevel();
        showTutorial();
        StartGame();
        setMenuVisible(true);
    }

    void createBasketNets()
    {
        foreach (BasketNetData data in mCurrentLevelData.BasketNets)
        {           
            GameObject net = createSingleBasketNet(data.pos);
            
            GameObject bkn = net.transform.Find("net").gameObject;
            BasketNet bn = bkn.GetComponent<BasketNet>();
            // If both flags are set, the left backboard wins.
            if (data.leftBackboard)
            {
                bn.ShowBackboardLeft();
            }
            else if (data.rightBackboard)
            {
                bn.ShowBackboardRight();
            }
            // The level angle becomes a z rotation; isInBasketNet narrows its zone only for a
            // rotation of exactly 45 degrees.
            net.transform.eulerAngles = new Vector3(0, 0, data.angle);

            mOneLevelObj.Add(net);
            mCurrentBasketNets.Add(net);
            
        }
    }

    GameObject createSingleBasketNet(Vector2 pos)
    {
        // Spawned objects become siblings of this object under its parent, not its children.
        GameObject net = GameObject.Instantiate(BasketNetPrefab, transform.parent);
        net.transform.position = pos;
        net.SetActive(true);
        return net;
    }

    void createBalls()
    {
        foreach (BallData data in mCurrentLevelData.Balls)
        {
            GameObject ball = createSingleBall(data.pos);
            mOneLevelObj.Add(ball);
            mCurrentBalls.Add(ball);

            BasketBall bb = ball.GetComponent<BasketBall>();
            // Each ball launches with the level's direction, speed and delay.
            bb.Shot(data.direction,data.speed,data.delay);
        }
    }

    GameObject createSingleBall(Vector2 pos)
    {
        GameObject ball = GameObject.Instantiate(BallPrefab, transform.parent);
        ball.transform.position = pos;
        ball.SetActive(true);
        return ball;
    }


    void createBombs()
    {
        foreach (BombData data in mCurrentLevelData.Bombs)
        {
            GameObject bomb = createSingleBomb(data.pos);

            mOneLevelObj.Add(bomb);
            mCurrentBombs.Add(bomb);

            Bomb b = bomb.GetComponent<Bomb>();
            
                // Bombs launch the same way as balls, from their own level data.
                b.Shot(data.direction, data.speed, data.delay);
           
        }
    }

    GameObject createSingleBomb(Vector2 pos)
    {
        GameObject bomb = GameObject.Instantiate(BombPrefab, transform.parent);
        bomb.transform.position = pos;
        bomb.SetActive(true);
        return bomb;
    }

    void createBouncers()
    {
        foreach (BouncerData data in mCurrentLevelData.Bouncers)
        {
            GameObject bouncer = GameObject.Instantiate(BouncerPrefab, transform.parent);
            bouncer.transform.position = data.pos;
            bouncer.SetActive(true);
            mOneLevelObj.Add(bouncer);
        }
    }

    void createDiamonds()
    {
        foreach (DiamondData data in mCurrentLevelData.Diamonds)
        {
            GameObject diamond = GameObject.Instantiate(DiamondPrefab, transform.parent);
            diamond.transform.position = data.pos;
            diamond.SetActive(true);
            mOneLevelObj.Add(diamond);
        }
    }

    void shotBall(GameObject ball)
    {
        BasketBall bb = ball.GetComponent<BasketBall>();
    }

    void shotBomb()
    {

    }

    public void OnDrag(PointerEventData eventData)
    {
        if (mIsPaused)
        {
            return;
        }
        // First drag of a game: balls become Dynamic and start, menus and tutorial hide, and
        // mStartGame keeps this from repeating until StartGame resets it.
        if (!mStartGame)
        {
            foreach (GameObject ball in mCurrentBalls)
            {
                Rigidbody2D rigidBody = ball.GetComponent<Rigidbody2D>();
                rigidBody.bodyType = RigidbodyType2D.Dynamic;
                BasketBall bb = ball.GetComponent<BasketBall>();
                bb.StartGame();
                setMenuVisible(false);
            }
            mStartGame = true;
            TutorialLine.SetActive(false);
            TutorialFinger.SetActive(false);
            mTutorialTweener.Pause();

            Analysis.Instance.OnStartGamePlay();
        }
        Debug.Log("ondrag");
        // The limit here is <= 3 so the third line can keep growing while dragging, whereas
        // OnPointerDown uses < 3 so no fourth line can start.
        if (mCanDraw && mDraws.Count<=3)
        {
            Vector2 drawPos = eventData.position;
            mDiff = drawPos - mBeginPos;
            DrawLine(drawPos);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        Debug.Log("OnPointerUp");
        mPreLevel = mLevel;
        // Releasing after the third line ends drawing, gives the balls six seconds through
        // IsLevelPassed and asks each active ball to judge the outcome.
        if (mDraws.Count == 3)
        {
            mCanDraw = false;
            Invoke("IsLevelPassed", 6);

            foreach (var ball in mCurrentBalls)
            {
                if (ball.activeSelf)
                {
                    BasketBall obj = ball.GetComponent<BasketBall>();
                    obj.JudgeGameOver();
                }
            }
        }
        // Stops the drawing sound started in startDrawLine.
        GamePlay.Instance.DrawLineSource.Stop();
    }

    void IsLevelPassed()
    {
        // NextLevel advances mLevel, so an unchanged level means the balls were not all shot in
        // within six seconds.
        if (mPreLevel == mLevel)
        {
            Debug.Log("IsLevelPassed gameFailed");
            GameFailed();
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (mIsPaused)
        {
            return;
        }
        mBeginPos = eventData.position;
        
        if (mCanDraw && mDraws.Count<3)
        {
            startDrawLine(mBeginPos);
        }

        Debug.Log("OnPointerDown");
    }

    void OnMouseDrag()
    {
        Debug.Log("OnMouseDrag");
    }

    public void begin1(BaseEventData eventData)
    {
        Debug.Log("begin");
    }
    
    void startDrawLine(Vector3 start)
    {
        Debug.Log("BaskGame,startDrawLine");
        mPointIdx = 0;
        mStartDrawPos = Camera.main.ScreenToWorldPoint(start);
        // Both start points are the same position, so the first DrawLine call adds a point but no
        // zero-length collider.
        mLastDrawPos = Camera.main.ScreenToWorldPoint(start);
        GameObject obj = GameObject.Instantiate(Line, Line.transform.position, transform.rotation);
        // With false, the line keeps the prefab's local transform under this object instead of its
        // world position.
        obj.GetComponent<Transform>().SetParent(transform, false);
        mOneLevelObj.Add(obj);
        LineRenderer lr = obj.GetComponent<LineRenderer>();
        Game.Skin.setLineSkin(lr);
        mDraws.Add(obj);

        // Greys the pencil matching the line just added.
        setPencilUsed(mDraws.Count - 1);

        DrawLine(start);

        GamePlay.Instance.DrawLineSource.Play();
    }

    public void DrawLine(Vector3 start)
    {
        // With mMaxPointNum at 70 a line holds at most 71 points: at mPointIdx 70 the check passes
        // and the count becomes 71, then every later call returns. It also returns when no line
        // has been started.
        if (mPointIdx > mMaxPointNum || mDraws.Count == 0)
        {
            return;
        }
        GameObject obj = mDraws[mDraws.Count - 1] as GameObject;
        LineRenderer lr = obj.GetComponent<LineRenderer>();
        Debug.Log(lr.startColor);
        Debug.Log(lr.endColor);
        // positionCount grows before SetPosition so index mPointIdx - 1 is valid.
        lr.positionCount = ++mPointIdx;
        // z is zeroed so points lie on the 2D physics plane.
        Vector3 worldPos = Camera.main.ScreenToWorldPoint(start);
        worldPos.z = 0;
        // Segments ending inside a hoop zone get no collider, so the line still shows there but
        // does not block the ball.
        if (!isInBasketNet(worldPos))
        {
            addCollidertoLine(obj, mLastDrawPos, worldPos);
        }
        lr.SetPosition(mPointIdx - 1, worldPos);
        mLastDrawPos = worldPos;
    }

    void addCollidertoLine(GameObject parent, Vector2 start, Vector2 end)
    {
        // Builds a child box collider LineWidth thick spanning start to end, centred on the
        // midpoint and rotated to the segment; a zero-length segment adds nothing.
        if (start == end)
        {
            return;
        }
        BoxCollider2D col = new GameObject("Collider").AddComponent<BoxCollider2D>();
        col.transform.parent = parent.transform;
        float length = Vector2.Distance(start, end);
        col.size = new Vector2(length, LineWidth);
        Vector2 midPoint = (start + end) / 2;
        col.transform.position = midPoint;

        // Slope magnitude, negated for segments rising leftward or falling rightward: (0,0) to
        // (1,1) gives 1 and 45 degrees, and (0,0) to (1,-1) gives -1 and -45. A vertical segment
        // divides by zero, giving infinity and 90 degrees.
        float angle = Mathf.Abs(start.y - end.y) / Mathf.Abs(start.x - end.x);
        if ((start.y < end.y && start.x > end.x) || (end.y < start.y && end.x > start.x))
        {
            angle *= -1;
        }
        angle = Mathf.Rad2Deg * Mathf.Atan(angle);
        col.transform.Rotate(0, 0, angle);
        Debug.Log("addColliderToLine");
    }

    bool isInBasketNet(Vector2 p)
    {
        foreach (var net in mCurrentBasketNets)
        {
            Vector2 center = net.transform.position;
            // A point is inside when it is less than 0.69 (0.44 at a rotation of exactly 45) from
            // a net centre horizontally and lies between 1 below and 0.2 above it; centre (0,0)
            // and point (0.5,-0.5) counts as inside.
            float offset = net.transform.eulerAngles == new Vector3(0, 0, 45) ? 0.25f : 0;
            if (Mathf.Abs(center.x - p.x) < (0.69f - offset) && center.y - p.y > -0.2f && center.y - p.y < 1f)
            {
                return true;
            }
        }
        return false;
    }

    public void onPauseClicked()
    {
        // A timeScale of 0 freezes physics and the scaled-time Invoke timers until play resumes.
        mIsPaused = !mIsPaused;

        if (mIsPaused)
        {
            Time.timeScale = 0;
            ShowPauseView();
        }
        else
        {
            Time.timeScale = 1;
            // showPlayMenu also hides PauseView on resume.
            showPlayMenu();
        }
    }

    public void onRestartClicked()
    {
        // Restart is ignored while paused.
        if (!mIsPaused)
        {
            ReStartGame();
        }
    }

    public void onMarketClicked()
    {
        SceneManager.LoadScene("Market");
    }

    public void onSettingClicked(Image img)
    {
        // Only a volume of exactly 0 or 1 toggles; any other value leaves sound unchanged. The
        // click sound plays only when sound is turned back on.
        if (AudioListener.volume == 0)
        {
            AudioListener.volume = 1;
            PlayerPrefs.SetInt(PrefsName.SoundOff, 0);
            img.sprite = Resources.Load("sound_open", typeof(Sprite)) as Sprite;
            GamePlay.Instance.ButtonEffectSource.PlayOneShot(Game.Config.ButtonClickSound);
        }
        else if (AudioListener.volume == 1)
        {
            AudioListener.volume = 0;
            PlayerPrefs.SetInt(PrefsName.SoundOff, 1);
            img.sprite = Resources.Load("sound_close", typeof(Sprite)) as Sprite;
        }
    }

    public void onCustomizeClicked()
    {
        Debug.Log("--------");       
        SceneManager.LoadScene("Market");
        Analysis.Instance.OnClickShopButton();
    }

    public void onRateClicked()
    {
        Analysis.Instance.OnClickThumbupButton();
    }

    public bool HasPencilLeft()
    {
        // Same limit OnPointerDown uses before starting a new line.
        return mDraws.Count < 3;
    }

    public void ImpactedByBomb(Vector3 pos)
    {
        foreach(var ball in mCurrentBalls)
        {
            Vector2 forceDirection = ball.transform.position - pos;
            // A zero offset is replaced by a small upward vector so the push has a direction and
            // the bomb force below never divides by zero.
            if(forceDirection == Vector2.zero)
            {
                forceDirection = new Vector2(0, 0.1f);
            }
            Rigidbody2D rb  = ball.GetComponent<Rigidbody2D>();
            // Balls get an almost flat push: 900 beyond one unit from the blast and 1000 within
            // it, all balls including inactive ones.
            float force = forceDirection.magnitude > 1 ? 900 :1000;
            rb.AddForce(forceDirection.normalized * force);       
        }

        foreach(var bomb in mCurrentBombs)
        {
            // Only bombs still active are pushed.
            if (bomb.activeSelf)
            {
                Vector2 forceDirection = bomb.transform.position - pos;
                if (forceDirection == Vector2.zero)
                {
                    forceDirection = new Vector2(0, 0.1f);
                }
                Rigidbody2D rb = bomb.GetComponent<Rigidbody2D>();
                // Bomb force falls with distance as 120 / d, so a bomb 2 units away gets 60.
                rb.AddForce(forceDirection.normalized * 120 / forceDirection.magnitude);
            }
        }
    }
}
