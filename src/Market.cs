/*
 * Drives the skin shop screen: it lays out one ShopItem cell per ball skin and per line skin in
 * two scrolling grids of four columns, switches between the two tabs, and spends or earns the
 * diamond balance kept in PlayerPrefs. Start reads the column positions, builds both grids, shows
 * the ball tab and loads the balance. The shared mIsBallSkinView flag tells both this class and
 * every ShopItem which grid is active, so it must be set before ShopItem.SetType runs. Selection
 * goes through SetShopItemSelected, which updates Game.Skin and saves the choice. A random unlock
 * costs mRandomLimit diamonds and picks a locked cell of the active tab.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class Market : MonoBehaviour {

	/// <summary>
	/// Set in Awake; ShopItem reaches the active-tab flag and the selection call through it.
	/// </summary>
	public static Market Instance;

	public GameObject BackBtn;
	public GameObject BallsTab;
	public GameObject LinesTab;
	public GameObject RandomBtn;
	public GameObject WatchVideoBtn;

	public RectTransform BallSkinContent;
	public RectTransform LineSkinContent;

	public SpriteRenderer BigBall;
	public Animator StarAniamtion;

	public Text DiamondNumText;

	[SerializeField]
	public List<Transform> ItemPos = new List<Transform>();
	/// <summary>
	/// X positions of the four grid columns, copied from ItemPos in Start; cells use index i % 4,
	/// so ItemPos needs at least four entries.
	/// </summary>
	private float[] mRowPos;

	public GameObject ShopItemPrefab;
	/// <summary>
	/// Cell height and gap in local units; one row takes 136 + 10 = 146.
	/// </summary>
	private float ShopItemH = 136;
	private float ShopItemMargin = 10;

	/// <summary>
	/// Price of a random unlock, and the balance the random button needs to be enabled.
	/// </summary>
	private int mRandomLimit = 100;

	private List<GameObject> mBallSkinItem = new List<GameObject>();
	private List<GameObject> mLineSkinItem = new List<GameObject>();

	private int mCurrentDiamondNum = 100;
	/// <summary>
	/// True while the ball grid is active; ShopItem.SetType reads it through isBallTab to choose
	/// the PlayerPrefs prefix and sprite folder.
	/// </summary>
	private bool mIsBallSkinView;


	void Awake() 
	{
		Instance = this;
	}

	/// <summary>
	/// Order matters: the grids are built after mRowPos is filled, and each build sets
	/// mIsBallSkinView for its own tab so cell states are saved under the right prefix;
	/// setBallTabVisible then leaves the ball tab showing.
	/// </summary>
	void Start () {
		mRowPos = new float[ItemPos.Count];
		for (int i = 0; i < mRowPos.Length; i++)
			mRowPos[i] = ItemPos[i].localPosition.x;

		BigBall.sprite = Game.Skin.GetCurrentBigBallSprite();
		rotateBall();

		createBallTabGameObjects();
		createLineTabGameObjects();

		setBallTabVisible(true);
		setBallTabEnable(false);

		// Calling RefreshDiamondNum with 0 redraws the label and random button and saves the total
		// without reporting a change to analytics.
		mCurrentDiamondNum = PlayerPrefs.GetInt(PrefsName.savedNumberOfDiamonds, 0);
		RefreshDiamondNum();
	}

	/// <summary>
	/// Adds i to the balance (negative to spend), redraws the label and random button and saves the
	/// new total; analytics hears only non-zero changes.
	/// </summary>
	public void RefreshDiamondNum(int i = 0)
	{
		mCurrentDiamondNum += i;
		refreshRandomBtn();
		DiamondNumText.text = string.Empty + mCurrentDiamondNum;
		//设置Gold缓存
		PlayerPrefs.SetInt (PrefsName.savedNumberOfDiamonds, mCurrentDiamondNum);

		if (i != 0)
		{
			Analysis.Instance.OnCoinChanged(i);
		}
	}

	/// <summary>
	/// Three linear 120-degree legs of 2 s each turn the ball once every 6 s and restart forever;
	/// with DOTween's default fast rotate mode a single tween to 360 degrees would take the
	/// shortest path and not visibly turn.
	/// </summary>
	public void rotateBall()
	{
		Sequence mysequence = DOTween.Sequence();
		mysequence.Append(BigBall.gameObject.transform.DORotate (new Vector3 (0, 0, 120.0f), 2.0f).SetEase(Ease.Linear));
		mysequence.Append (BigBall.gameObject.transform.DORotate (new Vector3 (0, 0, 240.0f), 2.0f).SetEase(Ease.Linear));
		mysequence.Append (BigBall.gameObject.transform.DORotate (new Vector3 (0, 0, 360.0f), 2.0f).SetEase(Ease.Linear));
		mysequence.SetLoops (-1, LoopType.Restart);
		mysequence.SetEase(Ease.Linear);
	}

	/// <summary>
	/// Builds one cell per ball skin. Cell i is named i + 1, which ShopItem uses for its
	/// PlayerPrefs key and sprite; its saved type defaults to 0, and the current skin is forced to
	/// Selected.
	/// </summary>
	private void createBallTabGameObjects()
	{
		mIsBallSkinView = true;
		for (int i = 0; i < Game.Skin.BallSkinDataList.Count; i++)
		{
			GameObject item = GameObject.Instantiate(ShopItemPrefab);
			item.transform.SetParent(BallSkinContent, false);
			item.SetActive(true);
			item.transform.SetParent(BallSkinContent, false);

			// Example: i = 5 gives row 1 and column 1, ypos = 68 + 146 + 10 = 224, so the cell
			// sits at y = -224.
			int row = i / 4;
			float xpos = mRowPos[i % 4];
			float ypos = ShopItemH / 2 + row*(ShopItemH+ShopItemMargin) + ShopItemMargin;
			item.transform.localPosition = new Vector3(xpos,  -ypos, item.transform.localPosition.z);
			Debug.Log(item.transform.localPosition + " " + i);

			mBallSkinItem.Add(item);

			int idx = i + 1;
			int type = PlayerPrefs.GetInt(PrefsName.BallsSkin + idx, 0);
			item.name = string.Empty + idx;
			var shopItem = item.GetComponent<ShopItem>();

			Debug.Log("idx=" + idx + " type = " + type);

			if (Game.Skin.CurrentBallSkinId == i)
			{
				shopItem.SetType(SkinType.Selected);

			}else
				shopItem.SetType((SkinType)type);
		}
	}

	/// <summary>
	/// Same layout as the ball grid but for line skins; setting mIsBallSkinView false first makes
	/// ShopItem save under the line prefix.
	/// </summary>
	private void createLineTabGameObjects()
	{
		mIsBallSkinView = false;
		for (int i = 0; i < Game.Skin.LineSkinDataList.Count; i++)
		{
			GameObject item = GameObject.Instantiate(ShopItemPrefab);
			item.transform.SetParent(LineSkinContent, false);
			item.SetActive(true);
			item.transform.SetParent(LineSkinContent, false);

			int row = i / 4;
			float xpos = mRowPos[i % 4];
			float ypos = ShopItemH / 2 + row*(ShopItemH+ShopItemMargin) + ShopItemMargin;
			item.transform.localPosition = new Vector3(xpos,  -ypos, item.transform.localPosition.z);
			Debug.Log(item.transform.localPosition + " " + i);

			mLineSkinItem.Add(item);

			int idx = i + 1;
			int type = PlayerPrefs.GetInt(PrefsName.LinesSkin + idx, 0);
			item.name = string.Empty + idx;
			var shopItem = item.GetComponent<ShopItem>();

			if (Game.Skin.CurrentLineSkinId == i)
			{
				shopItem.SetType(SkinType.Selected);

			}else
				shopItem.SetType((SkinType)type);
		}
	}


	
	// Update is called once per frame
	void Update () {
			
	}


	public bool isBallTab()
	{
		return mIsBallSkinView;
	}

	public void onBackClicked()
	{
		Debug.Log("onBackClicked");
		SceneManager.LoadScene("basketGame");
	}

	/// <summary>
	/// Shows the ball grid and scrolls to the row of the current skin; the ScrollRect sits on the
	/// content's grandparent. Example: 12 cells give j = 3, and skin 7 is row 1, so the position is
	/// 1 - 1/3 ≈ 0.67, where 1 is the top.
	/// </summary>
	public void onBallTabClicked()
	{
		Debug.Log("onBallTabClicked");

		mIsBallSkinView = true;
		setBallTabEnable(false);
		setBallTabVisible(true);

		var sr = BallSkinContent.parent.parent.gameObject.GetComponent<ScrollRect>();
		int skinId = Game.Skin.CurrentBallSkinId;
		int row = skinId / 4;

		int j = mBallSkinItem.Count / 4;

		sr.verticalNormalizedPosition = 1 - (float)row / j;
	}

	/// <summary>
	/// Mirror of onBallTabClicked for the line grid.
	/// </summary>
	public void onLineTabClicked()
	{
		Debug.Log("onLineTabClicked");

		mIsBallSkinView = false;
		setBallTabEnable(true);
		setBallTabVisible(false);

		var sr = LineSkinContent.parent.parent.gameObject.GetComponent<ScrollRect>();

		int skinId = Game.Skin.CurrentLineSkinId;
		int row = skinId / 4;

		int j = mLineSkinItem.Count / 4;

		sr.verticalNormalizedPosition = 1 - (float)row / j;
	}

	/// <summary>
	/// Activates exactly one of the two scroll views and keeps the flag in step with it.
	/// </summary>
	private void setBallTabVisible(bool visible)
	{
		mIsBallSkinView = visible;
		LineSkinContent.parent.parent.gameObject.SetActive(!visible);
		BallSkinContent.parent.parent.gameObject.SetActive(visible);
	}

	/// <summary>
	/// With no chances left today it only swaps the button sprite. Otherwise a video that loads and
	/// rewards adds 20 diamonds and saves the remaining count under a key ending in today's short
	/// date string, which depends on the device culture. Once a video is requested, the click is
	/// reported whatever the outcome.
	/// </summary>
	public void onWatchVideoClicked()
	{
		
		Debug.Log(GamePlay.Instance.coinVideoChanceToday);
		if (GamePlay.Instance.coinVideoChanceToday <= 0)
		{
			WatchVideoBtn.GetComponent<Image>().sprite = Resources.Load<Sprite>("market/btn_fk_00");
			return;
		}
		Ads.Instance.ShowRewardedVideo((bool isReqSucc, bool isRewarded) => {
			if (isReqSucc && isRewarded)
			{
				WatchVideoBtn.GetComponent<Image>().sprite = Resources.Load<Sprite>("market/btn_fk_04");
				RefreshDiamondNum(20);
				GamePlay.Instance.coinVideoChanceToday --;
				System.DateTime now = System.DateTime.Now;
				string day = now.ToShortDateString();
				PlayerPrefs.SetInt(PrefsName.CoinVideoChance + day, GamePlay.Instance.coinVideoChanceToday);
				Analysis.Instance.OnWatchVideoCoinSucc();
			}
		});
		Analysis.Instance.OnClickWatchVideoCoin();
	}

	/// <summary>
	/// Below mRandomLimit the random button is disabled and shown with btn_fk_00.
	/// </summary>
	private void refreshRandomBtn()
	{
		Image image = RandomBtn.GetComponent<Image>();
		Button btn = RandomBtn.GetComponent<Button>();

		if (mCurrentDiamondNum < mRandomLimit)
		{
			image.sprite = Resources.Load<Sprite>("market/btn_fk_00");
			btn.interactable = false;
		}
		else
		{
			btn.interactable = true;
			image.sprite = Resources.Load<Sprite>("market/btn_fk_01");

		}
	}

	/// <summary>
	/// The price is taken before looking for a locked cell; if the active grid has none it is
	/// refunded, so the balance ends unchanged but analytics sees both -100 and +100.
	/// </summary>
	public void onRandomBallsOrLinesClicked()
	{
		if (mCurrentDiamondNum >= mRandomLimit)
			RefreshDiamondNum(-mRandomLimit);
		else
			return;
		
		Debug.Log("onRandomBallsOrLinesClicked");
		var state = new List<int>();

		if (mIsBallSkinView)
		{
			for (int i = 0; i < mBallSkinItem.Count; i++)
			{
				GameObject gameObj = mBallSkinItem[i];
				var shopItem = gameObj.GetComponent<ShopItem>();
				var skinType = shopItem.GetSkinType();

				if (skinType == SkinType.Locked)
				{
					state.Add(i);
				}
			}

			if (state.Count == 0)
			{
				RefreshDiamondNum(mRandomLimit);
				return;
			}

			// Integer Random.Range excludes the upper bound, so r is a valid index. Example:
			// locked cells [2, 5, 9] and r = 1 pick cell 5 in row 1, which is scrolled into view
			// and selected.
			int r = UnityEngine.Random.Range(0, state.Count);
			int item = state[r];

			var sr = BallSkinContent.parent.parent.gameObject.GetComponent<ScrollRect>();
			int row = item / 4;

			int j = mBallSkinItem.Count / 4;

			sr.verticalNormalizedPosition = 1 - (float)row / j;

			Debug.Log("random int idx = " + item);
			SetShopItemSelected(item);
		}else
		{
			for (int i = 0; i < mLineSkinItem.Count; i++)
			{
				GameObject gameObj = mLineSkinItem[i];
				var shopItem = gameObj.GetComponent<ShopItem>();
				var skinType = shopItem.GetSkinType();

				if (skinType == SkinType.Locked)
				{
					state.Add(i);
				}
			}

			if (state.Count == 0)
			{
				RefreshDiamondNum(mRandomLimit);
				return;
			}

			int r = UnityEngine.Random.Range(0, state.Count);
			int item = state[r];

			var sr = LineSkinContent.parent.parent.gameObject.GetComponent<ScrollRect>();
			int row = item / 4;

			int j = mLineSkinItem.Count / 4;

			sr.verticalNormalizedPosition = 1 - (float)row / j;

			Debug.Log("random int idx = " + item);
			SetShopItemSelected(item);
		}

	}

	/// <summary>
	/// Demotes the current cell to Open before promoting idx, so the old id is read before
	/// Game.Skin changes; SetType writes both changes to PlayerPrefs, so a randomly picked Locked
	/// cell stays Open after another is chosen. Only the ball branch refreshes the big ball sprite.
	/// </summary>
	public void SetShopItemSelected(int idx)
	{
		if (mIsBallSkinView)
		{
			mBallSkinItem[Game.Skin.CurrentBallSkinId].GetComponent<ShopItem>().SetType(SkinType.Open);
			mBallSkinItem[idx].GetComponent<ShopItem>().SetType(SkinType.Selected);
			Game.Skin.CurrentBallSkinId = idx;
			PlayerPrefs.SetInt(PrefsName.CurrentBallSkinId, idx);
			BigBall.sprite = Game.Skin.GetCurrentBigBallSprite();
		}else
		{
			mLineSkinItem[Game.Skin.CurrentLineSkinId].GetComponent<ShopItem>().SetType(SkinType.Open);
			mLineSkinItem[idx].GetComponent<ShopItem>().SetType(SkinType.Selected);
			Game.Skin.CurrentLineSkinId = idx;
			PlayerPrefs.SetInt(PrefsName.CurrentLineSkinId, idx);
		}
	}

	/// <summary>
	/// When enable is true the ball tab is clickable and the lines tab is not, with swapped
	/// sprites; the tab being shown is the one left unclickable.
	/// </summary>
	private void setBallTabEnable(bool enable)
	{
		Button btn1 = BallsTab.GetComponent<Button>();
		btn1.interactable = enable;
		BallsTab.GetComponent<Image>().sprite = Resources.Load<Sprite>(enable ? "market/btn_select":"market/btn_ball_tab");

		Button btn2 = LinesTab.GetComponent<Button>();
		btn2.interactable = !enable;
		LinesTab.GetComponent<Image>().sprite = Resources.Load<Sprite>(enable ? "market/btn_ball_tab":"market/btn_select");
	}
}
