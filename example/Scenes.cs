// Unity's part, done by hand: builds the scenes "basketGame" and "Market" from the game's real
// classes, as Unity would load them from the scene files (objects, components, the fields set in
// the inspector, prefabs), and starts the game.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>Launches the game: registers both scenes and loads "basketGame".</summary>
    public static void Start()
    {
        // Each scene name is bound to the method that builds that scene's objects; both are
        // registered before the first load.
        Host.RegisterScene("basketGame", BuildGame);
        Host.RegisterScene("Market", BuildMarket);
        SceneManager.LoadScene("basketGame");
        Host.Step();
    }

    /// <summary>A scene object with a RectTransform (a UI one) or a Transform, under parent.</summary>
    static GameObject Make(string name, GameObject parent, bool ui, params Type[] components)
    {
        // The Type[] overload makes the UI kind of object, with a RectTransform; the name-only
        // constructor gives a plain Transform.
        GameObject go = ui ? new GameObject(name, new Type[0]) : new GameObject(name);
        if (parent != null)
        {
            // With worldPositionStays false the child keeps its local position, rotation and scale
            // as made, so it starts at its parent's origin.
            go.transform.SetParent(parent.transform, false);
        }
        foreach (var type in components)
        {
            go.AddComponent(type);
        }
        return go;
    }

    static GameObject UI(string name, GameObject parent, params Type[] components) => Make(name, parent, true, components);
    static GameObject World(string name, GameObject parent, params Type[] components) => Make(name, parent, false, components);

    /// <summary>
    /// Makes a child UI object with a single component and returns that component, so it can go
    /// straight into a script's field.
    /// </summary>
    static T Add<T>(string name, GameObject parent) where T : Component => UI(name, parent, typeof(T)).GetComponent<T>();

    static GameObject Camera()
    {
        GameObject cam = World("Main Camera", null, typeof(Camera));
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 0, -10);
        // Orthographic size is half the view's height in world units, so a view 12.8 units tall
        // when the camera is orthographic.
        cam.GetComponent<Camera>().orthographicSize = 6.4f;
        return cam;
    }

    static void BuildGame()
    {
        GameObject cam = Camera();
        // The manager object is made only while no GameManager instance exists. GamePlay's comment
        // says it is kept across scenes, so rebuilding basketGame after a visit to Market reuses
        // the first one and its audio sources.
        if (GameManager.Instance == null)
        {
            // One object carries the five manager scripts; the four audio sources are its children
            // and are wired into GamePlay's fields.
            GameObject manager = World("GameManager", null, typeof(GameManager), typeof(Analysis), typeof(Ads), typeof(GamePlay), typeof(IAP));
            GamePlay play = manager.GetComponent<GamePlay>();
            play.BgMusicSource = World("BgMusic", manager, typeof(AudioSource)).GetComponent<AudioSource>();
            play.DrawLineSource = World("DrawLine", manager, typeof(AudioSource)).GetComponent<AudioSource>();
            play.AudioEffectSource = World("AudioEffect", manager, typeof(AudioSource)).GetComponent<AudioSource>();
            play.ButtonEffectSource = World("ButtonEffect", manager, typeof(AudioSource)).GetComponent<AudioSource>();
        }

        GameObject game = World("Game", null);
        // Two side walls tagged edge, at x = -3.6 and x = 3.6, both parented to Game.
        foreach (float x in new[] { -3.6f, 3.6f })
        {
            GameObject edge = World(x < 0 ? "leftEdge" : "rightEdge", game, typeof(BoxCollider2D));
            edge.tag = "edge";
            edge.transform.position = new Vector3(x, 0, 0);
        }
        // The canvas carries BasketGame; the fields below are each filled with a child of the
        // canvas or of its start and play groups.
        GameObject canvas = UI("BasketGame", game, typeof(Canvas), typeof(BasketGame));
        BasketGame basket = canvas.GetComponent<BasketGame>();

        basket.StartObjects = UI("start", canvas);
        Add<Image>("switchBgBtn", basket.StartObjects);
        Add<Image>("soundBtn", basket.StartObjects).sprite = Resources.Load<Sprite>("sound_open");
        // Only the start group goes into Menus; play, continue, result and pause are kept in their
        // own fields.
        basket.Menus.Add(basket.StartObjects);
        basket.PlayObjects = UI("play", canvas);
        basket.LevelText = Add<Text>("level", basket.PlayObjects);
        for (int i = 1; i <= 3; i++)
        {
            // Three pencil images, named pencil1 to pencil3, go into mPencils in that order.
            basket.mPencils.Add(Add<Image>("pencil" + i, canvas).gameObject);
        }
        basket.CurrentShottedInNum = Add<Text>("score", canvas).gameObject;
        basket.CurrentDiamondNum = Add<Text>("diamonds", canvas).gameObject;
        basket.TutorialLine = Add<Image>("tutorialLine", canvas).gameObject;
        basket.TutorialFinger = Add<Image>("tutorialFinger", canvas).gameObject;

        basket.ContinueLayer = UI("continue", canvas, typeof(ContinueView));
        basket.ContinueLayer.GetComponent<ContinueView>().CountDownText = Add<Text>("countDown", basket.ContinueLayer);
        basket.ResultView = UI("result", canvas, typeof(ResultView));
        ResultView result = basket.ResultView.GetComponent<ResultView>();
        result.Score = Add<Text>("resultScore", basket.ResultView);
        result.BestScore = Add<Text>("bestScore", basket.ResultView);
        result.RemoveAds = Add<Image>("removeAds", basket.ResultView).gameObject;
        // Of the views made here, only the result view is switched off; continue and pause stay
        // active as created.
        basket.ResultView.SetActive(false);
        basket.PauseView = UI("pause", canvas);
        basket.CameraObj = cam;

        // Each template is built as an ordinary object and passed through Host.Prefab. The field
        // gets what it returns, and later tags and fields are set on that returned object.
        basket.Line = Host.Prefab(World("Line", null, typeof(LineRenderer)));
        basket.BallPrefab = Host.Prefab(World("Ball", null, typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(Collider2D), typeof(BasketBall)));
        basket.BallPrefab.tag = "ball";
        basket.BallPrefab.GetComponent<BasketBall>().SkinSprite = basket.BallPrefab.GetComponent<SpriteRenderer>();

        GameObject net = Host.Prefab(World("BasketNet", null));
        // The net child holds the trigger script and the net tag; both boards are created and then
        // switched off.
        World("net", net, typeof(BoxCollider2D), typeof(BasketNet)).tag = "net";
        World("leftBoard", net, typeof(BoxCollider2D)).SetActive(false);
        World("rightBoard", net, typeof(BoxCollider2D)).SetActive(false);
        basket.BasketNetPrefab = net;
        basket.BasketNetAnimation = Host.Prefab(World("BasketNetAnimation", null, typeof(Animator), typeof(BasketNetAnimation)));

        basket.BombPrefab = Host.Prefab(World("Bomb", null, typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(Collider2D), typeof(Bomb)));
        basket.BombPrefab.tag = "bomb";
        // The bomb's particle effect is a template of its own, referenced from the Bomb template.
        basket.BombPrefab.GetComponent<Bomb>().BombParticlePrefab = Host.Prefab(World("BombParticle", null, typeof(ParticleSystem)));
        basket.BouncerPrefab = Host.Prefab(World("Bouncer", null, typeof(SpriteRenderer), typeof(Collider2D)));
        basket.BouncerPrefab.tag = "bouncer";
        basket.DiamondPrefab = Host.Prefab(World("Diamond", null, typeof(SpriteRenderer), typeof(Collider2D), typeof(Diamond)));

        // Tip is built as a scene object with a Text child rather than passed through Host.Prefab.
        GameObject tip = World("Tip", null, typeof(SpriteRenderer), typeof(Tip));
        Add<Text>("Tip", tip);
    }

    static void BuildMarket()
    {
        Camera();
        GameObject root = UI("Market", null, typeof(Market));
        Market market = root.GetComponent<Market>();
        market.BackBtn = Add<Image>("back", root).gameObject;
        market.BallsTab = UI("ballsTab", root, typeof(Image), typeof(Button));
        market.LinesTab = UI("linesTab", root, typeof(Image), typeof(Button));
        market.RandomBtn = UI("random", root, typeof(Image), typeof(Button));
        market.WatchVideoBtn = UI("video", root, typeof(Image), typeof(Button));
        // Each skin list nests content inside viewport inside a ScrollRect object, and only
        // content's RectTransform is stored. The cast holds because UI objects are made with a
        // RectTransform.
        market.BallSkinContent = (RectTransform)UI("content", UI("viewport", UI("ballScroll", root, typeof(ScrollRect)))).transform;
        market.LineSkinContent = (RectTransform)UI("content", UI("viewport", UI("lineScroll", root, typeof(ScrollRect)))).transform;
        // bigBall and stars are world objects parented under the UI root.
        market.BigBall = World("bigBall", root, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        market.StarAniamtion = World("stars", root, typeof(Animator)).GetComponent<Animator>();
        market.DiamondNumText = Add<Text>("diamonds", root);
        // Four slots, pos1 to pos4, placed 170 apart at local x -255, -85, 85 and 255.
        for (int i = 0; i < 4; i++)
        {
            GameObject pos = UI("pos" + (i + 1), root);
            pos.transform.localPosition = new Vector3(-255 + 170 * i, 0, 0);
            market.ItemPos.Add(pos.transform);
        }

        // The shop item template starts with the normal frame sprite and the lock icon as its
        // skin.
        GameObject item = Host.Prefab(UI("ShopItem", null, typeof(Button), typeof(ShopItem)));
        ShopItem shopItem = item.GetComponent<ShopItem>();
        shopItem.FrameImg = Add<Image>("frame", item);
        shopItem.FrameImg.sprite = Resources.Load<Sprite>("market/pic_normal");
        shopItem.SkinImg = Add<Image>("skin", item);
        shopItem.SkinImg.sprite = Resources.Load<Sprite>("market/icon_lock");
        market.ShopItemPrefab = item;
    }
}
