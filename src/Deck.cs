/*
 * Creates cards and deals them to hands. DrawCard gets a random face sprite from GenerateCard and
 * creates two objects: a card under the hand and a placeholder under that hand's track, which is
 * child 0. Both are named after the sprite, and a coroutine flies the card to its placeholder
 * before handing it to Card.Update to follow. Hand 2 receives face-up cards it owns, while the
 * other hands receive the card back. A message appears for a while whenever a hand exceeds the
 * card limit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//The script that creates the cards

public class Deck : MonoBehaviour
{
    [Header("References")]
    public GameObject cardPrefab;
    public GameObject trackedByCardPrefab;
    public Sprite cardbackSprite;
    public Transform cardsParent;
    public GameObject maxCardsMessage; //Text that says you have reached the max amount of cards in your hand.
    public static Deck instance;

    private float currentMaxCardsMessageDuration;

    private void Awake()
    {
        // A second Deck destroys itself, so instance always refers to the first one.
        if (instance)
        {
            Destroy(gameObject);
        } else
        {
            instance = this;
        }
    }

    private void Update()
    {
        // DrawCard resets the timer to 0 when it shows the message, and the message is hidden once
        // the timer reaches GameManager's duration.
        if(currentMaxCardsMessageDuration >= GameManager.instance.maxCardsMessageDuration)
        {
            maxCardsMessage.SetActive(false);
        } else
        {
            currentMaxCardsMessageDuration += Time.deltaTime;
        }
    }

    private void emptyCardsParent()
    {
        for(int i = 0; i < cardsParent.childCount; i++)
        {
            Destroy(cardsParent.GetChild(i).gameObject);
        }
    }

    public void DrawCard(int hand)
    {
        //Destroys the first card only if the hand holds more than the maximum amount of cards.
        if (cardsParent.GetChild(hand - 1).childCount > GameManager.instance.maxCardsInHand)
        {
            //Displays the max cards message on screen and starts the duration for it
            maxCardsMessage.SetActive(true);
            currentMaxCardsMessageDuration = 0;

            // Removing the track's first placeholder together with the hand's child 1, its oldest
            // card, keeps cards and placeholders paired by position.
            Destroy(cardsParent.GetChild(hand-1).GetChild(0).GetChild(0).gameObject); //Destroys the first object in the track.
            Destroy(cardsParent.GetChild(hand-1).GetChild(1).gameObject); //Destroys the first actual card.
        }

        Sprite newSprite = GameManager.instance.GetComponent<GenerateCard>().CreateCard(); //Creates a sprite using the GenerateCard script
        // The card appears at the deck tilted -137 degrees and is turned toward its hand's angle
        // by moveCardToHand.
        GameObject newCard = Instantiate(cardPrefab, transform.position, Quaternion.Euler(0, 0, -137), cardsParent.GetChild(hand - 1)); //Creates the prefab newly created card, and set's it as a child object of the corresponding track.
        // The placeholder is appended at the end of the track, so the newest card takes the last
        // slot in the layout.
        GameObject newCardTrackObj = Instantiate(trackedByCardPrefab, transform.position, Quaternion.identity, cardsParent.GetChild(hand - 1).GetChild(0));

        Card cardComponent = newCard.GetComponent<Card>();

        //Alters the card custom Card component to add certain aspects which aren't available by default.
        if (hand == 2)
        {
            cardComponent.notOwnedByPlayer = false;
            newCard.GetComponent<Image>().sprite = newSprite;
        }
        else
        {
            cardComponent.notOwnedByPlayer = true;
            newCard.GetComponent<Image>().sprite = cardbackSprite;
        }

        //Changes the cards sprite, name, changes it's object in track, name of the track card, and makes it follow it's assigned object.
        cardComponent.sprite = newSprite;
        cardComponent.assignedObjectInTrack = newCardTrackObj;
        // This stays false during the flight so that Card.Update and the coroutine do not both
        // move the card.
        cardComponent.followAssignedObject = false;

        //Gives the name of the created card to the cardname variable of the Card component.
        cardComponent.cardname = newSprite.name;

        //Sets the name of the created card to the randomly generated card.
        newCard.name = newSprite.name;
        //Name of the object that will be added to the appropriate track.
        newCardTrackObj.name = "TrackedByCard-" + cardComponent.cardname;

        StartCoroutine(moveCardToHand(newCard, hand)); //Starts a coroutine that handles the movement of the card to the hand.
    }

    private IEnumerator moveCardToHand(GameObject card, int hand) //Moves the created card to the hand
    {
        Vector3 velocity = Vector3.zero;
        // The array is indexed by hand - 1: hand 1 gets 270 degrees, hand 2 gets 0, hand 3 gets 90
        // and hand 4 gets 180.
        Vector3[] rotations = { new Vector3(0, 0, 270), new Vector3(0, 0, 0), new Vector3(0, 0, 90), new Vector3(0, 0, 180) }; //Goes from right, center, left, top in an array to determine the rotation of the card based on the hand.
        RectTransform cardTrans = card.GetComponent<RectTransform>();

        for(int i = 0; i < 100; i++)
        {
            try
            {
                // The placeholder's position is read on every step because the track layout can
                // move it while other cards arrive.
                cardTrans.position = Vector3.SmoothDamp(cardTrans.position, card.GetComponent<Card>().assignedObjectInTrack.transform.position, ref velocity, 10 * Time.deltaTime);
                // Euler angles are read back in the 0–360 range, so the -137 start appears as 223.
                // For hand 1 it then turns up toward 270 at no more than 800 degrees per second.
                cardTrans.localRotation = Quaternion.Euler(Vector3.MoveTowards(cardTrans.localRotation.eulerAngles, rotations[hand - 1], 800 * Time.deltaTime)); //Rotates the card based on the hand to make it look like a player is holding it.
            } catch(System.Exception e)
            {
                Debug.Log(e);
                yield break;
            }
            yield return new WaitForSeconds(0.005f);
        }
        //Pseudo-parents the SmoothDamp function above to handle it's assighned object in it's track.
        //Also makes it easier to simulate the cards moving to the specified track, card by card.
        card.GetComponent<Card>().followAssignedObject = true;
    }
}
