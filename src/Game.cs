/*
 * Static access point for shared game objects. Each property builds its object on first read and
 * caches it in a static field, so later reads return the same instance.
 */
using UnityEngine;

using QuavaVan;


/// <summary>
/// Railway to easily get the instances of each class，should be singleton class .
/// </summary>
public class Game
{
    static EventManager eventManager;
    static Skin skin;

    public static GameConfig Config
    {
        get
        {
            if (gameConfig == null)
            {
                // Load gives null when no GameConfig asset is found, which leaves the field null
                // so the next read tries again.
                gameConfig = GameConfig.Load();
            }
            return gameConfig;
        }
    }

    public static EventManager EventManager
    {
        get
        {
            if (eventManager == null)
            {
                Singleton<EventManager>.Create();
                eventManager = Singleton<EventManager>.Instance;
            }
            return eventManager;
        }
    }

    public static Skin Skin
    {
        get
        {
            if (skin != null)
            {
                return skin;
            }
            else
            {
                Singleton<Skin>.Create();
                skin = Singleton<Skin>.Instance;
                return skin;
            }
        }
    }

    private static GameConfig gameConfig = null;
    public static int PlayTimes = 0;
}
