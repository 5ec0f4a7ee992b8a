/*
 * Handles mouse input on the human player's cards, which belong to hand 2. A click asks CardPlay
 * to play the card, but only on hand 2's turn. Hovering brings the card to the front, enlarges
 * both the card and its track placeholder, and widens the track gap after pausing
 * TrackLayoutHandlerPlayer. Leaving the card hands spacing back to that handler and restores size
 * and draw order.
 */
using UnityEngine;
using UnityEngine.UI;

//Card interactivity-related stuff
[RequireComponent(typeof(Card))]
[RequireComponent(typeof(CardInteractivity))]
public class CardInteractivity : MonoBehaviour, UnityEngine.EventSystems.IPointerClickHandler, UnityEngine.EventSystems.IPointerEnterHandler, UnityEngine.EventSystems.IPointerExitHandler
{
    private Card card;
    private CardPlay cardPlay; //Plays this card and has code that checks if it's the users turn
    private RectTransform rt;
    private int siblingIndex;

    void Start()
    {
        rt = GetComponent<RectTransform>();
        card = GetComponent<Card>();
        cardPlay = GetComponent<CardPlay>();
    }

    void Update()
    {
        if (card.notOwnedByPlayer)
        {
            return;
        }
    }

    //Destorys itself and it's assigned object in track. Typically used in debug mode to instantly destroy a card without having to play it first.
    public void destroyCard()
    {
        card.followAssignedObject = false;
        Destroy(card.assignedObjectInTrack);
        Destroy(gameObject);
    }
    public void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData) //When this card is clicked, it tries to plays it's self.
    {
        // Deck.DrawCard sets notOwnedByPlayer to false only for cards dealt to hand 2.
        if (card.notOwnedByPlayer || GameManager.instance.handTurn != 2 || GameManager.instance.gameHasStarted == false) //Prevent's the user from playing a card that either: they don't own, it's not their turn, or the game hasn't started.
        {
            return;
        }
        // PlayCard checks the pile itself, so clicking a card that does not match does nothing.
        cardPlay.PlayCard(); //Play's this card
    }
    public void OnPointerEnter(UnityEngine.EventSystems.PointerEventData eventData) //Scales the card and it's track to make it easier to see which card the user is hovering on and which card's track they're accessing.
    {
        // followAssignedObject only becomes true once the card has finished flying into the hand,
        // so cards still in flight are never enlarged.
        if (card.notOwnedByPlayer || card.followAssignedObject == false || GameManager.instance.gameHasStarted == false)
        {
            return;
        }

        // Moving the card to the last sibling draws it on top of its neighbours.
        transform.SetAsLastSibling();
        RectTransform trackRT = card.assignedObjectInTrack.GetComponent<RectTransform>();

        int trackSpacing = -20; //Gets the default spacing value
        // Integer division changes the spacing once every five placeholders. With 12 placeholders,
        // 12 / 5 = 2 and -20 - 16 = -36. With 35 placeholders the result is -76, which the clamp
        // raises to -70.
        trackSpacing -= (card.assignedObjectInTrack.transform.parent.childCount / 5) * 8; //Calculates the spacing based on how many cards are in the track
        trackSpacing = Mathf.Clamp(trackSpacing, -70, 100);  //Adds a clamp so that the spacing does not exceed -70 or 100

        // Child 0 of the hand is the track. Without turning its handler off, the handler's next
        // Update would overwrite this spacing.
        transform.parent.GetChild(0).GetComponent<TrackLayoutHandlerPlayer>().canUpdateSpacing = false; //Prevents the TrackLayoutHandler from update the spacing after it has been changed here.
        transform.parent.GetChild(0).GetComponent<HorizontalLayoutGroup>().spacing = trackSpacing; //Sets the spacing to the new, calculated spacing amount

        Card.setWidthHeight(rt, 127.5f, 187.5f); //Sets the size of the card when the mouse is hovering over it
        Card.setWidthHeight(trackRT, 127.5f, 187.5f); // Sets the size of the card's assigned object in it's track so that the user can fully see the card it represents
    }
    public void OnPointerExit(UnityEngine.EventSystems.PointerEventData eventData) //OPPOSITE OF OnPointerEnter
    {
        if (card.notOwnedByPlayer || card.followAssignedObject == false || GameManager.instance.gameHasStarted == false)
        {
            return;
        }
        // Placeholder i in the track pairs with hand child i + 1, because the track itself is
        // child 0. This restores the order that SetAsLastSibling changed.
        transform.SetSiblingIndex(card.assignedObjectInTrack.transform.GetSiblingIndex() + 1);
        RectTransform trackRT = card.assignedObjectInTrack.GetComponent<RectTransform>();

        // The next Update of TrackLayoutHandlerPlayer recomputes the resting spacing.
        transform.parent.GetChild(0).GetComponent<TrackLayoutHandlerPlayer>().canUpdateSpacing = true; //Frees up the TrackLayoutHandler for it to update the tracks spacing again.
        Card.setWidthHeight(rt, 107.5f, 167.5f);
        Card.setWidthHeight(trackRT, 107.5f, 167.5f);
    }
}
