/*
 * Persistent singleton that starts the analytics and ads modules one after another at startup,
 * then waits until both report ready.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameManager : MonoBehaviour {

    public static GameManager Instance;

    [HideInInspector]
    public bool isAnalysisInited = false;
    [HideInInspector]
    public bool isAdsInited = false;

    public bool IsAllModuleInited
    {
        get
        {
            return isAnalysisInited && isAdsInited;
        }
    }
     
    private void Awake()
    {
        Debug.Log("GameManager Awake");
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

	void Start () {

        StartCoroutine(AsyncLoading());
    }


    /// <summary>
    /// Waits 0.3 s before each Init, then polls every frame until isAnalysisInited and isAdsInited
    /// are both true; nothing in this class sets them, so they must be set from outside.
    /// </summary>
    IEnumerator AsyncLoading()
    {
        float intervalTime = 0.3f;
        yield return new WaitForSeconds(intervalTime);
        Analysis.Instance.Init();
        yield return new WaitForSeconds(intervalTime);
        Ads.Instance.Init();
        while (!IsAllModuleInited)
        {
            yield return null;
        }
        Debug.Log("modules init finished !");
    }
     
}
