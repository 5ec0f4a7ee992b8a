/*
 * Holds one card's state: its face sprite, whether the human may use it, and the placeholder in
 * its track that it follows. Once followAssignedObject is set, Update pulls the card to that
 * placeholder every frame, so when the track's layout moves a placeholder the visible card moves
 * with it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Card : MonoBehaviour
{
    [NonSerialized] public Sprite sprite;
    [NonSerialized] public bool notOwnedByPlayer; //If this is set to true, the code that uses this variable is prevented from running for this card.
    [NonSerialized] public bool followAssignedObject; //If enabled, the card will follow it's assigned object. It gets enabled when the card has been shifted to it's track
    [NonSerialized] public GameObject assignedObjectInTrack; //The object that corresponds to the card in the track.
    [NonSerialized] public string cardname = "Blank card";
    public float speed = 10000000f;
    private int siblingIndex;

    void Start()
    {}

    void Update()
    {
        if(followAssignedObject == true)
        {
            Vector3 velocity = Vector3.zero;
            // Velocity starts at zero each frame and the smooth time equals the frame time, so the
            // card closes most of the gap to its placeholder in every frame.
            transform.position = Vector3.SmoothDamp(transform.position, assignedObjectInTrack.transform.position, ref velocity, Time.deltaTime);
        }
    }

    public void revealCard() //Changes the sprite of the card to the actual card face.
    {
        // Until this runs, computer cards show the card back set by Deck.DrawCard. The sprite
        // field already holds the real face.
        GetComponent<Image>().sprite = sprite;
    }

    public static void setWidthHeight(RectTransform rt, float width, float height) //Sets rect transform width and height
    {
        // Both axes are sized against the current anchors. Callers use 107.5 by 167.5 for a
        // resting card and 127.5 by 187.5 for a hovered one.
        rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
        rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
    }
}
