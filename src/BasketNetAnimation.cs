using UnityEngine;
using DG.Tweening;

/// <summary>
/// Spawned when a net is scored; playEnd destroys this object.
/// </summary>
public class BasketNetAnimation : MonoBehaviour {

    public Animator DiamondAniamtor;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

    }

    void playEnd()
    {
        Destroy(gameObject);
    }
}
