/*
 * Tests the game's standalone parts without starting a scene: listener registration and dispatch
 * in the static event manager, colour blending and theme lookup in the game config, the generic
 * singleton, and the transform extensions that add children from a prefab and destroy them. Each
 * test builds its own inputs. The event test removes its listeners before it ends, because the
 * manager's registrations outlive a single test.
 */
using System.Collections.Generic;
using System.Linq;
using QuavaVan;
using UnityEngine;
using Xunit;

/// <summary>Events, the game config and the helpers.</summary>
public class PartsTests
{
    /// <summary>
    /// Appends its name plus the event's identifier to a shared list, so one list shows which
    /// listeners ran and in what order; the cast means it only suits events sent with
    /// RechargeEventData.
    /// </summary>
    class Listener
    {
        readonly List<string> got;
        readonly string name;

        public Listener(List<string> got, string name) { this.got = got; this.name = name; }

        public bool OnEvent(GEventType eventType, EventData eventData)
        {
            got.Add(name + ((RechargeEventData)eventData).identifier);
            return true;
        }
    }

    class Counter
    {
        /// <summary>
        /// With only a private constructor, the singleton test shows Create can build an instance
        /// without a public constructor.
        /// </summary>
        Counter() { }
    }

    [Fact]
    public void EventManagerKeepsOneListenerPerObjectAndDispatchesInOrder()
    {
        var got = new List<string>();
        var a = new Listener(got, "a");
        var b = new Listener(got, "b");
        EventManager.AddListener(a, GEventType.ItemSelectChanged);
        EventManager.AddListener(b, GEventType.ItemSelectChanged);
        // Registering a a second time must not add a second entry; the expected b1, a1 pins both
        // the single call to a and the order of the calls.
        EventManager.AddListener(a, GEventType.ItemSelectChanged);
        EventManager.SendEvent(GEventType.ItemSelectChanged, new RechargeEventData { identifier = "1" });
        Assert.Equal(new[] { "b1", "a1" }, got);

        Assert.True(EventManager.RemoveListener(b, GEventType.ItemSelectChanged));
        // A second removal of the same listener reports false because nothing is left to remove.
        Assert.False(EventManager.RemoveListener(b, GEventType.ItemSelectChanged));
        EventManager.SendEvent(GEventType.ItemSelectChanged, new RechargeEventData { identifier = "2" });

        Assert.Equal(new[] { "b1", "a1", "a2" }, got);
        // The event manager is static, so the last listener is removed here to keep it out of
        // later tests.
        EventManager.RemoveListener(a, GEventType.ItemSelectChanged);
    }

    [Fact]
    public void ObstacleColorHoldsAtTheEndsAndBlendsBetweenEntries()
    {
        var config = ScriptableObject.CreateInstance<GameConfig>();
        config.TileColors = new[] {
            new GameConfig.ObstacleColor { startValue = 0, startColor = new Color(0, 0, 0) },
            new GameConfig.ObstacleColor { startValue = 10, startColor = new Color(1, 1, 1) },
            new GameConfig.ObstacleColor { startValue = 20, startColor = new Color(1, 0, 0) },
        };

        // Values below the first entry and above the last return those entries' colours unchanged.
        Assert.Equal(new Color(0, 0, 0), config.GetObstacleColor(-5));
        Assert.Equal(new Color(1, 0, 0), config.GetObstacleColor(25));
        // 5 is halfway from 0 to 10, so black blends to (0.5, 0.5, 0.5); 15 is halfway from 10 to
        // 20, so white blends with red to (1, 0.5, 0.5).
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f), config.GetObstacleColor(5));
        Assert.Equal(new Color(1, 0.5f, 0.5f), config.GetObstacleColor(15));
    }

    [Fact]
    public void ThemeConfigIsFoundById()
    {
        var config = ScriptableObject.CreateInstance<GameConfig>();
        config.ThemeConfigs = new[] {
            new GameConfig.ThemeConfig { Id = 3, GameBgColor = new Color(1, 0, 0) },
            new GameConfig.ThemeConfig { Id = 7, GameBgColor = new Color(0, 1, 0) },
        };

        Assert.Equal(new Color(0, 1, 0), config.GetThemeConfig(7).GameBgColor);
        // An unknown id throws rather than returning null or a default theme.
        Assert.Throws<KeyNotFoundException>(() => config.GetThemeConfig(5));
    }

    [Fact]
    public void SingletonCreatesThroughAPrivateConstructorAndDestroys()
    {
        Singleton<Counter>.Create();
        Counter first = Singleton<Counter>.Instance;
        Assert.NotNull(first);
        // Calling Create again replaces the instance with a new object instead of keeping the
        // first.
        Singleton<Counter>.Create();
        Assert.NotSame(first, Singleton<Counter>.Instance);

        Singleton<Counter>.Destroy();

        Assert.Null(Singleton<Counter>.Instance);
    }

    [Fact]
    public void TransformExtensionAddsChildrenFromAPrefabAndDestroysThem()
    {
        Host.Reset();
        var parent = new GameObject("parent").transform;
        parent.position = new Vector3(5, 5, 0);
        var prefab = Host.Prefab(new GameObject("item")).transform;
        // The child must keep the prefab's local offset (1, 2, 0) even though the parent sits at
        // (5, 5, 0).
        prefab.localPosition = new Vector3(1, 2, 0);

        Transform named = parent.AddChildFromPrefab(prefab, "named");
        // Without a name, the child keeps the default name given to a cloned object.
        Transform other = parent.AddChildFromPrefab(prefab);
        Assert.Same(parent, named.parent);
        Assert.Equal("named", named.name);
        Assert.Equal("item(Clone)", other.name);
        Assert.Equal(new Vector3(1, 2, 0), named.localPosition);

        // Destruction is deferred: both children stay until Host.Step advances a frame.
        parent.DestroyChildren();
        Assert.Equal(2, parent.Cast<Transform>().Count());
        Host.Step();

        Assert.Empty(parent.Cast<Transform>());
    }
}
