/*
 * The rules that the jobs rest on: which card may go on the pile, how each card passes the turn,
 * the computer's draw-and-retry, and the menu's rule toggles.
 */
using System.Reflection;
using TMPro;
using UnityEngine;
using Xunit;

public class Rules
{
    /// <summary>
    /// A card is playable when its colour or value matches the top, when it is wild, when the top
    /// is draw4, or when Table.Top is not called. Only red_7 on blue_2 matches none of these.
    /// </summary>
    [Theory]
    [InlineData("red_7", "red_2", true)]
    [InlineData("red_7", "blue_7", true)]
    [InlineData("wild", "blue_2", true)]
    [InlineData("red_7", "draw4", true)]
    [InlineData("red_7", null, true)]
    [InlineData("red_7", "blue_2", false)]
    public void ACardGoesOnThePileByColourValueOrWild(string face, string top, bool playable)
    {
        Table.Deal();
        if (top != null)
        {
            Table.Top(top);
        }
        Assert.Equal(playable, Table.Card(2, face).GetComponent<CardPlay>().checkPossibility());
    }

    [Fact]
    public void AClickIsRefusedDuringTheDealOutOfTurnAndOnNoMatch()
    {
        Table.Load("Game");
        // At 2 seconds the deal is still running, so a click is refused even on hand two's turn.
        // The next 6 seconds let the deal finish.
        Engine.Run(2f);
        GameManager.instance.handTurn = 2;
        GameObject card = Table.Hand(2).GetChild(1).gameObject;
        Table.Click(card);
        Assert.Same(Table.Hand(2), card.transform.parent);
        Engine.Run(6f);
        Table.Top("red_3");
        // red_7 played out of turn and blue_5 played on red_3 are both refused. The pile keeps a
        // single child, and the turn stays at two.
        GameManager.instance.handTurn = 3;
        Table.Click(Table.Card(2, "red_7"));
        GameManager.instance.handTurn = 2;
        Table.Click(Table.Card(2, "blue_5", 2));
        Assert.Equal(0, Table.Pile.childCount - 1);
        Assert.Equal(2, GameManager.instance.handTurn);
    }

    /// <summary>
    /// The columns are: the face played, the hand on turn, the direction before, the expected turn
    /// and direction after, the hand to be marked, and the cards it draws. With four hands, a plain
    /// card from 4 going +1 passes to 1. Skip, draw2 and draw4 pass over the next hand and mark it.
    /// A reverse from 3 flips +1 to -1 and gives the turn to 2.
    /// </summary>
    [Theory]
    [InlineData("green_5", 4, 1, 1, 1, null, 0)]
    [InlineData("green_5", 1, -1, 4, -1, null, 0)]
    [InlineData("green_skip", 3, 1, 1, 1, "Hand4", 0)]
    [InlineData("green_skip", 2, -1, 4, -1, "Hand1", 0)]
    [InlineData("green_draw2", 4, 1, 2, 1, "Hand1", 2)]
    [InlineData("green_draw2", 1, -1, 3, -1, "Hand4", 2)]
    [InlineData("draw4", 3, 1, 1, 1, "Hand4", 4)]
    [InlineData("draw4", 2, -1, 4, -1, "Hand1", 4)]
    [InlineData("green_reverse", 3, 1, 2, -1, null, 0)]
    [InlineData("green_reverse", 1, -1, 2, 1, null, 0)]
    [InlineData("wild", 3, 1, 4, 1, null, 0)]
    public void EachCardPassesTheTurnItsWay(string face, int hand, int direction, int turn, int newDirection, string marked, int drawn)
    {
        Table.Deal();
        Table.Top("green_1");
        GameManager.instance.handTurn = hand;
        GameManager.instance.turnDirection = direction;
        Assert.True(Table.Card(hand, face).GetComponent<CardPlay>().PlayCard());
        Engine.Run(0.5f);
        Assert.Equal(turn, GameManager.instance.handTurn);
        Assert.Equal(newDirection, GameManager.instance.turnDirection);
        if (marked != null)
        {
            Assert.Equal(1, Table.Find("Canvas/Indicators/" + marked).childCount);
            // The marked hand's track holds its seven dealt placeholders plus one for each card it
            // had to draw.
            Assert.Equal(7 + drawn, Table.Find("Canvas/Cards/" + marked).GetChild(0).childCount);
        }
    }

    [Fact]
    public void AComputerHandWithNothingLegalDrawsAndRetriesUntilOnePlays()
    {
        Table.Deal();
        Table.Top("red_3");
        Table.Hold(3, "blue_5");
        GameManager.instance.handTurn = 3;
        // Hand three starts with nothing playable on red_3. Each pass waits for a drawn card (8,
        // then 9 children) and calls Table.Card with that count, blue_5 the first time and red_5
        // the second. The turn stays at three until red_5 is played and the turn passes to four.
        for (int cards = 8; cards <= 9; cards++)
        {
            Table.RunUntil(() => Table.Hand(3).childCount > cards, 6);
            Table.Card(3, cards == 9 ? "red_5" : "blue_5", cards);
            Assert.Equal(3, GameManager.instance.handTurn);
        }
        Engine.Run(1.3f);
        Assert.Equal("red_5", Table.Pile.GetChild(Table.Pile.childCount - 1).name);
        Assert.Equal(4, GameManager.instance.handTurn);
    }

    [Theory]
    [InlineData("Stacking")]
    [InlineData("SevenAndZero")]
    [InlineData("JumpIn")]
    [InlineData("ForcePlay")]
    [InlineData("DrawToMatch")]
    [InlineData("NoBluffing")]
    public void RuleTogglesFlipAndResetOnAChangeOfMode(string rule)
    {
        MenuManager menu = Table.LoadMenu();
        TextMeshProUGUI value = Table.Find("Menu/GameSettings/Grid/" + rule).GetChild(1).GetComponent<TextMeshProUGUI>();
        // The toggle is found by reflection as "gs" plus the rule name, and its field by the rule
        // name.
        MethodInfo toggle = typeof(MenuManager).GetMethod("gs" + rule);
        menu.toGameSettingsSP();
        // The first call shows ON in green and the second OFF in red. The third turns it on again,
        // and reopening single-player keeps it ON.
        toggle.Invoke(menu, new object[] { false });
        Assert.Equal("ON", value.text);
        Table.SameColour(new Color32(0x4C, 0xAF, 0x50, 0xFF), value.color);
        toggle.Invoke(menu, new object[] { false });
        Assert.Equal("OFF", value.text);
        Table.SameColour(new Color32(0xF4, 0x43, 0x36, 0xFF), value.color);
        toggle.Invoke(menu, new object[] { false });
        menu.gsBack();
        menu.toGameSettingsSP();
        Assert.Equal("ON", value.text);
        menu.gsBack();
        // Choosing the Solo multiplayer mode resets the rule to OFF and its field to false.
        menu.toGameSettingsMP("Solo");
        Assert.Equal("OFF", value.text);
        Assert.False((bool)typeof(MenuManager).GetField(rule).GetValue(menu));
    }
}
