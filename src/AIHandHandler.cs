/*
 * Runs one computer hand's turns. Each frame it waits until GameManager.handTurn equals the digit
 * at index 4 of this object's name, lets a random 2–5 second thinking time pass, and then plays a
 * random legal card from this hand. If no card is legal it draws one instead. While onATurn stays
 * true it waits drawCardDelay seconds and tries again, so it keeps drawing until something can be
 * played. A successful play clears both flags and rolls a new thinking time.
 */
using System.Collections.Generic;
using UnityEngine;

public class AIHandHandler : MonoBehaviour
{
    private float decideTime; //How long the AI will wait before it decides on a card to play.
    private float timeThinking; //How long the AI has been thinking so far.
    private float currentDrawCardDelay; //How long the AI has waited to draw a card.
    private float drawCardDelay = 1.2f; //How long the AI will wait before they can draw a card.
    private bool onATurn; //Uses a series of if statements determine if the AI is on a turn.
    private bool gotNewCard; //Used to determine if the AI has gotten a new card yet or not. If it has not, it will wait until it gets the new card before playing again.

    void Start()
    {
        decideTime = Random.Range(2f, 5f);
    }

    void Update()
    {
        if (GameManager.instance.gameHasStarted == false)
        {
            return;
        }

        // onATurn blocks this branch while the hand is in its draw-and-retry loop. With a name
        // like "Hand3", index 4 is '3', so this hand answers to turn 3.
        if(GameManager.instance.handTurn == int.Parse(gameObject.name[4].ToString()) && onATurn == false)
        {
            if(timeThinking >= decideTime)
            {
                onATurn = true;
                playRandomCard();
            } else
            {
                timeThinking += Time.deltaTime;
            }
        }

        // gotNewCard is only set after a draw, so this retry path runs only when the previous
        // attempt found nothing playable.
        if(onATurn == true && gotNewCard)
        {
            if(currentDrawCardDelay >= drawCardDelay)
            {
                gotNewCard = false;
                currentDrawCardDelay = 0;
                playRandomCard();
            } else
            {
                currentDrawCardDelay += Time.deltaTime;
            }
        }
    }

    private void playRandomCard()
    {
        List<CardPlay> possibles = GetPossibleMoves(); //Gets every card in this Hand's track and checks if the cards are playable.
        if(possibles.Count == 0) //Checks if there are no possible moves.
        {
            // The draw does not change handTurn, so the turn stays with this hand until a play
            // succeeds.
            Deck.instance.DrawCard(int.Parse(gameObject.name[4].ToString())); //Draws a card.
            timeThinking = 0;
            gotNewCard = true;
        } else
        {
            // The integer overload of Random.Range excludes its upper bound, so the index always
            // falls within the list.
            CardPlay card = possibles[Random.Range(0, possibles.Count)]; //Gets the CardPlay script from the possible card.
            card.PlayCard(); //Play's the card.
            // Computer cards keep the card back set by Deck.DrawCard until this swaps in the face
            // sprite stored on the Card.
            card.GetComponent<Card>().revealCard(); //Reveals the card once played so that PLayer 2 can actually see the card.
            timeThinking = 0;
            onATurn = false;
            gotNewCard = false;
            decideTime = Random.Range(2f, 5f);
        }
    }

    //This function will loop over every card in the track to find cards that the player can play. It will do this by using the CardPlay.script's "checkPossibility()" function.
    private List<CardPlay> GetPossibleMoves()
    {
        Transform[] trackChildren = GameManager.GetChildren(transform);
        List<CardPlay> possibleChildren = new List<CardPlay>();
        // Index 0 is skipped because Deck.DrawCard keeps the track's placeholders under child 0 of
        // each hand, so only later children are cards.
        for (int i = 1; i < trackChildren.Length; i++)
        {
            if(trackChildren[i].GetComponent<CardPlay>().checkPossibility() == true)
            {
                possibleChildren.Add(trackChildren[i].GetComponent<CardPlay>());
            }
        }
        return possibleChildren;
    }
}
