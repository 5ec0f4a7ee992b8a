/*
 * Sets the human track's spacing every frame from its child count, unless CardInteractivity has
 * turned canUpdateSpacing off while a card is hovered.
 */
using UnityEngine;
using UnityEngine.UI;

//This script does the same job as TrackLayoutHandler.cs for the player's track, and it has a way to stop the spacing from updating when the user uses the hover-over-to-enlarge function.

public class TrackLayoutHandlerPlayer : MonoBehaviour
{
    //This variable stops this script from running because the CardInteractivity script needs to alter the spacing when a card is hovered over (If it's done with this script running, a conflict will occur).
    public bool canUpdateSpacing = true; 

    void Start()
    {
        
    }

    void Update()
    {
        if (!canUpdateSpacing)
        {
            return;
        }
        int spacing = -70;

        // Integer division adds one unit of overlap per two children: 10 children give -75, and 30
        // give -85.
        spacing -= transform.childCount / 2;

        // The clamp stops at -100, which is reached from 60 children.
        spacing = Mathf.Clamp(spacing, -100, 100);

        GetComponent<HorizontalLayoutGroup>().spacing = spacing;
    }
}
