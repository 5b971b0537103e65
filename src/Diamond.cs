using UnityEngine;

/// <summary>
/// A diamond placed by the level; a ball touching it adds one to the player's diamonds.
/// </summary>
public class Diamond : MonoBehaviour
{
    public void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.transform.tag == "ball")
        {
            Debug.Log("Diamond collected");
            BasketGame.Instance.RefreshDiamondNum(1);
            GamePlay.Instance.AudioEffectSource.PlayOneShot(Game.Config.GetDiamond);
            gameObject.SetActive(false);
        }
    }
}
