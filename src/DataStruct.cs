/*
 * Plain value structs for level objects, which hold positions and, for moving ones, a direction,
 * speed and delay. Skin records hold an id, a type and sprite source strings.
 */
using UnityEngine;

public struct BallData
{
    public Vector2 pos;
    public Vector2 direction;
    public float speed;
    public float delay;
}

public struct BombData
{
    public Vector2 pos;
    public Vector2 direction;
    public float speed;
    public float delay;
}

public struct DiamondData
{
    public Vector2 pos;
}

public struct BouncerData
{
    public Vector2 pos;
}

public struct BasketNetData
{
    public Vector2 pos;

    public bool leftBackboard;
    public bool rightBackboard;
    public float angle;
}

public struct SkinData
{
    public int Id;
    public int Type;
    public string Src;
    public string BigSrc;
}

public struct SkinLineData
{
    public int Id;
    public int Type;
    public string Src;
    /// <summary>
    /// Colours are kept as strings, and the code that reads them does the converting.
    /// </summary>
    public string StartColor;
    public string EndColor;
    public string lineSprite;
}
