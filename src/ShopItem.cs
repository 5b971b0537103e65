/*
 * One cell of the market grid, holding its SkinType and showing the matching frame and skin
 * sprite. SetType saves the new type under a key made from the active tab's prefix and the
 * object's name, which Market sets to the 1-based cell number, so Market.isBallTab must match the
 * grid this cell belongs to. A click on a cell that is neither Locked nor Selected plays the
 * unlock sound and asks Market to select it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopItem : MonoBehaviour
{

	private SkinType mType;

	public Image FrameImg;
	public Image SkinImg;

	// Use this for initialization
	void Start () {
		
	}

	Sprite getBallSkinSprite(string id)
	{
		Sprite sprite = Resources.Load<Sprite>("skin/ball/skin_" + id);
		return sprite;
	}

	Sprite getLineSkinSprite(string id)
	{
		Sprite sprite = Resources.Load<Sprite>("skin/line/skin_" + id);
		return sprite;
	}
	// Update is called once per frame
	void Update () {
		
	}

	public SkinType GetSkinType()
	{
		return mType;
	}

	/// <summary>
	/// Does nothing when t equals the current type, including the enum's default value before any
	/// call. Only the Open case touches the Button, making it interactable.
	/// </summary>
	public void SetType(SkinType t)
	{
		if (mType != t)
		{
			if (Market.Instance.isBallTab())
				PlayerPrefs.SetInt(PrefsName.BallsSkin + gameObject.name, (int)t);
			else
				PlayerPrefs.SetInt(PrefsName.LinesSkin + gameObject.name, (int)t);

			mType = t;

			switch (mType)
			{
				case SkinType.Open:
					if (Market.Instance.isBallTab())
					{
						SkinImg.sprite = getBallSkinSprite(gameObject.name);
					}else
					{
						SkinImg.sprite = getLineSkinSprite(gameObject.name);
					}

					FrameImg.sprite = Resources.Load<Sprite>("market/pic_normal");
					Button btn = GetComponent<Button>();
					btn.interactable = true;
					break;

				case SkinType.Locked:
					SkinImg.sprite = Resources.Load<Sprite>("market/icon_lock");
					FrameImg.sprite = Resources.Load<Sprite>("market/pic_normal");
					break;

				case SkinType.Selected:
					FrameImg.sprite = Resources.Load<Sprite>("market/pic_select");

					if (Market.Instance.isBallTab())
					{
						SkinImg.sprite = getBallSkinSprite(gameObject.name);
					}else
					{
						SkinImg.sprite = getLineSkinSprite(gameObject.name);
					}
					break;
					
			}
		}
	}

	public void onItemClicked()
	{
		Debug.Log("onItemClicked " + gameObject.name );
		if (mType == SkinType.Locked)
		{
			GamePlay.Instance.ButtonEffectSource.PlayOneShot (Game.Config.SelectLockItem, 1);
			return;
		
		}else if (mType == SkinType.Selected)
		{
			
			return;
		}
		GamePlay.Instance.ButtonEffectSource.PlayOneShot (Game.Config.SelectUnLockItem, 1);
		Market.Instance.SetShopItemSelected(int.Parse(gameObject.name) - 1);


	}
}
