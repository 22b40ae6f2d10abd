/*
 * Runs the game from typed text commands. Start resets the host and the two clip-tracking
 * dictionaries, registers the scene layouts and loads the first scene. Handle splits a line,
 * strips a trailing "pad" device marker and hands the words to Act, which either delivers input
 * contexts straight to the scripts' handlers or runs frames through Wait. After every frame,
 * PlayClips does what the animation clips would: it shows hurtboxes, calls audio events and paces
 * footsteps. A line that Act accepts is answered with Screen's one-line summary, and any other
 * line with the Accepted usage text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

/// <summary>
/// Does Unity's part for the game: starts it, turns typed lines into the callbacks PlayerInput
/// would make, runs frames, plays the part of the animation clips, and tells what the screen shows.
/// </summary>
public static class Game
{
    /// <summary>
    /// Returned whenever a line is empty or no case in Act matches its words, so it should name
    /// exactly the commands Act accepts.
    /// </summary>
    public const string Accepted = "accepted: move X Y, look X Y, dash, attack, submit, esc, p, next, noclip, wait SECONDS (add 'pad' to send from a gamepad)";

    /// <summary>
    /// Passed as the device of the contexts sent. With "pad" every command comes from the gamepad;
    /// otherwise look and attack come from the mouse and all other commands from the keyboard.
    /// </summary>
    private static readonly Keyboard keyboard = new Keyboard();
    private static readonly Mouse mouse = new Mouse();
    private static readonly Gamepad gamepad = new Gamepad();
    /// <summary>
    /// Holds each shown hurtbox with its seconds left. PlayClips counts these down by scaled
    /// deltaTime and hides a hurtbox once its time is at or below zero.
    /// </summary>
    private static readonly Dictionary<GameObject, float> shownHurtboxes = new Dictionary<GameObject, float>();
    /// <summary>
    /// Holds, per animator, the walking time since its last footstep. The time drops back to zero
    /// whenever _isWalking is false.
    /// </summary>
    private static readonly Dictionary<Animator, float> footstepTimers = new Dictionary<Animator, float>();

    /// <summary>
    /// Starts the game afresh at a scene, with the scene layouts registered.
    /// </summary>
    public static void Start(string firstScene = "MainMenu")
    {
        StandInHost.Reset();
        // Both dictionaries are keyed by objects from any earlier run, so they are emptied
        // together with the host's reset.
        shownHurtboxes.Clear();
        footstepTimers.Clear();
        // The layouts are registered before the first scene is loaded by name.
        Scenes.Register();
        StandInHost.LoadFirstScene(firstScene);
    }

    /// <summary>
    /// Handles one typed line and returns the line that tells what the screen shows.
    /// </summary>
    public static string Handle(string line)
    {
        // RemoveEmptyEntries lets words be separated by any number of spaces, so "  move  1 0 pad"
        // gives move, 1, 0, pad.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // The device marker counts only as the last word, so "pad move 1 0" keeps "pad" as
        // words[0] and matches no case.
        bool pad = words.Length > 0 && words[^1] == "pad";
        if (pad)
        {
            words = words[..^1];
        }
        // A line that is only "pad" becomes empty here and is refused like a blank one.
        if (words.Length == 0 || !Act(words, pad))
        {
            return Accepted;
        }
        return Screen();
    }

    /// <summary>
    /// Looks up the first InputDealer and the first PlayerStateMachine once per line; either may be
    /// null, as in menu scenes, which have no player. Each case also checks the word count, so
    /// "dash now" falls to default, and the false result makes Handle return Accepted.
    /// </summary>
    private static bool Act(string[] words, bool pad)
    {
        InputDealer inputDealer = Find<InputDealer>();
        PlayerStateMachine player = Find<PlayerStateMachine>();
        switch (words[0])
        {
            // TryVector's result is part of the guard, so "move 1 x" is refused. "move 0 0" sends
            // a canceled context, which is how a held direction is released.
            case "move" when words.Length == 3 && TryVector(words, out Vector2 move):
                inputDealer?.SetWasdInput(Value(move, pad ? gamepad : keyboard));
                return true;
            case "look" when words.Length == 3 && TryVector(words, out Vector2 look):
                inputDealer?.SetMouseInput(Value(look, pad ? gamepad : mouse));
                return true;
            // Seconds are parsed with the invariant culture, so a decimal point is needed: "wait
            // 0.5" runs 30 frames.
            case "wait" when words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
                Wait(seconds);
                return true;
            case "dash" when words.Length == 1:
                // A dash goes both to InputDealer's button handler and to the player's TryToDash.
                // When an object is missing, its callback is passed as null and Press skips it.
                Press(pad ? gamepad : keyboard, inputDealer == null ? null : inputDealer.PressDashButton, player == null ? null : player.TryToDash);
                return true;
            case "attack" when words.Length == 1:
                Press(pad ? gamepad : mouse, inputDealer == null ? null : inputDealer.PressAttackFunction, player == null ? null : player.TryToAttack);
                return true;
            case "submit" when words.Length == 1:
                // Every MenuController found gets the submit, whether enabled or not; the
                // delegates are passed as Press's params array.
                Press(pad ? gamepad : keyboard, StandInHost.FindAll<MenuController>().Select(m => (Action<InputAction.CallbackContext>)m.PressButton).ToArray());
                return true;
            case "esc" when words.Length == 1:
                Press(pad ? gamepad : keyboard, inputDealer == null ? null : inputDealer.PressEscKey);
                return true;
            case "p" when words.Length == 1:
                Press(pad ? gamepad : keyboard, inputDealer == null ? null : inputDealer.PressPKey);
                return true;
            case "next" when words.Length == 1:
                AreaManagerScript areaManager = Find<AreaManagerScript>();
                // GenerateNextArea receives a performed and then a canceled context, like every
                // other pressed button.
                Press(pad ? gamepad : keyboard, areaManager == null ? null : areaManager.GenerateNextArea);
                return true;
            case "noclip" when words.Length == 1:
                CameraZoomPivotController zoomPivot = Find<CameraZoomPivotController>();
                Press(pad ? gamepad : keyboard, zoomPivot == null ? null : zoomPivot.ToggleNoclip);
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Runs frames for that many seconds, playing the clips' part after each.
    /// </summary>
    public static void Wait(float seconds)
    {
        // Frames run at 60 per second, rounded. "wait 0.01" gives round(0.6) = 1 frame, "wait
        // 0.008" gives round(0.48) = 0 frames, and a negative time runs none. The loop also stops
        // as soon as the game quits.
        int frames = (int)Math.Round(seconds * 60f);
        for (int i = 0; i < frames && !StandInHost.HasQuit; i++)
        {
            StandInHost.RunFrame();
            // PlayClips runs after each frame, so it sees the triggers set during that frame and
            // uses that frame's deltaTime.
            PlayClips();
        }
    }

    /// <summary>
    /// What the attack, dash and walk clips do for the scripts: a pending attack (or an enemy's
    /// dash) trigger is taken, the hurtbox shows for 0.5 s and the clip's event is called; walking
    /// steps every 0.5 s.
    /// </summary>
    private static void PlayClips()
    {
        // The loop works on a copy of the keys because entries are removed inside it. Since the
        // countdown uses scaled deltaTime, a shown hurtbox stays shown while timeScale is 0.
        foreach (GameObject hurtbox in shownHurtboxes.Keys.ToList())
        {
            shownHurtboxes[hurtbox] -= Time.deltaTime;
            if (hurtbox == null || shownHurtboxes[hurtbox] <= 0f)
            {
                if (hurtbox != null)
                {
                    hurtbox.SetActive(false);
                }
                shownHurtboxes.Remove(hurtbox);
            }
        }
        // Only animators on objects that have a player or enemy state machine are played; others,
        // such as the heart's and the portal's, are skipped.
        foreach (Animator animator in StandInHost.FindAll<Animator>())
        {
            PlayerStateMachine player = animator.GetComponent<PlayerStateMachine>();
            EnemyStateMachine enemy = animator.GetComponent<EnemyStateMachine>();
            if (player == null && enemy == null)
            {
                continue;
            }
            // A player is checked only for _attack; an enemy is also checked for _dash, which
            // shows the same hurtbox. GetBool reads a trigger and ResetTrigger consumes it, so
            // each trigger plays once.
            foreach (string trigger in enemy == null ? new[] { "_attack" } : new[] { "_attack", "_dash" })
            {
                if (animator.GetBool(trigger))
                {
                    animator.ResetTrigger(trigger);
                    // Found by the child name "Hurtbox", which Scenes.Hurtbox gives to every
                    // creature it builds.
                    GameObject hurtbox = animator.transform.Find("Hurtbox").gameObject;
                    hurtbox.SetActive(true);
                    // Setting the time again restarts the full 0.5 s, even when the hurtbox is
                    // already showing.
                    shownHurtboxes[hurtbox] = 0.5f;
                    if (trigger == "_dash")
                    {
                        // The _dash trigger is checked only on enemies, so enemy is not null here.
                        enemy.PlayDashAudio();
                    }
                    else if (enemy != null)
                    {
                        enemy.PlayAttackAudio();
                    }
                    else
                    {
                        // Reached only for a player: enemy is null here, and one of the two was
                        // found non-null above.
                        player.PlayAttackAudio();
                    }
                }
            }
            // An animator with no entry yet starts at 0.
            footstepTimers.TryGetValue(animator, out float stepTimer);
            // At timeScale 1 each walking frame adds 1/60 s, so a step plays around the 30th
            // frame. A frame without walking resets the timer, so a step needs half a second of
            // walking without a break.
            stepTimer = animator.GetBool("_isWalking") ? stepTimer + Time.deltaTime : 0f;
            if (stepTimer >= 0.5f)
            {
                // Subtracting 0.5 instead of zeroing keeps the remainder, so steps stay 0.5 s
                // apart.
                stepTimer -= 0.5f;
                if (enemy != null)
                {
                    enemy.PlayFootstepAudio();
                }
                else
                {
                    player.PlayFootstepAudio();
                }
            }
            footstepTimers[animator] = stepTimer;
        }
    }

    /// <summary>
    /// One line: the scene, frozen time, the texts shown, each enabled menu's selected button, the
    /// player's position, the enemies' health-bar shares and the music playing.
    /// </summary>
    public static string Screen()
    {
        List<string> parts = new List<string>();
        // " (time frozen)" is added only when timeScale is exactly 0.
        parts.Add(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + (Time.timeScale == 0f ? " (time frozen)" : ""));
        // A text counts as shown when its face color's alpha is above 0 and the text is not empty.
        List<string> texts = StandInHost.FindAll<TextMeshProUGUI>().Where(t => t.faceColor.a > 0 && t.text != "").Select(t => t.text).ToList();
        parts.Add("texts: " + string.Join(", ", texts));
        foreach (MenuController menu in StandInHost.FindAll<MenuController>())
        {
            // buttonMarker and isEnabled are read by reflection, so these names must match
            // MenuController's fields.
            GameObject marker = Serialized<GameObject>(menu, "buttonMarker");
            // A menu is listed only when it is enabled and its marker image is visible.
            if (Serialized<bool>(menu, "isEnabled") && marker.GetComponent<Image>().color.a > 0f)
            {
                // The selected button is the one at the marker's exact position; if none matches,
                // the part reads "menu: " with nothing after it.
                GameObject selected = menu.buttonArray.FirstOrDefault(b => b.transform.position == marker.transform.position);
                parts.Add("menu: " + selected?.name);
            }
        }
        PlayerStateMachine player = Find<PlayerStateMachine>();
        if (player != null)
        {
            parts.Add("player " + player.transform.position);
        }
        List<EnemyHealthBarScript> bars = StandInHost.FindAll<EnemyHealthBarScript>();
        if (bars.Count > 0)
        {
            // Each share is the Healthbar child's width times 100, rounded: a width of 0.66 shows
            // "66%". Scenes builds that child 1 wide, which reads as 100%.
            parts.Add("enemies: " + string.Join(", ", bars.Select(b => Math.Round(((RectTransform)b.transform.Find("Healthbar")).sizeDelta.x * 100f) + "%")));
        }
        // The tag and the two child names must match those made in Scenes.PersistentContainer.
        // Only sources that are playing are listed, each with its clip name and volume to two
        // decimals, such as "0.50".
        GameObject musicPlayer = GameObject.FindWithTag("Music Player");
        if (musicPlayer != null)
        {
            IEnumerable<AudioSource> playing = new[] { "Area Music Source", "Battle Music Source" }
                .Select(n => musicPlayer.transform.Find(n).GetComponent<AudioSource>()).Where(s => s.isPlaying);
            parts.Add("music: " + string.Join(", ", playing.Select(s => s.clip.name + " " + s.volume.ToString("0.00", CultureInfo.InvariantCulture))));
        }
        return string.Join(" | ", parts);
    }

    /// <summary>
    /// Returns the first component of type T that the host finds, or null when there is none.
    /// </summary>
    private static T Find<T>() where T : Component => StandInHost.FindAll<T>().FirstOrDefault();

    /// <summary>
    /// Reads a serialized field, as the inspector shows it.
    /// </summary>
    private static T Serialized<T>(object target, string field)
    {
        // Looks only for non-public instance fields, so a private field declared on a base class
        // is not found. A missing field leaves GetField returning null, and the call then throws.
        return (T)target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(target);
    }

    private static bool TryVector(string[] words, out Vector2 value)
    {
        // Uses & rather than && so both TryParse calls run and both x and y are definitely
        // assigned. After a failed parse the vector is built anyway, and the caller ignores it.
        bool parsed = float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
            & float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float y);
        value = new Vector2(x, y);
        return parsed;
    }

    /// <summary>
    /// A held value: performed while it is not zero, canceled when released.
    /// </summary>
    private static InputAction.CallbackContext Value(Vector2 value, InputDevice device)
    {
        // Only an exactly zero vector is canceled; any other value, even 0.001, is performed.
        InputActionPhase phase = value == Vector2.zero ? InputActionPhase.Canceled : InputActionPhase.Performed;
        return StandInHost.Context(phase, value, device);
    }

    /// <summary>
    /// A button pressed and released: performed, then canceled, to every callback bound to it.
    /// </summary>
    private static void Press(InputDevice device, params Action<InputAction.CallbackContext>[] callbacks)
    {
        // Every callback gets its performed context before any gets canceled. For a dash the order
        // is InputDealer performed, TryToDash performed, InputDealer canceled, TryToDash canceled.
        foreach (InputActionPhase phase in new[] { InputActionPhase.Performed, InputActionPhase.Canceled })
        {
            foreach (Action<InputAction.CallbackContext> callback in callbacks.Where(c => c != null))
            {
                // An exception from one callback is reported, and the remaining callbacks and
                // phases still run.
                try
                {
                    // A button carries the value 1 in both phases.
                    callback(StandInHost.Context(phase, 1f, device));
                }
                catch (Exception exception)
                {
                    StandInHost.ReportException(exception);
                }
            }
        }
    }
}
