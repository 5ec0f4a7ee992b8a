/*
 * Sets a track's layout spacing every frame to -125 minus its child count, so the track packs
 * tighter as cards are added. A horizontal group takes precedence if both kinds are present, and
 * if neither is present an error is logged every frame.
 */
using UnityEngine;
using UnityEngine.UI;

//Updates the spacing of the track to make sure it shows how many cards the user has left in their hand.

public class TrackLayoutHandler : MonoBehaviour
{
    private HorizontalLayoutGroup horizontalLayoutGroup;
    private VerticalLayoutGroup verticalLayoutGroup;

    void Start()
    {
        try
        {
            // GetComponent returns null rather than throwing when the component is missing, so a
            // missing group shows up as a null field that Update checks.
            horizontalLayoutGroup = GetComponent<HorizontalLayoutGroup>();
        } catch(System.Exception e)
        {
            Debug.Log(e.ToString()[0] + "-Ignore"); //Makes the console show the first letter of the error along with the "-Ignore" which is useful to group repetitions of the error.
        }
        try
        {
            verticalLayoutGroup = GetComponent<VerticalLayoutGroup>();
        }
        catch (System.Exception e)
        {
            Debug.Log(e.ToString()[0] + "-Ignore");
        }
    }

    void Update()
    {
        if(horizontalLayoutGroup)
        {
            // 8 children give -133 and 20 give -145, so each added card tightens the overlap by
            // one unit.
            horizontalLayoutGroup.spacing = -125 - transform.childCount;
        } else if(verticalLayoutGroup)
        {
            verticalLayoutGroup.spacing = -125 - transform.childCount;
        } else
        {
            Debug.LogError("TrackLayoutHandler on a track without a layout group component. Name: " + gameObject.name); //Prints an error if this script is used on a game object that doesn't have a vertical or horizontal layout group.
        }
    }
}
