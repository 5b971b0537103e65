/*
 * Event identifiers that EventManager uses as dictionary keys.
 */
using UnityEngine;

/// <summary>
/// 事件类型
/// </summary>
public enum GEventType
{
    None=0,
    CurrentScoreChanged = 1,
    HighScoreChanged = 2,
    ItemSelectChanged=3,
    PurchaseOk=4,
    RemoveAds=5
}
