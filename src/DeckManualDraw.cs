/*
 * Lets the human draw from the deck by clicking it, but only on hand 2's turn. Hovering pauses the
 * deck's idle animation and glow, and moving away restarts them. A click does not pass the turn,
 * so the player can keep drawing until a card from the hand is played.
 */
using UnityEngine;
using UnityEngine.UI;

public class DeckManualDraw : MonoBehaviour, UnityEngine.EventSystems.IPointerClickHandler, UnityEngine.EventSystems.IPointerEnterHandler, UnityEngine.EventSystems.IPointerExitHandler
{
    public Animator anim; //This card's animation component
    public Behaviour halo; //Contains the re-useable glowing effect used to show that something can be clicked on.

    public void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData) //When clicked, it will draw a card for player 2.
    {
        if(GameManager.instance.handTurn == 2) //DrawCard() function only triggers if it is this players turn.
        {
            // If the hand is already over the limit, Deck.DrawCard drops its oldest card before
            // adding the new one.
            Deck.instance.DrawCard(2);
        }
    }
    public void OnPointerEnter(UnityEngine.EventSystems.PointerEventData eventData) //When hovered over, stops the idle animation and stops the glow.
    {
        anim.enabled = false;
        halo.enabled = false;
    }
    public void OnPointerExit(UnityEngine.EventSystems.PointerEventData eventData) //When stopped being hovered over, restarts the idle animation and restarts the glow.
    {
        anim.enabled = true;
        halo.enabled = true;
    }

    private void OnMouseExit()
    {
    }
}
