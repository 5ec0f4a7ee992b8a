/*
 * One test a job of the "Game" scene, run through the scripts as the example's scene joins them.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// A hand is read through Table.Hand(n). Its child 0 is the track of placeholders, named "Track",
/// and each later child is a card. A hand holding seven dealt cards therefore has childCount 8 and
/// a track with 7 children.
/// </summary>
public class GameJobs
{
    [Fact]
    public void OpeningDealGivesSevenCardsToEachHandThenHandOneTheTurn()
    {
        Table.Load("Game");
        // One frame in, the deal is under way. Hand one already holds its track plus one card, and
        // hand two holds only its track. Another 7.3 seconds is expected to finish all 28 cards,
        // four hands of seven, and give hand one the turn.
        Engine.Frame();
        Assert.Equal(2, Table.Hand(1).childCount);
        Assert.Equal(1, Table.Hand(2).childCount);
        Engine.Run(7.3f);
        Assert.True(GameManager.instance.gameHasStarted);
        Assert.Equal(1, GameManager.instance.handTurn);
        for (int hand = 1; hand <= 4; hand++)
        {
            Assert.Equal(8, Table.Hand(hand).childCount);
            Assert.Equal(7, Table.Hand(hand).GetChild(0).childCount);
        }
        // Hand two is the player's hand. Its cards show their own face sprite and follow their
        // placeholder, checked along x to within one unit. Hand three's cards show the card back.
        Card mine = Table.Hand(2).GetChild(1).GetComponent<Card>();
        Assert.False(mine.notOwnedByPlayer);
        Assert.Same(mine.sprite, mine.GetComponent<Image>().sprite);
        Assert.True(mine.followAssignedObject);
        Assert.Equal(mine.assignedObjectInTrack.transform.position.x, mine.transform.position.x, 1f);
        Card theirs = Table.Hand(3).GetChild(1).GetComponent<Card>();
        Assert.True(theirs.notOwnedByPlayer);
        Assert.Equal("cardback", theirs.GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void CardFacesAreNamedSpritesWithDraw4AndWildCapped()
    {
        Table.Deal();
        Card dealt = Table.Hand(4).GetChild(1).GetComponent<Card>();
        Assert.Equal(dealt.sprite.name, dealt.name);
        Assert.Equal("TrackedByCard-" + dealt.name, dealt.assignedObjectInTrack.name);
        GenerateCard generator = GameManager.instance.GetComponent<GenerateCard>();
        // Both counters are reset so that only the 3000 draws below are counted against the caps.
        GameManager.instance.drawnDraw4s = GameManager.instance.drawnWilds = 0;
        // The pattern allows four colours times ten numbers, draw2, reverse and skip, which is 52
        // coloured faces, plus wild and draw4. That makes 54 faces, and all of them are expected
        // to appear in 3000 draws.
        string[] faces = Enumerable.Range(0, 3000).Select(i => generator.CreateCard().name).ToArray();
        Assert.All(faces, face => Assert.Matches("^((red|yellow|green|blue)_([0-9]|draw2|reverse|skip)|wild|draw4)$", face));
        Assert.Equal(54, faces.Distinct().Count());
        Assert.Equal(GameManager.instance.maxDraw4s, GameManager.instance.drawnDraw4s);
        Assert.Equal(GameManager.instance.maxWilds, GameManager.instance.drawnWilds);
    }

    [Fact]
    public void PlayerPlaysAMatchingCardOntoThePile()
    {
        Table.Deal();
        Table.Top("red_3");
        GameObject card = Table.Card(2, "red_7");
        GameObject placeholder = card.GetComponent<Card>().assignedObjectInTrack;
        // red_7 matches the red_3 on top by colour. It moves onto the pile and its placeholder is
        // destroyed, leaving 6 in the track. The turn moves on one hand, from two to three.
        Table.Click(card);
        Assert.Same(Table.Pile, card.transform.parent);
        Assert.False(placeholder);
        Assert.Equal(6, Table.Hand(2).GetChild(0).childCount);
        Assert.Equal(3, GameManager.instance.handTurn);
    }

    [Fact]
    public void Draw2GivesTheNextHandTwoCardsMarksItAndPassesOverIt()
    {
        Table.Deal();
        Table.Top("red_3");
        Table.Click(Table.Card(2, "red_draw2"));
        // After 0.3 seconds hand three has 7 + 2 = 9 placeholders and a Plus2Indicator. It is
        // passed over, so the turn goes to four.
        Engine.Run(0.3f);
        Assert.Equal(9, Table.Hand(3).GetChild(0).childCount);
        Assert.Equal("Plus2Indicator(Clone)", Table.Find("Canvas/Indicators/Hand3").GetChild(0).name);
        Assert.Equal(4, GameManager.instance.handTurn);
        // The extra 1.2 seconds give the turn indicator time to settle. It is then expected at
        // local y 160, to within one unit.
        Engine.Run(1.2f);
        Assert.Equal(160f, Table.Find("Canvas/TurnIndicator").localPosition.y, 1f);
    }

    [Fact]
    public void PlayerDrawsFromTheDeckOnlyOnTheirTurn()
    {
        Table.Deal();
        DeckManualDraw deck = Table.Find("Canvas/Deck").GetComponent<DeckManualDraw>();
        // On the player's own turn one click draws one card, taking childCount from 8 to 9. The
        // turn stays with hand two.
        deck.OnPointerClick(new PointerEventData());
        Engine.Frame();
        Assert.Equal(9, Table.Hand(2).childCount);
        Assert.Equal(2, GameManager.instance.handTurn);
        // With the turn moved to three, the same click is refused, so the count stays at 9.
        GameManager.instance.handTurn = 3;
        deck.OnPointerClick(new PointerEventData());
        Engine.Frame();
        Assert.Equal(9, Table.Hand(2).childCount);
        // Pointing at the deck turns off both its animation and its halo, and leaving turns both
        // back on.
        deck.OnPointerEnter(new PointerEventData());
        Assert.False(deck.anim.enabled || deck.halo.enabled);
        deck.OnPointerExit(new PointerEventData());
        Assert.True(deck.anim.enabled && deck.halo.enabled);
    }

    [Fact]
    public void HoverEnlargesACardAndItsPlaceholderAndLeavingRestoresThem()
    {
        Table.Deal();
        GameObject card = Table.Hand(2).GetChild(2).gameObject;
        CardInteractivity pointer = card.GetComponent<CardInteractivity>();
        RectTransform placeholder = card.GetComponent<Card>().assignedObjectInTrack.GetComponent<RectTransform>();
        Transform track = Table.Hand(2).GetChild(0);
        // Entering moves the card to the last index, 7 of 0..7. Card and placeholder each grow by
        // 20 units: 107.5 to 127.5 wide and 167.5 to 187.5 high. The track spacing widens from -73
        // to -28, and the track stops recomputing its spacing.
        pointer.OnPointerEnter(new PointerEventData());
        Engine.Frame();
        Assert.Equal(7, card.transform.GetSiblingIndex());
        Assert.Equal(127.5f, card.GetComponent<RectTransform>().width);
        Assert.Equal(187.5f, placeholder.height);
        Assert.Equal(-28f, track.GetComponent<HorizontalLayoutGroup>().spacing);
        Assert.False(track.GetComponent<TrackLayoutHandlerPlayer>().canUpdateSpacing);
        // Leaving puts the card back at index 2 and restores both sizes and the -73 spacing.
        pointer.OnPointerExit(new PointerEventData());
        Engine.Frame();
        Assert.Equal(2, card.transform.GetSiblingIndex());
        Assert.Equal(107.5f, card.GetComponent<RectTransform>().width);
        Assert.Equal(167.5f, placeholder.height);
        Assert.Equal(-73f, track.GetComponent<HorizontalLayoutGroup>().spacing);
    }

    [Fact]
    public void PlayingAHoveredCardHandsTheSpacingBackToTheTrack()
    {
        Table.Deal();
        Table.Top("red_3");
        GameObject card = Table.Card(2, "red_7");
        card.GetComponent<CardInteractivity>().OnPointerEnter(new PointerEventData());
        // The card is played while still hovered, with no exit event. Playing it alone must hand
        // spacing back to the track at -73.
        Table.Click(card);
        Transform track = Table.Hand(2).GetChild(0);
        Assert.True(track.GetComponent<TrackLayoutHandlerPlayer>().canUpdateSpacing);
        Assert.Equal(-73f, track.GetComponent<HorizontalLayoutGroup>().spacing);
    }

    [Fact]
    public void ComputerHandPlaysALegalCardFaceUpOnItsTurn()
    {
        Table.Deal();
        Table.Top("red_3");
        Table.Hold(3, "blue_5");
        GameObject legal = Table.Card(3, "red_9", 4);
        GameManager.instance.handTurn = 3;
        // red_9 is the colour match for red_3. Hand three is given up to six seconds to play it
        // face up, after which the turn is expected at four.
        Table.RunUntil(() => legal.transform.parent == Table.Pile, 6);
        Assert.Same(Table.Pile, legal.transform.parent);
        Assert.Same(legal.GetComponent<Card>().sprite, legal.GetComponent<Image>().sprite);
        Assert.Equal(4, GameManager.instance.handTurn);
    }

    [Fact]
    public void DrawingPastTheLimitRemovesTheOldestCardAndShowsTheMessage()
    {
        Table.Deal();
        GameObject oldest = Table.Hand(3).GetChild(1).gameObject;
        GameObject oldestPlaceholder = Table.Hand(3).GetChild(0).GetChild(0).gameObject;
        // Draws one card a frame until the hand holds its track plus maxCardsInHand cards. The
        // loop stops when childCount is maxCardsInHand + 1, and the oldest card is still present.
        while (Table.Hand(3).childCount <= GameManager.instance.maxCardsInHand)
        {
            Deck.instance.DrawCard(3);
            Engine.Frame();
        }
        Assert.True(oldest);
        GameObject message = Table.Find("Canvas/MaxCardsMessage").gameObject;
        Assert.False(message.activeSelf);
        // One more draw destroys the oldest card (child 1) and its placeholder (track child 0) and
        // shows the message. The track still holding 40 placeholders afterwards implies a cap of
        // 40 here.
        Deck.instance.DrawCard(3);
        Engine.Frame();
        Assert.False(oldest);
        Assert.False(oldestPlaceholder);
        Assert.Equal(40, Table.Hand(3).GetChild(0).childCount);
        Assert.True(message.activeSelf);
        // The message is expected to hide again within 5.1 seconds.
        Engine.Run(5.1f);
        Assert.False(message.activeSelf);
    }

    [Fact]
    public void TableColourFollowsThePileAndFlashesWhiteOnReverse()
    {
        Table.Deal();
        Table.Hold(1, "yellow_1");
        BackgroundColor colours = Table.Pile.GetComponent<BackgroundColor>();
        Table.Top("green_4");
        // After 0.3 seconds the camera colour is expected to have reached the pile's colour. A
        // draw4 on top counts as black.
        Engine.Run(0.3f);
        Table.SameColour(colours.green, Camera.main.backgroundColor);
        Table.Top("draw4");
        Engine.Run(0.3f);
        Table.SameColour(colours.black, Camera.main.backgroundColor);
        Table.Top("green_4");
        Table.Click(Table.Card(2, "green_reverse"));
        // A reverse turns the background white and shows the clockwise arrows. The white holds for
        // at least another 0.5 seconds, and one second after that the background is back to the
        // pile's green.
        Engine.Run(1.1f);
        Table.SameColour(Color.white, Camera.main.backgroundColor);
        Assert.True(GameManager.instance.clockwiseArrows.activeSelf);
        Assert.False(GameManager.instance.counterClockwiseArrows.activeSelf);
        Engine.Run(0.5f);
        Table.SameColour(Color.white, Camera.main.backgroundColor);
        Engine.Run(1f);
        Table.SameColour(colours.green, Camera.main.backgroundColor);
    }

    [Fact]
    public void TracksSpaceByTheirChildCountAndStayFirst()
    {
        Table.Deal();
        // Computer hands space their seven placeholders at -132 and the player's hand at -73. Hand
        // one's track lays its placeholders out vertically.
        Assert.Equal(-132f, Table.Hand(1).GetChild(0).GetComponent<VerticalLayoutGroup>().spacing);
        Assert.Equal(-132f, Table.Hand(4).GetChild(0).GetComponent<HorizontalLayoutGroup>().spacing);
        Assert.Equal(-73f, Table.Hand(2).GetChild(0).GetComponent<HorizontalLayoutGroup>().spacing);
        // The track is moved to the end, and within one frame it is expected back at index 0.
        Table.Hand(3).GetChild(0).SetAsLastSibling();
        Engine.Frame();
        Assert.Equal("Track", Table.Hand(3).GetChild(0).name);
    }

    [Fact]
    public void IndicatorsFloatUpThenGo()
    {
        Table.Deal();
        Table.Top("green_4");
        Table.Click(Table.Card(2, "green_skip"));
        // A skip marks hand three with a "Skipped" indicator. The indicator rises 50 units in half
        // a second and is destroyed before 1.1 seconds have passed.
        Transform indicator = Table.Find("Canvas/Indicators/Hand3").GetChild(0);
        Assert.Equal("Skipped", indicator.GetComponent<TextMeshProUGUI>().text);
        float start = indicator.position.y;
        Engine.Run(0.5f);
        Assert.Equal(start + 50, indicator.position.y, 0.1f);
        Engine.Run(0.6f);
        Assert.False(indicator);
    }

    [Fact]
    public void PauseMenuTogglesSwitchesPanelsAndLeavesForTheMainMenu()
    {
        Table.Load("Game");
        Engine.Frame();
        InGameMenu pause = Table.Find("Canvas/PauseMenu").GetComponent<InGameMenu>();
        Animator menu = Table.Find("Canvas/PauseMenu/Menu").GetComponent<Animator>();
        // Presses of Toggle Menu alternate the open and close triggers. The panel triggers are set
        // as soon as each method is called.
        Engine.Press("Toggle Menu");
        Engine.Frame();
        Assert.Equal("open", menu.lastTrigger);
        pause.ToOptions();
        Assert.Equal("toOptions", menu.lastTrigger);
        pause.ToMainPanel();
        Assert.Equal("toMain", menu.lastTrigger);
        Engine.Press("Toggle Menu");
        Engine.Frame();
        Assert.Equal("close", menu.lastTrigger);
        pause.ToMainMenu();
        // Leaving for the main menu takes effect on the next frame.
        Engine.Frame();
        Assert.Equal("Main Menu", Engine.sceneName);
    }

    [Fact]
    public void DestroyCardRemovesTheCardAndItsPlaceholder()
    {
        Table.Deal();
        GameObject card = Table.Hand(2).GetChild(1).gameObject;
        GameObject placeholder = card.GetComponent<Card>().assignedObjectInTrack;
        // destroyCard removes the card and its placeholder within a frame, so the hand drops from
        // 8 children to 7.
        card.GetComponent<CardInteractivity>().destroyCard();
        Engine.Frame();
        Assert.False(card);
        Assert.False(placeholder);
        Assert.Equal(7, Table.Hand(2).childCount);
    }
}
