// The start: builds the scene, runs the frame loop and plays the game from commands on standard input.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Reads one command per input line and hands it to Run; after each command that acts on the game,
/// frames run for a short while so that its effects show before the next command is read.
/// </summary>
public static class Program
{
    /// <summary>
    /// Printed after the text of a FormatException from a bad number, and with any command that is
    /// unknown or has the wrong number of words.
    /// </summary>
    const string Help = "commands: click NAME, drag X Y left|right|up|down, tap X Y, back, wait SECONDS, show";
    // Cell symbols indexed by OrientationType.
    const string Shapes = ".|-Lr7J^>v<#/\\+";

    /// <summary>
    /// The save folder is the first argument, or else a ".slidepuzzle" folder in the user's
    /// profile; Scene.Build makes it the persistent data path.
    /// </summary>
    public static int Main(string[] args)
    {
        string folder = args.Length > 0 ? args[0] : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".slidepuzzle");
        Scene.Build(folder);
        bool quit = false;
        // The loop below checks this flag before it reads each line, so once quitting has been
        // raised no further command is taken.
        Application.quitting += () => quit = true;
        // One second of frames runs before the first command is read, so that the start-up work of
        // the scene has played out.
        Engine.Run(1f);
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            var a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (a.Length == 0) continue;
            // Redirected input is echoed with a "> " prefix, so a transcript shows each command
            // above its output.
            if (Console.IsInputRedirected) Console.WriteLine("> " + line);
            // Scene throws ArgumentException for a missing button or cell, and only its message is
            // printed; a FormatException comes from int.Parse or float.Parse and gets the help
            // appended; anything else is printed whole and the loop goes on.
            try { Run(a); }
            catch (ArgumentException e) { Console.WriteLine(e.Message); }
            catch (FormatException e) { Console.WriteLine(e.Message + " " + Help); }
            catch (Exception e) { Console.WriteLine(e); }
        }
        return 0;
    }

    static void Run(string[] a)
    {
        // Each case has a guard on the word count, so "tap 3" or "click" with no name falls
        // through to the unknown-command message.
        switch (a[0])
        {
            case "click" when a.Length == 2: Scene.Click(a[1]); break;
            case "drag" when a.Length == 4: Scene.Press(int.Parse(a[1]), int.Parse(a[2]), a[3]); break;
            case "tap" when a.Length == 3: Scene.Press(int.Parse(a[1]), int.Parse(a[2]), null); break;
            case "back" when a.Length == 1: Input.PressKey(KeyCode.Escape); break;
            // The invariant culture makes "0.5" parse the same way whatever the machine's locale
            // is.
            case "wait" when a.Length == 2: Engine.Run(float.Parse(a[1], CultureInfo.InvariantCulture)); break;
            // Show only reads state, so it returns before the frames that follow the other
            // commands.
            case "show" when a.Length == 1: Show(); return;
            default: Console.WriteLine("unknown command: " + string.Join(" ", a) + " (" + Help + ")"); return;
        }
        // 0.3 seconds of frames after each acting command lets popups and tile moves advance
        // before the next line is read.
        Engine.Run(0.3f);
    }

    /// <summary>
    /// Prints each active popup with its visible texts, bars, badge, tick, level items and buttons,
    /// then the board, the ball and the move the tutorial hand points at.
    /// </summary>
    static void Show()
    {
        var gift = PlayScene.Instance.panelDailyGift;
        var allButtons = Scene.Buttons();
        foreach (var popup in PlayScene.Instance.popups.Where(p => p.activeInHierarchy))
        {
            Console.WriteLine(popup.name);
            var visible = Scene.Visible(popup.transform).ToList();
            foreach (var go in visible)
            {
                var text = go.GetComponent<Text>();
                // A level item's texts are left out: its button is listed as level:N.
                if (text && text.text != "" && !go.transform.parent.GetComponent<SelectLevelItem>())
                    Console.WriteLine("  " + go.name + ": " + Plain(text.text));
                // The main menu's mode bars by their fill, the challenge badge by its sprite, the gift's tick by its day.
                var image = go.GetComponent<Image>();
                if (image && go.name.StartsWith("progress "))
                    Console.WriteLine("  " + go.name + ": " + (image.fillAmount * 100).ToString("0.0") + "%");
                if (image && go.name == "badge")
                    Console.WriteLine("  badge: " + image.sprite.name);
                // The days sit at x = 140, 280 … 980, so the tick is matched to a day by its x; if
                // no day matches, FindIndex gives -1 and this prints "day 0".
                if (go == gift.tick)
                    Console.WriteLine("  tick: day " + (gift.days.FindIndex(d => d.transform.localPosition.x == go.transform.localPosition.x) + 1));
            }
            // Each level item becomes its number, then one "*" per active star, "h" if its hint
            // pickup shows and "x" if its sprite name holds "locked"; for example "12**hx".
            var levels = visible.Select(g => g.GetComponent<SelectLevelItem>()).Where(i => i)
                .Select(i => i.textLevel.text + new string('*', i.stars.Count(s => s.activeSelf)) + (i.hint.activeSelf ? "h" : "") + (i.sprite.sprite.name.Contains("locked") ? "x" : ""));
            if (levels.Any())
                Console.WriteLine("  levels (click level:N; * star, h hint pickup, x locked): " + string.Join(" ", levels));
            // Level items are left out here because the levels line above already lists them.
            var buttons = allButtons.Where(b => Under(b.button.transform, popup.transform) && !b.name.StartsWith("level:"))
                .Select(b => b.name + (b.button.interactable ? "" : "(disabled)"));
            Console.WriteLine("  buttons: " + string.Join(" ", buttons));
        }
        var gm = GameManager.Instance;
        // The board is printed only while the in-game popup is showing and a level has been
        // loaded.
        if (!UIManager.Instance.IsShowing(PopupName.PopupIngame) || gm.board == null)
            return;
        Console.WriteLine($"board: {gm.packType} pack {gm.pack} level {gm.level}{(gm.isChallenge ? " (daily challenge)" : "")}, moves {gm.moves}");
        Console.WriteLine("legend: . empty  # solid  | - straight  L r 7 J bends  ^ > v < dead ends  / \\ double bends  + cross  H home  D goal  R turns when tapped  * star");
        int w = gm.board.GetLength(0), h = gm.board.GetLength(1);
        // The column header shows x mod 10, so a 12-wide board reads "012345678901".
        Console.WriteLine("   " + string.Concat(Enumerable.Range(0, w).Select(x => x % 10)));
        var marked = "";
        for (int y = 0; y < h; y++)
        {
            var row = "";
            for (int x = 0; x < w; x++)
            {
                var tile = gm.board[x, y];
                char shape = Shapes[tile.block.pipeOrientation];
                // A marked cell shows H, D, R or * by this priority, in place of its shape; the
                // shape it hides is listed afterwards, for example " H(0,3)='|'".
                char mark = tile.block.isHome ? 'H' : tile.block.isDestination ? 'D' : tile.block.canRotate ? 'R'
                    : tile.blockGO && tile.blockGO.star.activeSelf ? '*' : shape;
                row += mark;
                if (mark != shape) marked += $" {mark}({x},{y})='{shape}'";
            }
            Console.WriteLine($"{y,2} {row}");
        }
        if (marked != "") Console.WriteLine("marked cells' shapes:" + marked);
        // The ball's cell comes from its position rather than from board state, so it can be read
        // while the ball is moving.
        var (bx, by) = Cell(gm.ball.transform.position);
        Console.WriteLine($"ball: cell {bx},{by}, animation {gm.ball.anim.AnimationState.current}");
        // The border is active only while a tutorial or hint step is on show.
        if (!gm.tutorial.m_CurrentBorder.activeSelf)
            return;
        // The hand points at the one move the tutorial or hint accepts: find where it starts.
        var (ex, ey) = Cell(gm.tutorial.m_CurrentBorder.transform.position);
        // The border marks where the move ends, so the move starts either on the border cell (a
        // tap) or on a neighbour that moves toward it. A tile at ex+1 moving left reaches ex, and
        // a tile at ey+1 moving up reaches ey, because rows grow downward.
        foreach (var (sx, sy, dir) in new[] { (ex, ey, ""), (ex + 1, ey, " left"), (ex - 1, ey, " right"), (ex, ey + 1, " up"), (ex, ey - 1, " down") })
            if (gm.tutorial.IsCorrect(sx, sy, ex, ey))
                Console.WriteLine($"hand shows: {(dir == "" ? "tap" : "drag")} {sx} {sy}{dir}");
    }

    /// <summary>A text as the screen shows it: without its colour tags, lines joined by " / ".</summary>
    public static string Plain(string text) => Regex.Replace(text, "<[^>]*>", "").Replace("\n", " / ");

    /// <summary>
    /// Turns a world position into board (x, y) relative to the position of tile (0, 0), flipping y
    /// because rows grow downward. With tileSize 1 and the origin at (-2, 2), the point (0, 1)
    /// gives (2, 1).
    /// </summary>
    static (int, int) Cell(Vector3 p)
    {
        var gm = GameManager.Instance;
        var origin = gm.board[0, 0].pos;
        return ((int)Math.Round((p.x - origin.x) / gm.tileSize), (int)Math.Round((origin.y - p.y) / gm.tileSize));
    }

    /// <summary>
    /// The walk up the parents starts with t itself, so a transform counts as under itself.
    /// </summary>
    static bool Under(Transform t, Transform ancestor)
    {
        for (; t; t = t.parent)
            if (t == ancestor) return true;
        return false;
    }
}
