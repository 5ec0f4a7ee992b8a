/*
 * Loads the example's scenes into the engine stand-in and gives input the way the example host
 * does. The engine state is static, so the tests run one at a time.
 */
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Table
{
    static Table()
    {
        Scenes.Register();
        PlayerPrefs.path = Path.GetTempFileName();
    }

    public static void Load(string scene)
    {
        Engine.Load(scene);
    }

    /// <summary>
    /// Loads the main menu and runs its first frame, in which MenuManager applies the preferences.
    /// </summary>
    public static MenuManager LoadMenu()
    {
        Load("Main Menu");
        Engine.Frame();
        return Find("Menu").GetComponent<MenuManager>();
    }

    /// <summary>
    /// Loads the table, deals, gives the turn to the given hand and lets the last cards arrive.
    /// </summary>
    public static void Deal(int turn = 2)
    {
        Load("Game");
        RunUntil(() => GameManager.instance.gameHasStarted, 10);
        GameManager.instance.handTurn = turn;
        Engine.Run(2);
    }

    public static void RunUntil(System.Func<bool> done, float seconds)
    {
        for (int frame = 0; frame < seconds * 60 && !done(); frame++)
        {
            Engine.Frame();
        }
    }

    public static Transform Find(string path) => Engine.Find(path).transform;

    public static Transform Hand(int hand) => Find("Canvas/Cards/Hand" + hand);

    public static Transform Pile => Find("Canvas/Cards/Pile");

    /// <summary>
    /// A card of the hand (1 is its oldest), renamed to the face the test needs.
    /// </summary>
    public static GameObject Card(int hand, string face, int index = 1)
    {
        GameObject card = Hand(hand).GetChild(index).gameObject;
        card.name = face;
        return card;
    }

    /// <summary>
    /// Renames every card of the hand to one face.
    /// </summary>
    public static void Hold(int hand, string face)
    {
        for (int i = 1; i < Hand(hand).childCount; i++)
        {
            Card(hand, face, i);
        }
    }

    /// <summary>
    /// A click as the host gives it: the pointer event, then a frame.
    /// </summary>
    public static void Click(GameObject card)
    {
        card.GetComponent<CardInteractivity>().OnPointerClick(new PointerEventData());
        Engine.Frame();
    }

    public static void SameColour(Color expected, Color actual)
    {
        Assert.Equal(expected.ToString(), actual.ToString());
    }

    /// <summary>
    /// Puts a card of that face on top of the pile.
    /// </summary>
    public static void Top(string face)
    {
        new GameObject(face).transform.SetParent(Pile);
    }
}
