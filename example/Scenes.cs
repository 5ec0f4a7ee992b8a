/*
 * The example host's scene files: builds "Main Menu" and "Game" in code as the editor's scene files
 * would hold them (objects, components, the serialized fields the scripts read, blank placeholder
 * art) and registers them with the engine stand-in by name.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// Each scene is built fresh by its builder on every Load, so no object survives a scene change
/// except the static mixer.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The mixer is an asset, so it outlives the scenes.
    /// </summary>
    public static readonly AudioMixer mixer = new AudioMixer { name = "Mixer" };

    /// <summary>
    /// These names are the ones the host's first argument, Engine.Load and
    /// SceneManager.LoadSceneAsync must use; "Main Menu" is the host's default.
    /// </summary>
    public static void Register()
    {
        Engine.Register("Main Menu", BuildMainMenu);
        Engine.Register("Game", BuildGame);
    }

    /// <summary>
    /// x and y set the local position, so they are offsets from the parent. For example, Options at
    /// 1920 sits 1920 units to the right of Menu.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0)
    {
        GameObject obj = new GameObject(name);
        if (parent)
        {
            obj.transform.SetParent(parent);
        }
        obj.transform.localPosition = new Vector3(x, y);
        return obj;
    }

    static TextMeshProUGUI MakeText(string name, Transform parent, string text)
    {
        TextMeshProUGUI label = Make(name, parent).AddComponent<TextMeshProUGUI>();
        label.text = text;
        return label;
    }

    static void BuildMainMenu()
    {
        GameObject camera = Make("Main Camera");
        camera.AddComponent<Camera>();
        // The four colors are written into the script's public fields, as a scene file would hold
        // them, before Load sends Awake.
        MainMenuBackgroundColor background = camera.AddComponent<MainMenuBackgroundColor>();
        background.red = new Color32(0xF4, 0x43, 0x36, 0xFF);
        background.yellow = new Color32(0xFF, 0xEB, 0x3B, 0xFF);
        background.green = new Color32(0x4C, 0xAF, 0x50, 0xFF);
        background.blue = new Color32(0x21, 0x96, 0xF3, 0xFF);

        GameObject menu = Make("Menu");
        // The menu script gets the shared mixer, so volume values it sets stay in Scenes.mixer
        // across scene loads and appear in the host's header.
        menu.AddComponent<MenuManager>().Mixer = mixer;
        Make("Main", menu.transform);

        // The panels stand apart on x; the singleplayer and multiplayer panels share a place and
        // are shown one at a time.
        Transform options = Make("Options", menu.transform, 1920).transform;
        Transform screenSettings = Make("Screen Settings", options).transform;
        // Object names form the host's paths, for example Menu/Options/Screen
        // Settings/FullscreenToggle.
        Make("ResolutionDropdown", screenSettings).AddComponent<TMP_Dropdown>();
        Make("FullscreenToggle", screenSettings).AddComponent<Toggle>();
        Transform graphics = Make("Graphics", options).transform;
        // The inner Make runs first and creates Low under Graphics, so the Image ends up at
        // Graphics/Low/lowBackground.
        Make("lowBackground", Make("Low", graphics).transform).AddComponent<Image>();
        Make("medBackground", Make("Medium", graphics).transform).AddComponent<Image>();
        Make("highBackground", Make("High", graphics).transform).AddComponent<Image>();
        Make("soundSlider", Make("Sound", options).transform).AddComponent<Slider>();
        Make("musicSlider", Make("Music", options).transform).AddComponent<Slider>();

        Make("Singleplayer", menu.transform, -1920);
        // Multiplayer starts inactive at the same place as Singleplayer, so only one of the two is
        // shown at a time.
        Make("Multiplayer", menu.transform, -1920).SetActive(false);

        // GameSettings sits two screens to the left, at -3840.
        Transform gameSettings = Make("GameSettings", menu.transform, -3840).transform;
        MakeText("Subtitle", gameSettings, "Gamemode:");
        Transform grid = Make("Grid", gameSettings).transform;
        // One row per rule. Each row has a Label text with the rule's name and a Value text that
        // starts at "OFF".
        foreach (string rule in new[] { "Stacking", "SevenAndZero", "JumpIn", "ForcePlay", "DrawToMatch", "NoBluffing" })
        {
            Transform row = Make(rule, grid).transform;
            MakeText("Label", row, rule);
            MakeText("Value", row, "OFF");
        }
    }

    static void BuildGame()
    {
        Make("Main Camera").AddComponent<Camera>();

        GameObject gameManagerObject = Make("GameManager");
        GameManager gameManager = gameManagerObject.AddComponent<GameManager>();
        Transform canvas = Make("Canvas").transform;
        Transform cards = Make("Cards", canvas).transform;
        // The seat for hand n is seats[n - 1]; hand 2, at (-400, -400), is the only one below the
        // centre.
        Vector3[] seats = { new Vector3(-600, 300), new Vector3(-400, -400), new Vector3(600, 300), new Vector3(-400, 400) };
        for (int hand = 1; hand <= 4; hand++)
        {
            GameObject handObject = Make("Hand" + hand, cards, seats[hand - 1].x, seats[hand - 1].y);
            GameObject track = Make("Track", handObject.transform);
            track.AddComponent<TrackErrorPrevention>();
            // Hand 2 is the player's: it gets the player's layout handler and no AIHandHandler.
            // Hands 2 and 4 lay their cards out horizontally, while hands 1 and 3, at x = -600 and
            // x = 600, stack them vertically.
            if (hand == 2)
            {
                track.AddComponent<HorizontalLayoutGroup>();
                track.AddComponent<TrackLayoutHandlerPlayer>();
            }
            else
            {
                if (hand == 4)
                {
                    track.AddComponent<HorizontalLayoutGroup>();
                }
                else
                {
                    track.AddComponent<VerticalLayoutGroup>();
                }
                track.AddComponent<TrackLayoutHandler>();
                handObject.AddComponent<AIHandHandler>();
            }
        }
        BackgroundColor pile = Make("Pile", cards).AddComponent<BackgroundColor>();
        pile.red = new Color32(0xC6, 0x28, 0x28, 0xFF);
        pile.blue = new Color32(0x15, 0x65, 0xC0, 0xFF);
        pile.green = new Color32(0x2E, 0x7D, 0x32, 0xFF);
        pile.yellow = new Color32(0xF9, 0xA8, 0x25, 0xFF);
        // Black comes from a float Color, while the other four come from byte Color32 values.
        pile.black = new Color(0, 0, 0);

        Transform indicators = Make("Indicators", canvas).transform;
        // The turn marks use the same order as the hands, at the midpoints nearer the centre.
        Vector3[] marks = { new Vector3(-450, 0), new Vector3(0, -200), new Vector3(450, 0), new Vector3(0, 200) };
        for (int hand = 1; hand <= 4; hand++)
        {
            Make("Hand" + hand, indicators, marks[hand - 1].x, marks[hand - 1].y);
        }

        GameObject deckObject = Make("Deck", canvas, -150);
        Deck deck = deckObject.AddComponent<Deck>();
        deck.cardPrefab = MakeCardPrefab("Card");
        // Components added to a prefab are never awoken, because Engine.InScene finds its root
        // outside the scene. Only the copies made by Instantiate get Awake.
        deck.cardPrefab.AddComponent<Image>();
        deck.cardPrefab.AddComponent<Card>();
        deck.cardPrefab.AddComponent<CardInteractivity>();
        deck.cardPrefab.AddComponent<CardPlay>();
        // The TrackedByCard prefab carries only its RectTransform and the size set in
        // MakeCardPrefab.
        deck.trackedByCardPrefab = MakeCardPrefab("TrackedByCard");
        deck.cardbackSprite = new Sprite { name = "cardback" };
        deck.cardsParent = cards;
        DeckManualDraw manualDraw = deckObject.AddComponent<DeckManualDraw>();
        // The Animator lives on the deck object itself. The halo below is an Image on its child
        // Glow.
        manualDraw.anim = deckObject.AddComponent<Animator>();
        deckObject.AddComponent<Image>().sprite = deck.cardbackSprite;
        manualDraw.halo = Make("Glow", deckObject.transform).AddComponent<Image>();

        GameObject maxCardsMessage = MakeText("MaxCardsMessage", canvas, "You have reached the max amount of cards in your hand.").gameObject;
        // The message starts inactive; the deck keeps a reference to it.
        maxCardsMessage.SetActive(false);
        deck.maxCardsMessage = maxCardsMessage;

        Transform turnIndicator = Make("TurnIndicator", canvas, -480).transform;
        // Rotated 270 degrees about z.
        turnIndicator.localRotation = Quaternion.Euler(0, 0, 270);
        GameObject clockwiseArrows = Make("ClockwiseArrows", canvas);
        GameObject counterClockwiseArrows = Make("CounterClockwiseArrows", canvas);

        GameObject pauseMenu = Make("PauseMenu", canvas);
        pauseMenu.AddComponent<InGameMenu>();
        GameObject pauseMenuPanel = Make("Menu", pauseMenu.transform);
        pauseMenuPanel.AddComponent<Animator>();
        Make("Main", pauseMenuPanel.transform);
        Make("Options", pauseMenuPanel.transform);

        gameManager.clockwiseArrows = clockwiseArrows;
        gameManager.counterClockwiseArrows = counterClockwiseArrows;
        gameManager.plus2IndicatorPrefab = MakeIndicatorPrefab("Plus2Indicator", "+2");
        gameManager.plus4IndicatorPrefab = MakeIndicatorPrefab("Plus4Indicator", "+4");
        gameManager.skippedIndicatorPrefab = MakeIndicatorPrefab("SkippedIndicator", "Skipped");
        gameManager.turnIndicator = turnIndicator;

        // 54 blank sprites named as GenerateCard looks them up.
        List<string> faces = new List<string>();
        // Each color gives ten numbers and three actions, 13 names; times four that is 52. draw4
        // and wild follow as entries 52 and 53, for 54 in all.
        foreach (string color in new[] { "red", "yellow", "green", "blue" })
        {
            faces.AddRange(Enumerable.Range(0, 10).Select(number => color + "_" + number));
            faces.AddRange(new[] { color + "_draw2", color + "_reverse", color + "_skip" });
        }
        faces.AddRange(new[] { "draw4", "wild" });
        // The sprites keep the order of the names, one blank sprite per name.
        gameManagerObject.AddComponent<GenerateCard>().cardSprites = faces.Select(face => new Sprite { name = face }).ToArray();
    }

    /// <summary>
    /// Engine.Prefab takes the template out of the roots, so it gets no messages and is not seen by
    /// Find, show or Frame. Its card size is set through Card.setWidthHeight to 107.5 by 167.5.
    /// </summary>
    static GameObject MakeCardPrefab(string name)
    {
        GameObject prefab = Engine.Prefab(Make(name));
        Card.setWidthHeight(prefab.GetComponent<RectTransform>(), 107.5f, 167.5f);
        return prefab;
    }

    /// <summary>
    /// Each copy of an indicator shows its text and carries MoveUpThenDestroy.
    /// </summary>
    static GameObject MakeIndicatorPrefab(string name, string text)
    {
        GameObject prefab = Engine.Prefab(Make(name));
        prefab.AddComponent<TextMeshProUGUI>().text = text;
        prefab.AddComponent<MoveUpThenDestroy>();
        return prefab;
    }
}
