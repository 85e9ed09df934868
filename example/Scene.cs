/*
 * Builds the game's scene by hand and replays typed commands against it. Compose makes every
 * object, wires GameManager, the GUI panels, the joysticks and the services to one another, then
 * runs one PlayerLoop frame so Awake and Start see a complete scene. Run splits a line into words
 * and checks any numbers through the takes table. It refuses a tap whose panel or button is not
 * active, then calls the same GuiControl, GameManager or service method that the button would
 * call. Wait advances game time, and Status and InView read the screen back. Compose must come
 * first, because Run and Status read the fields it fills.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The game's scene, composed in code as the engine would load it (art is blank placeholders),
/// and the typed commands that stand for the player's taps.
/// </summary>
public class Scene
{
    /// <summary>
    /// These fields are filled only by Compose. A Scene made with new has them null, so Run and
    /// Status would fail on it.
    /// </summary>
    public GameManager game;
    public GuiControl gui;
    public MoveJoystick moveJoystick;
    public FireJoystick fireJoystick;
    public GameServicesController services;
    public InappController inapp;
    public Share share;
    public LeaderboardPanel leaderboard;
    public MultiLanguageControl languages;
    /// <summary>
    /// Holds every PanelController made through Panel, in creation order. Status lists the open
    /// ones in this order.
    /// </summary>
    readonly List<PanelController> panels = new List<PanelController>();

    /// <summary>
    /// Starts a new run of the engine, composes the scene and runs its first frame.
    /// </summary>
    public static Scene Compose()
    {
        // Clears the loop's objects and behaviours and reloads PlayerPrefs, so a second Compose
        // starts a fresh scene instead of adding to the old one.
        PlayerLoop.Reset();
        var scene = new Scene();

        Camera camera = new GameObject("Main Camera").AddComponent<Camera>();
        var tank = new GameObject("Player Tank");
        var worldCanvas = new GameObject("World Canvas");
        // A null parent leaves the score text at the root, since Child passes null to SetParent.
        Text score = Add<Text>("Score", null);

        var gameObject = new GameObject("Game");
        GameManager game = scene.game = gameObject.AddComponent<GameManager>();
        PoolManager pools = gameObject.AddComponent<PoolManager>();
        // These counts are set before PlayerLoop.Frame at the end of Compose, which is where this
        // loop runs the pool's Awake and Start.
        pools.triangleCount = 100;
        pools.squareCount = 250;
        pools.hexagonCount = 30;
        scene.leaderboard = gameObject.AddComponent<LeaderboardPanel>();
        gameObject.AddComponent<nameScript>();

        var gui = new GameObject("GUI");
        GuiControl control = scene.gui = gui.AddComponent<GuiControl>();
        scene.leaderboard.leaderList = Add<Text>("Leaderboard", gui);
        // Only the start menu passes true, so it is the only panel left active after the first
        // frame.
        control.menuOnStart = scene.Panel("Start Menu", gui, true);
        control.inGamePanel = scene.Panel("In Game", gui, false);
        control.upGradePanel = scene.Panel("Upgrade", gui, false);
        control.gunsT2 = scene.Panel("Guns Tier 2", gui, false);
        control.gunsT3 = scene.Panel("Guns Tier 3", gui, false);
        control.gunsT4 = scene.Panel("Guns Tier 4", gui, false);
        control.gunsT5 = scene.Panel("Guns Tier 5", gui, false);
        control.gunsT6 = scene.Panel("Guns Tier 6", gui, false);
        control.menuReplayTop = scene.Panel("Replay Menu Top", gui, false);
        control.menuReplayBottom = scene.Panel("Replay Menu Bottom", gui, false);
        // The tutorials are plain objects rather than PanelControllers, so panels never holds them
        // and Status checks them on their own.
        control.tutorialPanel = Child("Upgrade Tutorial", gui);
        control.tutorialPanelJoystics = Child("Joystick Tutorial", gui);
        control.tutorialPanel.SetActive(false);
        control.tutorialPanelJoystics.SetActive(false);

        // Widgets are made under these panels, so their activeInHierarchy follows the panel that
        // holds them.
        GameObject start = control.menuOnStart.gameObject, inGame = control.inGamePanel.gameObject;
        GameObject upgrade = control.upGradePanel.gameObject, replay = control.menuReplayBottom.gameObject;
        control.nameInputField = Add<InputField>("Name Field", start);
        // The field is prefilled with the last used name, so "play" typed with no name keeps it.
        control.nameInputField.text = Items.lastUsedName;
        control.playerNameTxt = Add<Text>("Player Name", inGame);
        control.playerLevelTxt = Add<Text>("Player Level", inGame);
        control.playerLevelProgressBar = Add<Image>("Level Bar", inGame);
        control.upMoveSpeedProgres = Add<Image>("Move Speed Bar", upgrade);
        control.upBulletSpeedProgres = Add<Image>("Bullet Speed Bar", upgrade);
        control.upFireTimeProgres = Add<Image>("Reload Bar", upgrade);
        control.upDamageProgres = Add<Image>("Damage Bar", upgrade);
        control.upHealthGainProgres = Add<Image>("Health Regain Bar", upgrade);
        control.upMaxHealthProgres = Add<Image>("Max Health Bar", upgrade);
        control.usableUpgradeTxt = Add<Text>("Upgrade Counter", upgrade);
        // These buttons are plain objects. The share command tests shareBtn.activeInHierarchy,
        // because no panel stands for it.
        control.incentivizedVideoButton = Child("Reward Button", replay);
        control.shareBtn = Child("Share Button", replay);
        control.noAdsButton = Child("Remove Ads Button", gui);
        control.restoreBtn = Child("Restore Button", gui);

        MultiLanguageControl languages = scene.languages = new GameObject("Languages").AddComponent<MultiLanguageControl>();
        languages.moveSpeedText = Add<Text>("Move Speed", upgrade);
        languages.bulletSpeedText = Add<Text>("Bullet Speed", upgrade);
        languages.reloadbulletText = Add<Text>("Reload", upgrade);
        languages.bulletDamageText = Add<Text>("Damage", upgrade);
        languages.healthRegainText = Add<Text>("Health Regain", upgrade);
        languages.maxHealthText = Add<Text>("Max Health", upgrade);
        languages.upgradeTankText = Add<Text>("Upgrade Tank", upgrade);
        languages.rewardedVideoText = Add<Text>("Reward Text", control.incentivizedVideoButton);
        languages.moveJoysticTutorialText = Add<Text>("Move Tutorial", control.tutorialPanelJoystics);
        languages.rotateJoystickTutorialText = Add<Text>("Fire Tutorial", control.tutorialPanelJoystics);

        // Hold places the pointer movementRange units from buttonBack. With range 100 and back at
        // (160, 160), "move 1 0" presses at (260, 160).
        MoveJoystick move = scene.moveJoystick = Add<MoveJoystick>("Move Joystick", gui);
        move.movementRange = 100;
        move.buttonBack = Add<RectTransform>("Back", move.gameObject);
        move.buttonKnob = Add<RectTransform>("Knob", move.gameObject);
        // Back and knob start at the same point, so the knob rests at the joystick's centre.
        move.buttonBack.position = move.buttonKnob.position = new Vector3(160f, 160f);
        FireJoystick fire = scene.fireJoystick = Add<FireJoystick>("Fire Joystick", gui);
        fire.movementRange = 100;
        fire.buttonBack = Add<RectTransform>("Back", fire.gameObject);
        fire.buttonKnob = Add<RectTransform>("Knob", fire.gameObject);
        // The fire joystick uses the same range, centred at (1120, 160).
        fire.buttonBack.position = fire.buttonKnob.position = new Vector3(1120f, 160f);

        game.myCamera = camera;
        game.playerTransform = tank.transform;
        game.aiPrefab = new GameObject("AI Tank");
        game.levelLimits = new List<int>();
        game.worldCanvas = worldCanvas.transform;
        game.bulletPrefab = new GameObject("Bullet");
        game.trianglePrefab = new GameObject("Triangle");
        game.squarePrefab = new GameObject("Square");
        game.hexagonPrefab = new GameObject("Hexagon");
        game.liveBarPrefab = new GameObject("Health Bar").AddComponent<HealthBar>();
        game.liveBarPrefab.filling = Child("Filling", game.liveBarPrefab.gameObject).transform;
        game.nameScorePrefab = new GameObject("Name Tag").AddComponent<NameScore>();
        game.nameScorePrefab.namee = Add<Text>("Name", game.nameScorePrefab.gameObject);
        game.weaponPrefabs = new List<Transform>();
        // Enum.GetNames lists the names in value order, so the prefab at index n is the one for
        // GunTypes value n, 0 to 18.
        foreach (string gun in Enum.GetNames(typeof(GunTypes)))
            game.weaponPrefabs.Add(new GameObject(gun).transform);
        game.scoreText = score;
        game.moveJoystic = move;
        game.rotateJoystic = fire;

        new GameObject("Open").AddComponent<OpenController>();
        scene.services = new GameObject("Game Services").AddComponent<GameServicesController>();
        scene.inapp = new GameObject("In-app").AddComponent<InappController>();
        scene.share = new GameObject("Share").AddComponent<Share>();
        // Share turns off the whole GUI object while it runs and has nothing to turn on.
        scene.share.objectsToDisable = new[] { gui };
        scene.share.objectsToEnable = new GameObject[0];
        new GameObject("FPS").AddComponent<FPSDisplay>();

        // One frame runs Awake and Start for every behaviour made above, so the start menu and the
        // other panels take their first state before any command.
        PlayerLoop.Frame();
        return scene;
    }

    /// <summary>
    /// With a null parent the new object stays at the root.
    /// </summary>
    static GameObject Child(string name, GameObject parent)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent?.transform);
        return child;
    }

    static T Add<T>(string name, GameObject parent) where T : Component, new()
    {
        return Child(name, parent).AddComponent<T>();
    }

    /// <summary>
    /// Registers the panel for Status. startDeactivate is the inverse of open.
    /// </summary>
    PanelController Panel(string name, GameObject gui, bool open)
    {
        PanelController panel = Add<PanelController>(name, gui);
        panel.startDeactivate = !open;
        panels.Add(panel);
        return panel;
    }

    /// <summary>
    /// Carries out one typed command and gives what it prints.
    /// </summary>
    public string Run(string line)
    {
        // Repeated spaces make no empty words, so a blank or all-space line prints nothing.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return "";
        // Commands in takes are checked here, before the switch, so its int.Parse and float.Parse
        // calls cannot throw. For example, "move 1" prints "usage: move X Y".
        if (takes.TryGetValue(words[0], out string usage) && !HasNumbers(words, usage))
            return "usage: " + usage + "\n";
        switch (words[0])
        {
            case "play":
                if (!Shown(gui.menuOnStart))
                    return NotShown(words[0]);
                // The remaining words become the name, joined by single spaces, so "play  Big
                // Tank" enters "Big Tank".
                if (words.Length > 1)
                    gui.nameInputField.text = string.Join(" ", words, 1, words.Length - 1);
                game.StartGame();
                break;
            case "move":
                // Each joystick is passed three times, once as each pointer handler it implements.
                Hold(moveJoystick, moveJoystick, moveJoystick, moveJoystick.buttonBack, moveJoystick.movementRange, words);
                break;
            case "fire":
                Hold(fireJoystick, fireJoystick, fireJoystick, fireJoystick.buttonBack, fireJoystick.movementRange, words);
                break;
            case "wait":
                // float.Parse's default styles are Float and AllowThousands, the same ones
                // HasNumbers accepted.
                Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "upgrade":
                if (!Shown(gui.upGradePanel))
                    return NotShown(words[0]);
                gui.UpgradeMainPlayer(int.Parse(words[1]));
                break;
            case "gun":
                // GunPanel gives null for numbers outside 1 to 18, including 0. Shown treats null
                // as not on screen.
                int gun = int.Parse(words[1]);
                if (!Shown(GunPanel(gun)))
                    return NotShown(words[0]);
                gui.UpgradeMainPlayerGun(gun);
                break;
            case "replay":
            case "reward":
                // Replay and reward are both buttons of the bottom replay menu, so they share this
                // check.
                if (!Shown(gui.menuReplayBottom))
                    return NotShown(words[0]);
                if (words[0] == "replay")
                    game.ReStartGame();
                else
                    game.GameStartWithReward();
                break;
            case "leaderboards":
                // Leaderboards, noads, restore and facebook are sent without any screen check.
                services.ShowLeaderboards();
                break;
            case "noads":
                inapp.BuyNonConsumable();
                break;
            case "restore":
                inapp.RestorePurchases();
                break;
            case "share":
                if (!gui.shareBtn.activeInHierarchy)
                    return NotShown(words[0]);
                share.share();
                break;
            case "facebook":
                gui.OpenFacebookPage();
                break;
            case "status":
                // Status returns its text; every other command that succeeds prints nothing.
                return Status();
            default:
                return "unknown command: " + words[0] + "\n";
        }
        return "";
    }

    /// <summary>
    /// What each command that needs numbers takes, as the README writes it.
    /// </summary>
    static readonly Dictionary<string, string> takes = new Dictionary<string, string>
    {
        { "move", "move X Y" }, { "fire", "fire X Y" }, { "wait", "wait S" }, { "upgrade", "upgrade N" }, { "gun", "gun N" },
    };

    /// <summary>
    /// Whether the typed words hold a number for each letter of the usage: N whole, the others any.
    /// </summary>
    static bool HasNumbers(string[] words, string usage)
    {
        // letters[0] is the command's own name, so the check starts at index 1. Words beyond the
        // usage are ignored.
        string[] letters = usage.Split(' ');
        for (int i = 1; i < letters.Length; i++)
        {
            // A missing word fails the check, as does a non-number. "upgrade 2.5" fails because N
            // must be whole, while "wait 2.5" passes.
            bool number = i < words.Length && (letters[i] == "N" ? int.TryParse(words[i], out _) : float.TryParse(words[i], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out _));
            if (!number)
                return false;
        }
        return true;
    }

    public void Wait(float seconds)
    {
        // Frames are counted as seconds times 60, rounded. "wait 0.5" runs 30 frames, and "wait
        // 0.004" or a negative time runs none.
        for (int i = (int)Math.Round(seconds * 60f); i > 0; i--)
            PlayerLoop.Frame();
    }

    /// <summary>
    /// The null test covers GunPanel's answer for a gun outside every tier.
    /// </summary>
    static bool Shown(PanelController panel) => panel != null && panel.gameObject.activeInHierarchy;

    static string NotShown(string command) => command + ": that button is not on the screen\n";

    /// <summary>
    /// The tier panel that holds the button of this GunTypes number.
    /// </summary>
    PanelController GunPanel(int gun)
    {
        // These ranges follow the tiers of GunTypes: 1 to 4 two-tile, 5 to 7 three-tile, and so on
        // up to 18.
        if (gun >= 1 && gun <= 4) return gui.gunsT2;
        if (gun >= 5 && gun <= 7) return gui.gunsT3;
        if (gun >= 8 && gun <= 10) return gui.gunsT4;
        if (gun >= 11 && gun <= 14) return gui.gunsT5;
        if (gun >= 15 && gun <= 18) return gui.gunsT6;
        return null;
    }

    /// <summary>
    /// Holds the joystick toward (X, Y): pointer down, then drag; toward (0, 0) lets it go.
    /// </summary>
    static void Hold(IPointerDownHandler down, IDragHandler drag, IPointerUpHandler up, RectTransform back, int range, string[] words)
    {
        var toward = new Vector2(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
        // Only the direction counts, not its length. Both "move 3 4" and "move 0.3 0.4" give (0.6,
        // 0.8) times 100, a press at (220, 240) for the move joystick.
        var data = new PointerEventData { position = (Vector2)back.position + toward.normalized * range };
        // Zero cannot be normalized into a direction, so (0, 0) sends only pointer up, at the
        // joystick's centre.
        if (toward.sqrMagnitude == 0f)
        {
            up.OnPointerUp(data);
            return;
        }
        // Every non-zero command sends both down and drag, even if the stick is already held.
        down.OnPointerDown(data);
        drag.OnDrag(data);
    }

    /// <summary>
    /// What the screen shows.
    /// </summary>
    public string Status()
    {
        var text = new System.Text.StringBuilder();
        text.AppendLine("state: " + game.gameState);
        if (Shown(gui.menuOnStart))
            text.AppendLine("name field: " + gui.nameInputField.text);
        text.AppendLine("player: " + gui.playerNameTxt.text + " | " + gui.playerLevelTxt.text + " | score " + game.scoreText.text);
        Player player = game.myPlayer;
        // myPlayer is null before a game starts, so the health line is left out then.
        if (player != null)
            text.AppendLine(string.Format(CultureInfo.InvariantCulture, "health: {0:0.0} of {1:0.0} | position: {2} | gun: {3}", player.myStats.live, player.myStats.maxLive, player.Position, player.myStats.gunType));
        // Prints "none" unless the upgrade panel is shown.
        text.AppendLine("upgrade counter: " + (Shown(gui.upGradePanel) ? gui.usableUpgradeTxt.text : "none"));
        var open = new List<string>();
        foreach (PanelController panel in panels)
        {
            if (Shown(panel))
                open.Add(panel.gameObject.name);
        }
        // Tutorials follow the panels in the open list, the upgrade tutorial first.
        foreach (GameObject tutorial in new[] { gui.tutorialPanel, gui.tutorialPanelJoystics })
        {
            if (tutorial.activeInHierarchy)
                open.Add(tutorial.name);
        }
        text.AppendLine("open: " + string.Join(", ", open));
        text.AppendLine("in view: " + InView());
        // The red colour tag is removed and its end is marked "(red)". The list's lines are then
        // joined with commas.
        text.AppendLine("leaderboard: " + leaderboard.leaderList.text.Replace("<color=#DE4D4EFF>", "").Replace("</color>", " (red)").Trim().Replace(Environment.NewLine, ", "));
        text.AppendLine("fps: " + GUI.lastText);
        return text.ToString();
    }

    /// <summary>
    /// The clones placed inside the camera window, counted by what they were cloned from.
    /// </summary>
    string InView()
    {
        // A sorted dictionary makes the kinds print in name order.
        var counts = new SortedDictionary<string, int>();
        foreach (GameObject placed in PlayerLoop.gameObjects)
        {
            Vector3 at = placed.transform.position;
            // Only clones count. The window's lower and left edges are excluded and its upper and
            // right edges are included.
            if (placed.name.EndsWith("(Clone)") && at.x > game.minXForCamera && at.x <= game.maxXForCamera && at.y > game.minYForCamera && at.y <= game.maxYForCamera)
            {
                // Removes the suffix, so "Triangle(Clone)" is counted under "Triangle".
                string kind = placed.name.Substring(0, placed.name.Length - "(Clone)".Length);
                counts[kind] = counts.TryGetValue(kind, out int count) ? count + 1 : 1;
            }
        }
        var parts = new List<string>();
        foreach (KeyValuePair<string, int> pair in counts)
            parts.Add(pair.Value + " " + pair.Key);
        return string.Join(", ", parts);
    }
}
