/*
 * Builds the game's object trees: scene 0 (the main canvas and its screens, plus five separate
 * root objects with one script each), scene 1 (the tutorial) and the Enter Window prefab. Register
 * hands the two scene builders to Engine, which runs one each time that scene loads, after
 * destroying the previous scene's roots, so every load yields fresh objects. Make, Tap, With and
 * Hidden create and parent objects, add components, wire Button listeners and set up hidden
 * CanvasGroups. Object names here are the paths that Program.Find and lookups such as Winners'
 * Name and Icon must match, so renaming one breaks them.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The host's part of the game's scenes: the objects that the scripts look up, with their components and the wiring
/// that the scenes would hold. Pictures are blank placeholders, and no stage text or art is written.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Used both as the canvas width and as the offset that parks Game Screen one full screen to
    /// the left (x = -1080).
    /// </summary>
    public const float ScreenWidth = 1080;

    public static void Register()
    {
        // Only the delegates are stored here; BuildMain and BuildTutorial run later, when Engine's
        // next frame performs a pending LoadScene.
        Engine.RegisterScene(0, BuildMain);
        Engine.RegisterScene(1, BuildTutorial);
        // Unlike the scenes, the window is built right away; RegisterResource takes it out of the
        // scene roots, so a scene load doesn't destroy it, and Resources.Load hands back this same
        // object.
        Engine.RegisterResource("Prefabs/Enter Window", BuildEnterWindow());
    }

    /// <summary>
    /// The GameObject constructor adds the object to the scene roots; SetParent moves it out of
    /// them, so a missing (or destroyed) parent leaves it a root. An inactive object gets no Awake,
    /// Start or Update until it and its parents are active.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        var o = new GameObject(name);
        if (parent) o.transform.SetParent(parent.transform, false);
        o.SetActive(active);
        return o;
    }

    /// <summary>
    /// Returns the object rather than the Button so callers can nest children under it, as the
    /// Rubies text does.
    /// </summary>
    static GameObject Tap(string name, GameObject parent, UnityAction action)
    {
        var o = Make(name, parent);
        o.AddComponent<Button>().onClick.AddListener(action);
        return o;
    }

    /// <summary>
    /// AddComponent always adds a new component, so calling this twice for one type gives two, and
    /// GetComponent returns the first.
    /// </summary>
    static T With<T>(this GameObject o) where T : Component, new() => o.AddComponent<T>();

    /// <summary>
    /// Makes a panel invisible (alpha 0) and lets taps pass through it; Program's show command
    /// prints such a group as alpha=0 inert.
    /// </summary>
    static CanvasGroup Hidden(GameObject o)
    {
        var group = o.With<CanvasGroup>();
        group.alpha = 0;
        group.interactable = group.blocksRaycasts = false;
        return group;
    }

    /// <summary>
    /// These sprites have no texture, so show prints their names (for example Background 1) instead
    /// of a size.
    /// </summary>
    static Sprite[] Placeholders(string name) =>
        new[] { new Sprite { name = name + " 1" }, new Sprite { name = name + " 2" }, new Sprite { name = name + " 3" } };

    static void BuildMain()
    {
        var canvas = Make("Main Canvas");
        // The RectTransform is the component the GameObject constructor adds first, so it is
        // always there to size.
        canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(ScreenWidth, 1920);

        // Main Screen's CanvasGroup keeps its defaults (alpha 1, interactable), so this is the
        // screen visible at start.
        var main = Make("Main Screen", canvas);
        main.With<CanvasGroup>();
        main.With<CanvasController>();
        main.With<MainScreen>();
        var game = Make("Game Screen", canvas);
        Hidden(game);
        game.transform.localPosition = new Vector3(-ScreenWidth, 0, 0);
        game.With<CanvasController>();
        var round = game.With<Game>();
        var gameScreen = game.With<GameScreen>();
        game.With<Image>();
        var ruby = Make("Shop", canvas).With<Ruby>();
        // Hidden returns the group it adds, so the shop's own CanvasGroup is what ruby.Shop holds.
        ruby.Shop = Hidden(ruby.gameObject);
        var settings = Make("Settings Screen", canvas);
        Hidden(settings);
        settings.With<Animator>();
        var settingsScreen = settings.With<SettingsScreen>();
        var tutorialScreen = Make("Tutorial Screen", canvas).With<TutorialScreen>();
        Hidden(tutorialScreen.gameObject);

        var hype = Make("Hype", main);
        hype.With<Text>();
        hype.With<Animator>();
        // The Rubies button opens the shop; the Text is a child of that button.
        Make("Text", Tap("Rubies", main, ruby.Buy_Ruby)).With<Text>();
        var energyPanel = Make("Energy Panel", main);
        var energyObject = Make("Energy", energyPanel);
        var energy = energyObject.With<Energy>();
        // Energy's Button is added by hand because the object already exists and carries Energy
        // first.
        energyObject.AddComponent<Button>().onClick.AddListener(energy.On_Click);
        var bar = Make("Bar", energyObject);
        bar.With<Slider>();
        var barText = Make("Text", bar);
        barText.With<Text>();
        barText.With<Animator>();
        Tap("Ad", energyPanel, energy.Plus_Click);
        Tap("Play", main, round.Play);
        var season = Make("Season", main);
        // Timer is added before Text, so Timer is the object's first component; the new Text is
        // stored in Timer.Time.
        season.With<Timer>().Time = season.With<Text>();
        var winners = Make("Winners", main);
        winners.With<Winners>();
        // Three slots, Winner 1 to Winner 3, each with the Name and Icon children that Winners
        // fills in child order.
        for (int i = 1; i <= 3; i++)
        {
            var slot = Make("Winner " + i, winners);
            Make("Name", slot).With<Text>();
            Make("Icon", slot).With<Image>();
        }
        Tap("Settings", main, settingsScreen.Open);
        Tap("Tutorial", main, tutorialScreen.On_Click);
        // The same LockScreen object is handed to Server at the end of this builder.
        var lockScreen = Make("LockScreen", main);
        lockScreen.With<CanvasGroup>();

        for (int i = 1; i <= 6; i++)
        {
            var cardObject = Make("Card (" + i + ")", game);
            var card = cardObject.With<Card>();
            cardObject.With<Image>();
            cardObject.With<CanvasGroup>();
            cardObject.AddComponent<Button>().onClick.AddListener(card.On_Click);
            // A card's Text, Selected and UnderBorder children start inactive.
            Make("Text", cardObject, false).With<Text>();
            Make("Selected", cardObject, false);
            Make("UnderBorder", cardObject, false);
        }
        // The tip's CanvasGroup starts visible, since it gets no Hidden call.
        round.TipCanv = Tap("Tip", game, round.Tip).With<CanvasGroup>();
        Make("FinalScore", game, false).With<Text>();
        Make("Num", game).With<Animator>();
        Make("Icon", game).With<Animator>();
        gameScreen.Backgrounds = Placeholders("Background");
        gameScreen.Cards = Placeholders("Card back");

        Tap("Close", ruby.gameObject, ruby.DeBuy_Ruby);
        for (int i = 0; i <= 5; i++)
        {
            // The copy gives each listener its own pack number; capturing i itself would give
            // every pack the loop's final value, 6.
            int pack = i;
            Tap("Pack (" + i + ")", ruby.gameObject, () => ruby.Buy_Ruby_Num(pack));
        }

        Tap("Close", settings, settingsScreen.Close);
        gameScreen.BackgroundChanger = Make("Background", settings).With<Image>();
        // Both pickers have Next and Previous children; the paths stay unique because the parents
        // differ (Settings Screen/Background/Next and Settings Screen/Card/Next).
        Tap("Next", gameScreen.BackgroundChanger.gameObject, gameScreen.NextBG);
        Tap("Previous", gameScreen.BackgroundChanger.gameObject, gameScreen.PrevBG);
        gameScreen.CardChanger = Make("Card", settings).With<Image>();
        Tap("Next", gameScreen.CardChanger.gameObject, gameScreen.NextCard);
        Tap("Previous", gameScreen.CardChanger.gameObject, gameScreen.PrevCard);

        Tap("Yes", tutorialScreen.gameObject, tutorialScreen.Yes);
        Tap("No", tutorialScreen.gameObject, tutorialScreen.No);

        Make("Server").With<Server>().LockScreen = lockScreen;
        Make("GGoogle").With<GGoogle>();
        Make("Account").With<Account>();
        Make("VK").With<VK>();
        Make("Saver").With<Saver>();
    }

    static void BuildTutorial()
    {
        var tutorialObject = Make("Tutorial");
        var tutorial = tutorialObject.With<Tutorial>();
        tutorialObject.AddComponent<Button>().onClick.AddListener(tutorial.On_Click);
        tutorial.ClickTip = Make("Tip").With<ClickTip>();
        for (int i = 1; i <= 12; i++)
            Make("Stage" + i, tutorialObject, false).With<Image>().sprite = new Sprite { name = "Stage " + i };
        Make("Loader", tutorialObject, false);

        // Transform.Find also finds inactive children, so Stage5 is found though all stages start
        // inactive.
        var stage5 = tutorialObject.transform.Find("Stage5").gameObject;
        var tutorialPlay = Make("Play", stage5).With<TutorialPlay>();
        for (int i = 1; i <= 5; i++)
        {
            int card = i;
            // Each card button gets an inactive Score child; card holds 1 to 5 for the same reason
            // as pack above.
            Make("Score", Tap("Card (" + i + ")", stage5, () => tutorialPlay.Card_Click(card)), false);
        }
        Make("FinalScore", stage5, false);
    }

    static GameObject BuildEnterWindow()
    {
        var window = Make("Enter Window");
        window.With<EnterField>();
        window.With<CanvasGroup>();
        var background = Make("Background", window);
        Make("Head", Make("Header", background)).With<Text>();
        var informer = Make("Informer", background);
        Make("Info", informer).With<Text>();
        var field = Make("Field", informer);
        Make("Placeholder", field).With<Text>();
        Make("Text", field).With<Text>();
        // The OK button has no listener here.
        Make("OK", informer).With<Button>();
        return window;
    }
}
