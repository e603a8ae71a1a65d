/*
 * Drives the level from text. Main builds the scene, a background thread queues input lines, and
 * the main loop either runs a command or advances frames. Command holds a key through Run, which
 * steps EngineLoop frames and counts simulated time against the --seconds limit. With a terminal,
 * frames run between lines at the pace of the clock; with redirected input, time passes only
 * inside commands.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using Enemy;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Example
{
    // The start: builds the level scene and runs the engine loop. Keys come on standard input, one per line with
    // how long each is held in seconds ("Right 1.5", "Space", "J"); a status line follows each. It ends at the
    // end of input (after one more second, so actions under way land) or after --seconds N.
    public static class Program
    {
        const float DefaultHold = 0.1f;
        static readonly Stopwatch Clock = Stopwatch.StartNew();
        static bool _live;
        static double _frameDue;
        static float _elapsed, _limit = float.PositiveInfinity;

        public static void Main(string[] args)
        {
            var at = Array.IndexOf(args, "--seconds");
            // Without a number after --seconds the limit stays infinite; invariant culture reads
            // '2.5' as two and a half.
            if (at >= 0 && at + 1 < args.Length) _limit = float.Parse(args[at + 1], CultureInfo.InvariantCulture);
            _live = !Console.IsInputRedirected;
            var scene = LevelScene.Build();
            Console.WriteLine("Keys, one a line with the seconds held (e.g. 'Right 1.5', 'Space', 'J'): arrows/WASD move, Space jumps, J or Z fires, X/K grenade, C/L molotov, -/= or 1-9 weapon, Escape pause; 'wait 2' lets time pass.");
            Status(scene);

            var lines = new BlockingCollection<string>();
            // Reading on its own thread stops ReadLine from blocking frames; CompleteAdding marks
            // the end of input.
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null) lines.Add(line);
                lines.CompleteAdding();
            }) { IsBackground = true }.Start();

            while (_elapsed < _limit)
            {
                // A terminal polls with timeout 0 and runs a frame when no line is waiting.
                // Redirected input blocks until a line arrives or the input ends.
                if (lines.TryTake(out var line, _live ? 0 : Timeout.Infinite)) Command(scene, line);
                else if (lines.IsCompleted) break;
                else Run(EngineLoop.FrameDelta);
            }
            // Reaching the limit ends without the extra second or the final status.
            if (_elapsed >= _limit) return;
            Run(1);
            Status(scene);
        }

        static void Command(LevelScene scene, string line)
        {
            var parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) { Console.WriteLine("(empty line ignored)"); return; }
            var hold = DefaultHold;
            var key = KeyCode.None;
            var wait = parts[0].Equals("wait", StringComparison.OrdinalIgnoreCase);
            // && binds tighter than ||, so a line is refused for an unknown key (wait excepted),
            // more than two words, an unreadable number or a negative hold.
            if (!wait && !TryKey(parts[0], out key) || parts.Length > 2 ||
                parts.Length == 2 && !float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out hold) || hold < 0)
            {
                Console.WriteLine($"(ignored '{line}': give a key name and the seconds it is held)");
                return;
            }
            if (!wait) Input.SetKey(key, true);
            Run(hold);
            if (!wait) Input.SetKey(key, false);
            Status(scene);
        }

        static bool TryKey(string name, out KeyCode key)
        {
            var alias = name.ToLowerInvariant() switch
            {
                "right" => "RightArrow", "left" => "LeftArrow", "up" => "UpArrow", "down" => "DownArrow",
                "enter" => "Return", "esc" => "Escape", "-" => "Minus", "=" => "Equals", var n when n.Length == 1 && char.IsDigit(n[0]) => "Alpha" + n,
                _ => name
            };
            // Enum.TryParse also takes numbers, so '12' would become key value 12; names starting
            // with a digit are refused, and IsDefined drops undefined values.
            return Enum.TryParse(alias, true, out key) && !char.IsDigit(alias[0]) && Enum.IsDefined(key) && key != KeyCode.None;
        }

        // Runs frames for the given time (frames of FrameDelta, so a pause's timeScale 0 does not stop it); with a
        // terminal on standard input, at the pace of the clock.
        static void Run(float seconds)
        {
            // At least one frame runs, even for a 0-second hold, and the loop stops early at the
            // limit.
            for (var n = Math.Max(1, (int)Math.Round(seconds / EngineLoop.FrameDelta)); n > 0 && _elapsed < _limit; n--)
            {
                if (_live)
                {
                    // Each frame is due one FrameDelta after the last, but never earlier than now,
                    // so after a stall frames don't rush to catch up.
                    _frameDue = Math.Max(_frameDue + EngineLoop.FrameDelta, Clock.Elapsed.TotalSeconds);
                    var wait = _frameDue - Clock.Elapsed.TotalSeconds;
                    if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
                }
                EngineLoop.Frame();
                // Counts simulated time, so --seconds limits frames, not wall time.
                _elapsed += EngineLoop.FrameDelta;
            }
        }

        static void Status(LevelScene scene)
        {
            var hero = scene.Hero;
            var p = hero.transform.position;
            var weapon = scene.Items.CurrentWeapon;
            var enemies = Object.FindObjectsOfType<EnemyHealth>().Where(e => !e.IsDead).Select(e => FormattableString.Invariant($" (x {e.transform.position.x:0.0})"));
            Console.WriteLine(FormattableString.Invariant($"[t={Time.time:0.00}s] hero ({p.x:0.0}, {p.y:0.0}){(scene.HeroController.grounded ? "" : " in the air")}, health {scene.HeroHealth.currentHealth:0}, weapon {weapon.Name} ({scene.WeaponBar.BulletsText.text}), grenades {scene.HeroController.GrenadesLeft}, molotovs {scene.HeroController.MolotovLeft}, enemies alive {scene.EnemiesAlive}{string.Concat(enemies)}"));
        }
    }
}
