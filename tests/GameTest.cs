using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: the engine and the game's statics start afresh, as at a new start of the game.
/// </summary>
public abstract class GameTest
{
    static Dictionary<FieldInfo, object> startValues;

    protected GameTest()
    {
        EngineHost.Reset();
        if (startValues == null)
        {
            startValues = typeof(MenuManager).Assembly.GetTypes().Where(type => !type.IsGenericTypeDefinition)
                .SelectMany(type => type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                .Where(field => !field.IsLiteral && !field.IsInitOnly)
                .ToDictionary(field => field, field => field.GetValue(null));
        }
        foreach (KeyValuePair<FieldInfo, object> start in startValues)
        {
            start.Key.SetValue(null, start.Value);
        }
    }

    protected static GameObject Node(Transform parent, string path, params Type[] components)
    {
        return Scenes.Node(parent, path, components);
    }

    protected static T Add<T>(Transform parent, string path) where T : Component
    {
        return Scenes.Add<T>(parent, path);
    }

    /// <summary>
    /// Picks the item up where it stands, drags it to point for a frame and drops it there.
    /// </summary>
    protected static void Drag(GameObject item, Vector3 point)
    {
        EngineHost.BeginDrag(item, item.transform.position);
        EngineHost.DragTo(item, point);
        EngineHost.Frame();
        EngineHost.EndDrag(item, point);
    }

    /// <summary>
    /// Starts the game where the player starts it and runs it to the main menu.
    /// </summary>
    protected static MenuManager StartGame()
    {
        return Load("Intro", 7);
    }

    /// <summary>
    /// Loads the scene as the player builds it, runs it for seconds and gives its Canvas's MenuManager.
    /// </summary>
    protected static MenuManager Load(string scene, float seconds = 0.1f)
    {
        Scenes.Register();
        Application.LoadLevel(scene);
        EngineHost.Run(seconds);
        return Find<MenuManager>("Canvas");
    }

    /// <summary>
    /// A basket of five slots at position, as the fruit stand's baskets are built.
    /// </summary>
    protected static BasketClass Basket(Transform parent, string name, Vector3 position)
    {
        GameObject basket = Node(parent, name, typeof(BoxCollider2D));
        basket.transform.position = position;
        basket.GetComponent<BoxCollider2D>().size = new Vector2(2, 2);
        for (int i = 0; i < 5; i++)
        {
            Node(basket.transform, "TargetsHolder/Slot" + i + "/TargetImage", typeof(UnityEngine.UI.Image)).transform.parent.localPosition = new Vector3(i * 0.2f - 0.4f, 0, 0);
        }
        Node(basket.transform, "BasketFull", typeof(UnityEngine.UI.Image)).SetActive(false);
        Node(basket.transform, "Indicator", typeof(UnityEngine.UI.Image));
        Node(basket.transform, "Indicator/Label", typeof(UnityEngine.UI.Image));
        basket.AddComponent<UnityEngine.UI.Image>();
        basket.AddComponent<BasketClass>();
        basket.AddComponent<TargetCondition_Basket>();
        return basket.GetComponent<BasketClass>();
    }

    /// <summary>
    /// A draggable item at position with the given targets and a hidden rotten look.
    /// </summary>
    protected static ItemDrag Item(Transform parent, string name, Vector3 position, params Component[] targets)
    {
        GameObject item = Node(parent, name, typeof(UnityEngine.UI.Image), typeof(BoxCollider2D), typeof(BasicEffects_Other), typeof(ItemDrag));
        Node(item.transform, "Rotten", typeof(UnityEngine.UI.Image), typeof(BasicEffects_Other)).SetActive(false);
        item.transform.position = position;
        foreach (Component target in targets)
        {
            item.GetComponent<ItemDrag>().targets.Add(target.GetComponent<Collider2D>());
        }
        return item.GetComponent<ItemDrag>();
    }

    protected static T Find<T>(string path)
    {
        return GameObject.Find(path).GetComponent<T>();
    }
}
