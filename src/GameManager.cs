/*
 * Runs the shared table state for four hands: it deals the opening cards, tracks turn and
 * direction, and animates a turn marker between four fixed seats. Start launches the deal
 * coroutine, which draws one card per hand per round through Deck.instance and sets gameHasStarted
 * when it finishes. moveTurnIndicator and the deal both run as coroutines on this component.
 * Calling StopAllCoroutines for a marker move therefore also halts a deal still in progress. The
 * static helpers list a transform's children and convert between bool and 0/1 ints.
 */
using UnityEngine;
using TMPro;
using System.Collections;
using System.Collections.Generic;

public class GameManager : MonoBehaviour
{
    [System.NonSerialized]
    public bool gameHasStarted;
    #region Game modifiers
    public static GameManager instance;

    [Header("References")]
    public GameObject clockwiseArrows;
    public GameObject counterClockwiseArrows;

    [Space]
    public GameObject plus2IndicatorPrefab;
    public GameObject plus4IndicatorPrefab;
    public GameObject skippedIndicatorPrefab;

    [Space]
    public Transform turnIndicator;


    [System.NonSerialized]
    public int handTurn = 1;
    [System.NonSerialized]
    public int turnDirection = 1;

    [Header("Settings")]
    public int maxDraw4s = 4;
    public int maxWilds = 4;
    [System.NonSerialized]
    public int drawnDraw4s;
    [System.NonSerialized]
    public int drawnWilds;
    [Space]
    public int startupCardCount = 7;
    public int maxCardsInHand = 40;
    [Space]
    public float maxCardsMessageDuration = 5f;

    [Header("Game modifiers")]
    public bool stacking;
    public bool jumpIn;
    public bool drawToMatch;
    public bool forcePlay;
    public bool noBluffing;
    public bool sevenAndZero;
    [Space]
    public bool isSinglePlayer = true;

    #endregion


    void Awake()
    {
        if (instance)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
        }
    }

    void Start()
    {
        StartCoroutine(GameStartDraw());

        switchArrows();
    }

    public void moveTurnIndicator(int hand)
    {
        // Index hand-1 picks the seat. Hand 1 is on the left at x -480 turned 270°, hand 2 at the
        // bottom, hand 3 on the right and hand 4 at the top, so hand must be 1 to 4.
        Vector3[] locations = { new Vector3(-480, 0), new Vector3(0, -160), new Vector3(480, 0), new Vector3(0, 160) };
        Vector3[] rotations = { new Vector3(0, 0, 270), new Vector3(0, 0, 0), new Vector3(0, 0, 90), new Vector3(0, 0, 180) };


        StopAllCoroutines();
        StartCoroutine(moveTurnIndicatorTo(locations[hand-1], rotations[hand-1]));
    }

    IEnumerator moveTurnIndicatorTo(Vector3 pos, Vector3 rot)
    {
        Vector3 velocity = Vector3.zero;
        // The loop takes 100 steps at least 0.01 s apart. SmoothDamp uses 20 frame-times as its
        // smoothing time, and the rotation turns at most 800 degrees per second of frame time. Any
        // exception is logged and ends the move.
        for (int i = 0; i < 100; i++)
        {
            try
            {
                turnIndicator.localPosition = Vector3.SmoothDamp(turnIndicator.localPosition, pos, ref velocity, 20 * Time.deltaTime);
                turnIndicator.localRotation = Quaternion.Euler(Vector3.MoveTowards(turnIndicator.localRotation.eulerAngles, rot, 800 * Time.deltaTime));
            }
            catch (System.Exception e)
            {
                Debug.Log(e);
                break;
            }
            yield return new WaitForSeconds(0.01f);
        }
    }

    public void switchArrows()
    {
        // turnDirection 1 shows the counterclockwise arrows; any other value shows the clockwise
        // ones.
        if (turnDirection == 1)
        {
            clockwiseArrows.SetActive(false);
            counterClockwiseArrows.SetActive(true);
        }
        else
        {
            counterClockwiseArrows.SetActive(false);
            clockwiseArrows.SetActive(true);
        }
    }

    public static List<Transform> GetChildrenList(Transform parent)
    {
        List<Transform> tempList = new List<Transform>();
        for (int i = 0; i < parent.childCount; i++)
        {
            tempList.Add(parent.GetChild(i));
        }
        return tempList;
    }

    public static Transform[] GetChildren(Transform parent)
    {
        return GetChildrenList(parent).ToArray();
    }

    IEnumerator GameStartDraw()
    {
        // With startupCardCount 7 this draws 28 cards, hands 1 to 4 in turn each round, 0.2 s
        // apart. About 5.6 s pass before gameHasStarted becomes true.
        for (var i = 0; i < startupCardCount; i++)
        {
            for (var j = 1; j <= 4; j++)
            {
                Deck.instance.DrawCard(j);
                yield return new WaitForSeconds(0.2f);
            }
        }

        gameHasStarted = true;
    }

    public static int boolToInt(bool truefalse)
    {
        return truefalse ? 1 : 0;
    }
    public static bool intToBool(int truefalse)
    {
        // Only 1 maps to true; 0, 2 or any other value gives false.
        return truefalse == 1 ? true : false;
    }
}
