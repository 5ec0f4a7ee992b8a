/*
 * Decides whether a card may go on the pile and, if so, moves it there and applies its effect on
 * turn order. Card names come from GenerateCard as "colour_value", or as a single word for wild
 * and draw4. Both legality and effect are read from those name parts, and a name with no second
 * part is handled in a catch block. A play updates GameManager.handTurn and turnDirection, deals
 * penalty cards through Deck, spawns indicators over the affected hand, and reparents and animates
 * the card onto the pile. Human clicks and computer hands both go through PlayCard, which checks
 * legality before acting.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

//This script makes the card move to the pile based on their name that was randomly set by the Deck script.

public class CardPlay : MonoBehaviour
{
    private Transform indicatorsParent;
    private Card card;
    private CardInteractivity cardInteractivity;
    private RectTransform rt;
    private GameObject pile;

    private void Start()
    {
        card = GetComponent<Card>();
        cardInteractivity = GetComponent<CardInteractivity>();
        rt = GetComponent<RectTransform>();
        // The pile is looked up as a sibling of the hand, and the indicators one level higher, so
        // hands, pile and indicators must keep this hierarchy.
        pile = transform.parent.parent.Find("Pile").gameObject;
        indicatorsParent = transform.parent.parent.parent.Find("Indicators");
    }

    public bool PlayCard() //Plays the card.
    {
        if(checkPossibility())
        {
            ActuallyPlayCard();
            return true;
        }
        return false;
    }

    public bool checkPossibility() //Checks if a card is a valid move (Doesn't play it)
    {
        // An empty pile accepts any card.
        if(pile.transform.childCount == 0) //This is the first card in this pile
        {
            return true;
        }

        //Gets the type from this cards name and the top most card's name
        string cardType = gameObject.name.Split('_')[0];
        // The pile's last child is the most recently played card, because ActuallyPlayCard appends
        // every played card to the pile.
        string lastCardType = pile.transform.GetChild(pile.transform.childCount - 1).name.Split('_')[0];

        //These 2 strings are used to compare the number (Contents after the underscore) of the cards. They are outside the try/catch statement because otherwise they could not be retrieved.
        string cardNumber;
        string lastCardNumber; //Top most card's number

        try //This runs if the card has a number
        {
            // For "wild" or "draw4", Split returns a single element, so index 1 throws and the
            // catch supplies the value.
            cardNumber = name.Split('_')[1]; //Gets the number of this card
        } catch (System.Exception e) //Card is wild or draw 4
        {
            e.ToString(); //Tricks Unity into not throwing a warning.
            // GenerateCard only produces numbers 0–9 and word values, so "10" serves as a marker
            // that matches anything.
            cardNumber = "10"; //Wild and draw 4 cards can be played on any card
        }
        try
        {
            lastCardNumber = pile.transform.GetChild(pile.transform.childCount - 1).name.Split('_')[1]; //Gets the card on top of the pile.
        } catch(System.Exception e) //Card is wild or draw 4
        {
            e.ToString(); //Tricks Unity into not throwing a warning.
            lastCardNumber = "10"; //Any card can be played on wild and draw 4 cards
        }

        //Checks if the card types or the card number matches.
        if (cardType == lastCardType || cardNumber == lastCardNumber || cardNumber == "10" || lastCardNumber == "10") 
        {
            return true;
        }
        return false;
    }

    private void ActuallyPlayCard()
    {
        try
        {
            // Wild and draw4 names have no second part, so this line throws for them and control
            // jumps to the catch that handles those two cards.
            if(name.Split('_')[1] == "skip")
            {
                // A turnDirection of 1 steps to the next higher hand number and wraps from 4 to 1.
                // A direction of -1 steps lower and wraps from 1 to 4. The skipped hand is the
                // next one in the current direction.
                if(GameManager.instance.turnDirection == 1)
                {
                    if(getHand() == 4)
                    {
                        Instantiate(GameManager.instance.skippedIndicatorPrefab, indicatorsParent.Find("Hand1").position, Quaternion.identity, indicatorsParent.Find("Hand1"));
                    } else
                    {
                        // Indicators are children of Indicators named "Hand" plus the hand number.
                        // Hand 2 skipping clockwise marks "Hand3".
                        Instantiate(GameManager.instance.skippedIndicatorPrefab, indicatorsParent.Find("Hand" + (getHand() + 1)).position, Quaternion.identity, indicatorsParent.Find("Hand" + (getHand() + 1))); //Adds the indicator to the player we are skipping.
                    }
                } else
                {
                    if (getHand() == 1)
                    {
                        Instantiate(GameManager.instance.skippedIndicatorPrefab, indicatorsParent.Find("Hand4").position, Quaternion.identity, indicatorsParent.Find("Hand4"));
                    }
                    else
                    {
                        Instantiate(GameManager.instance.skippedIndicatorPrefab, indicatorsParent.Find("Hand" + (getHand() - 1)).position, Quaternion.identity, indicatorsParent.Find("Hand" + (getHand() - 1)));
                    }
                }
                // A step of two passes over the hand that the indicator just marked.
                increaseHandTurn(2);
            } else if(name.Split('_')[1] == "draw2")
            {
                if(GameManager.instance.turnDirection == 1)
                {
                    if (isHand(4))
                    {
                        // The next hand in play order gets two cards, drawn 0.1 s apart, and is
                        // then passed over by the step of two below.
                        StartCoroutine(drawCardsFor(2, 1));
                    }
                    else
                    {
                        StartCoroutine(drawCardsFor(2, getHand() + 1));
                    }
                } else
                {
                    if (isHand(1))
                    {
                        StartCoroutine(drawCardsFor(2, 4));
                    }
                    else
                    {
                        StartCoroutine(drawCardsFor(2, getHand() - 1));
                    }
                }
                if (GameManager.instance.turnDirection == 1)
                {
                    if (getHand() == 4)
                    {
                        Instantiate(GameManager.instance.plus2IndicatorPrefab, indicatorsParent.Find("Hand1").position, Quaternion.identity, indicatorsParent.Find("Hand1"));
                    }
                    else
                    {
                        Instantiate(GameManager.instance.plus2IndicatorPrefab, indicatorsParent.Find("Hand" + (getHand() + 1)).position, Quaternion.identity, indicatorsParent.Find("Hand" + (getHand() + 1))); //Adds the plus-2 indicator to the player we are skipping
                    }
                }
                else
                {
                    if (getHand() == 1)
                    {
                        Instantiate(GameManager.instance.plus2IndicatorPrefab, indicatorsParent.Find("Hand4").position, Quaternion.identity, indicatorsParent.Find("Hand4"));
                    }
                    else
                    {
                        Instantiate(GameManager.instance.plus2IndicatorPrefab, indicatorsParent.Find("Hand" + (getHand() - 1)).position, Quaternion.identity, indicatorsParent.Find("Hand" + (getHand() - 1)));
                    }
                }
                increaseHandTurn(2);
            } else if(name.Split('_')[1] == "reverse")
            {
                if(GameManager.instance.turnDirection == 1)
                {
                    GameManager.instance.turnDirection = -1;
                    // The direction is flipped before stepping, so the turn goes to the neighbour
                    // on the other side. For example, clockwise play from hand 3 gives hand 2 the
                    // next turn.
                    increaseHandTurn(1);
                } else
                {
                    GameManager.instance.turnDirection = 1;
                    increaseHandTurn(1);
                }
                // BackgroundColor reads flashWhite to show that the turn direction changed.
                BackgroundColor.instance.flashWhite = true; //Makes the background flash white to indicate a change in the turn direction
            }
            else
            {
                // Numbered cards pass the turn one step in the current direction.
                increaseHandTurn(1);
            }
        }
        catch (System.Exception e) //Card is wild
        {
            Debug.Log(e.ToString()[0]);
            // For a card with no underscore, element 0 is the whole name, such as "draw4".
            if(name.Split('_')[0] == "draw4")
            {
                if (GameManager.instance.turnDirection == 1)
                {
                    if (isHand(4))
                    {
                        // Draw4 follows the same pattern as draw2: four cards go to the next hand,
                        // which then loses its turn.
                        StartCoroutine(drawCardsFor(4, 1));
                    }
                    else
                    {
                        StartCoroutine(drawCardsFor(4, getHand() + 1));
                    }
                }
                else
                {
                    if (isHand(1))
                    {
                        StartCoroutine(drawCardsFor(4, 4));
                    }
                    else
                    {
                        StartCoroutine(drawCardsFor(4, getHand() - 1));
                    }
                }
                if (GameManager.instance.turnDirection == 1)
                {
                    if (getHand() == 4)
                    {
                        Instantiate(GameManager.instance.plus4IndicatorPrefab, indicatorsParent.Find("Hand1").position, Quaternion.identity, indicatorsParent.Find("Hand1"));
                    }
                    else
                    {
                        Instantiate(GameManager.instance.plus4IndicatorPrefab, indicatorsParent.Find("Hand" + (getHand() + 1)).position, Quaternion.identity, indicatorsParent.Find("Hand" + (getHand() + 1))); //Adds the plus-4 indicator to the player we are skipping
                    }
                }
                else
                {
                    if (getHand() == 1)
                    {
                        Instantiate(GameManager.instance.plus4IndicatorPrefab, indicatorsParent.Find("Hand4").position, Quaternion.identity, indicatorsParent.Find("Hand4"));
                    }
                    else
                    {
                        Instantiate(GameManager.instance.plus4IndicatorPrefab, indicatorsParent.Find("Hand" + (getHand() - 1)).position, Quaternion.identity, indicatorsParent.Find("Hand" + (getHand() - 1)));
                    }
                }
                increaseHandTurn(2);
            } else if (name.Split('_')[0] == "wild") //Checks if first half of the card name is "wild"
            {
                increaseHandTurn(1);
            }
        }
        cardInteractivity.OnPointerExit(null); //Removes the animation for the card when the user plays this card. This is done to prevent the user from having to move their mouse off this card and then back on it to get the animation to stop.
        // After reparenting, this card is the pile's last child, so checkPossibility treats it as
        // the top card from now on.
        transform.SetParent(pile.transform);
        // Marking the card as unowned stops further clicks and hover effects. Clearing
        // followAssignedObject stops Card.Update from chasing the placeholder that is destroyed on
        // the next line.
        card.notOwnedByPlayer = true;
        card.followAssignedObject = false;
        Destroy(card.assignedObjectInTrack);
        StartCoroutine(moveCardToPile());
        // Returns the card to resting size in case a hover had enlarged it.
        Card.setWidthHeight(rt, 107.5f, 167.5f);
    }

    private void increaseHandTurn(int amount)
    {
        // A step of two is used by skip, draw2 and draw4, and wraps around the four hands.
        // Clockwise, hand 3 goes to 1 and hand 4 goes to 2. Counter-clockwise, hand 1 goes to 3
        // and hand 2 goes to 4. The wrap is chosen from this card's hand, found through isHand.
        if(amount == 2)
        {
            if (GameManager.instance.turnDirection == 1) //Clockwise
            {
                if (isHand(4))
                {
                    GameManager.instance.handTurn = 2;
                }
                else if (isHand(3))
                {
                    GameManager.instance.handTurn = 1;
                }
                else
                {
                    GameManager.instance.handTurn += 2;
                }
            }
            else //Counter-clockwise
            {
                if (isHand(1))
                {
                    GameManager.instance.handTurn = 3;
                }
                else if (isHand(2))
                {
                    GameManager.instance.handTurn = 4;
                }
                else
                {
                    GameManager.instance.handTurn -= 2;
                }
            }
        } else
        {
            // Single steps wrap only at the ends: hand 4 going clockwise reaches 1, and hand 1
            // going counter-clockwise reaches 4.
            if (isHand(4) && GameManager.instance.turnDirection == 1) // Clockwise
            {
                GameManager.instance.handTurn = 1;
            }
            else if (isHand(1) && GameManager.instance.turnDirection == -1) // Counter-clockwise
            {
                GameManager.instance.handTurn = 4;
            }
            else
            {
                GameManager.instance.handTurn += GameManager.instance.turnDirection; //Rotation. If this is 1 (Clockwise) it will add 1, -1 (counter-clockwise) will subtract 1.
            }
        }

        // Moves the on-screen turn marker to the new hand after every play.
        GameManager.instance.moveTurnIndicator(GameManager.instance.handTurn);
    }
    private IEnumerator moveCardToPile() //Visually moves the card to the pile
    {
        Vector3 velocity = Vector3.zero;
        // A random offset of up to 15 units per axis keeps stacked pile cards from lying exactly
        // on top of one another.
        Vector3 offset = new Vector3(Random.Range(0f, 15f), Random.Range(0f, 15f), Random.Range(0f, 15f));

        // This is 100 steps with a 5 ms wait each. WaitForSeconds resumes no sooner than the next
        // frame, so the move lasts roughly 100 frames.
        for (int i = 0; i < 100; i++)
        {
            try
            { //Moves the card to the pile with an added offset
                // If an exception is thrown here, the coroutine stops instead of repeating the
                // failure on every step.
                transform.position = Vector3.SmoothDamp(transform.position, pile.transform.position + offset, ref velocity, 10 * Time.deltaTime);
            }
            catch (System.Exception e)
            {
                Debug.Log(e);
                yield break;
            }
            yield return new WaitForSeconds(0.005f);
        }
    }
    /// <summary>
    /// Spacing the draws 0.1 s apart starts each card's flight separately, so they arrive one after
    /// another.
    /// </summary>
    private IEnumerator drawCardsFor(int amount, int hand)
    {
        for (int i = 0; i < amount; i++)
        {
            Deck.instance.DrawCard(hand);
            yield return new WaitForSeconds(0.1f);
        }
    }

    private int getHand()
    {
        // The hand number is the fifth character of the parent's name, so "Hand3" gives 3. Only
        // single-digit hand numbers fit this scheme.
        return int.Parse(transform.parent.name[4].ToString());
    }

    private bool isHand(int n)
    {
        // Compares the same character as text without parsing it.
        return transform.parent.name[4].ToString() == n.ToString();
    }

}
