// The example's player: builds the boot scene (GameManager with LogToScreen, a main camera, an event
// system), runs frames and carries out the typed commands of PLAN.md. Tests drive the game through it.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;

public class Session
{
    public Session()
    {
        Player.Reset();
        new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
        new GameObject("EventSystem", typeof(EventSystem));
        var Manager = new GameObject("GameManager");
        Manager.AddComponent<LogToScreen>();
        Manager.AddComponent<GameManager>();
    }

    static float Number(string Text) { return float.Parse(Text, CultureInfo.InvariantCulture); }

    static bool IsNumber(string Text) { float Value; return float.TryParse(Text, NumberStyles.Float, CultureInfo.InvariantCulture, out Value); }

    /// <summary>A screen point: "X Y" from Words[At], or the centre of the object named there.</summary>
    static Vector2 Point(string[] Words, int At)
    {
        if (Words.Length > At + 1 && IsNumber(Words[At]) && IsNumber(Words[At + 1])) return new Vector2(Number(Words[At]), Number(Words[At + 1]));
        return Player.CentreOf(Player.Find(string.Join(" ", Words, At, Words.Length - At)));
    }

    /// <summary>Carries out one command; false for quit. Each command takes effect in the next frame.</summary>
    public bool Run(string Line)
    {
        var Words = Line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (Words.Length == 0) return true;
        Player.Print("> " + Line.Trim());
        Action Command;
        switch (Words[0])
        {
            case "quit": return false;
            case "wait": Player.Wait(Number(Words[1])); return true;
            case "show": Command = () => Player.Show().ForEach(Player.Print); break;
            case "click": Command = () => Player.Click(Point(Words, 1)); break;
            case "drag":
                Command = () =>
                {
                    var Dragged = Player.Find(Words[1]);
                    Player.Drag(Player.CentreOf(Dragged), Point(Words, 2));
                };
                break;
            case "pause": Command = () => Player.ApplicationPause(true); break;
            case "resume": Command = () => Player.ApplicationPause(false); break;
            case "gui":
                // Pressed in the next frame's OnGUI pass; the frame after it draws the outcome.
                IMGUIPlayer.Press(Line.Trim().Substring(4).Trim());
                Player.Frame();
                Command = () => { };
                break;
            default: Player.Print("example: unknown command " + Words[0]); return true;
        }
        Player.Queue(() =>
        {
            try
            {
                Command();
            }
            catch (ArgumentException Error)
            {
                Player.Print("example: " + Error.Message);
            }
        });
        Player.Frame();
        // A click or drag presses in that frame and releases in the next.
        if (Words[0] == "click" || Words[0] == "drag") Player.Frame();
        return true;
    }
}
