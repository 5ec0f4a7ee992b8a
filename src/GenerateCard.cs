/*
 * Produces a random card face by rolling one of 54 types and a colour, then finding the sprite
 * with the matching name in cardSprites. The names look like "red_7" or "blue_skip", while draw4
 * and wild use bare names, and CardPlay later takes the card's rules from these names. Draw4 and
 * wild are capped by counters on the GameManager attached to the same object, and the roll is
 * repeated once a cap is reached.
 */
using UnityEngine;

public class GenerateCard : MonoBehaviour
{
    private GameManager gameManager;
    public Sprite[] cardSprites;
    private string[] cardColors =  { "red", "yellow", "green", "blue" };

    private void Awake()
    {
        gameManager = GetComponent<GameManager>();
    }

    //Creates a random card sprite
    //Cards have the following types: basic (0-9), draw2, skip, reverse, wild, draw4
    //peak percentage chances:
    //basic: 74%
    //draw2: 7%
    //skip: 7%
    //reverse: 7%
    //wild: 2%
    //draw4: 2%
    //basic, draw2, skip, reverse count up 4 times (One for each color).

    public Sprite CreateCard()
    {
        // Each of the 54 values is equally likely. The 40 number values give about 74%. Draw2,
        // reverse and skip get 4 values each, about 7%. Draw4 and wild get 1 value each, about 2%.
        int type = Random.Range(0, 54); //Type 53 is the last, because we start counting at 0. The UnityEngine.Random.Range() function's return value is exclusive, so it never returns the last item.
        // A colour is rolled even for draw4 and wild, whose sprite names do not use it.
        string color = cardColors[Random.Range(0, cardColors.Length)];
        // 0-39 = basic cards
        // 40-43 = draw2
        // 44-47 = reverse
        // 48-51 = skip
        // 52 = draw4
        // 53 = wild
        if(type <= 39) // Random basic sprite
        {
            return searchArray(cardSprites, color + "_" + cardInt(type)); //Searches the array for the sprite with the name given in the arguments.
        } else if(type >= 40 && type <= 43) // Random draw2 sprite
        {
            return searchArray(cardSprites, color + "_draw2");
        } else if (type >= 44 && type <= 47) // Random reverse sprite
        {
            return searchArray(cardSprites, color + "_reverse");
        } else if (type >= 48 && type <= 51) // Random skip sprite
        {
            return searchArray(cardSprites, color + "_skip");
        } else if(type == 52) // Random draw4 sprite
        {
            if(gameManager.drawnDraw4s >= gameManager.maxDraw4s) 
            {
                // The recursion repeats the whole roll. With a cap reached, about 1 roll in 27
                // lands on 52 or 53, so the recursion is rarely deep.
                return CreateCard(); //Basically "retry" in a way that it will regenerate the card. This check is here because there is a maximum amount of draw-4 cards that can be drawn.
            } else
            {
                gameManager.drawnDraw4s++; //Increases the number of drawn draw-4s.
                return searchArray(cardSprites, "draw4");
            }
        } else if(type == 53) // Random wild sprite
        {
            if (gameManager.drawnWilds >= gameManager.maxWilds)
            {
                return CreateCard(); //Basically "retry" in a way that it will regenerate the card. This check is here because there is a maximum amount of wild cards that can be drawn.
            }
            else
            {
                gameManager.drawnWilds++; //Increases the number of drawn wilds.
                return searchArray(cardSprites, "wild");
            }
        }
        // This line is reached only if type falls outside 0–53, which Random.Range(0, 54) never
        // returns.
        Debug.LogError("Type has ended up in a state that is shouldn't be in. How did it even get here?");
        return null;
    }

    private int cardInt(int type) //Gets a number between 0-9 from the 0-39 input. This is just here to make the code less messy.
    {
        // Each number 0–9 comes from four type values. For example, 7, 17, 27 and 37 all give 7.
        if (type >= 10 && type <= 19) // Makes the type the card number (-10) because these types go from 10-19.
        {
            return type - 10;
        } else if(type >= 20 && type <= 29) // Makes the type the card number (-20) because these types go from 20-29.
        {
            return type - 20;
        } else if (type >= 30 && type <= 39) // Makes the type the card number (-30) because these types go from 30-39.
        {
            return type - 30;
        }
        return type;
    }

    /// <summary>
    /// This is a linear search by exact name. The first match is returned, and the result is null
    /// if no sprite has that name.
    /// </summary>
    private Sprite searchArray(Sprite[] array, string name) //Searches an array for a string and returns the object with that string.
    {
        for(int i = 0; i < array.Length; i++) //Goes through the entire array
        {
            if(array[i].name == name) //Checks if a item in the array has the name
            {
                return array[i];
            }
        }
        return null; //This is done because value-returning funtions require a return statement at the end.
    }
}
