/*
 * Declares the InControl action set that the game reads input from. The constructor creates each
 * named action and combines Left/Right and Down/Up into one-axis actions. It attaches no bindings,
 * so these must be added afterwards, as DefaultActions does.
 */
using InControl;

namespace Controller
{
    // This class describes what actions are available in the game.
    public class CharacterActions : PlayerActionSet
    {
        /// <summary>
        /// Horizontal and Vertical are derived from the directional actions below rather than bound
        /// on their own.
        /// </summary>
        public PlayerOneAxisAction Horizontal;
        public PlayerOneAxisAction Vertical;

        public PlayerAction Right;
        public PlayerAction Left;
        public PlayerAction Down;
        public PlayerAction Up;
        public PlayerAction Jump;
        public PlayerAction Grenade;
        public PlayerAction Molotov;
        public PlayerAction Shoot;
        public PlayerAction WeaponUp;
        public PlayerAction WeaponDown;
        public PlayerAction Pause;

        /// <summary>
        /// GodMode and NoWaves receive only Shift+Control keyboard chords in DefaultActions.
        /// </summary>
        public PlayerAction GodMode;
        public PlayerAction NoWaves;

        /// <summary>
        /// These are separate from Up, Down and Jump, although DefaultActions binds them to
        /// overlapping keys.
        /// </summary>
        public PlayerAction KeyboardUp;
        public PlayerAction KeyboardDown;
        public PlayerAction KeyboardEnter;

        public PlayerAction DialogExit;
        public PlayerAction DialogOk;

        public CharacterActions()
        {
            Left = CreatePlayerAction("Move Left");
            Right = CreatePlayerAction("Move Right");
            Down = CreatePlayerAction("Down");
            Up = CreatePlayerAction("Up");
            // Left is the negative side and Right the positive side, so Horizontal reads -1 for
            // left and 1 for right; Vertical treats Down and Up the same way.
            Horizontal = CreateOneAxisPlayerAction(Left, Right);
            Vertical = CreateOneAxisPlayerAction(Down, Up);
            Jump = CreatePlayerAction("Jump");
            Grenade = CreatePlayerAction("Grenade");
            Molotov = CreatePlayerAction("Molotov");
            Shoot = CreatePlayerAction("Shoot");
            WeaponUp = CreatePlayerAction("WeaponUp");
            WeaponDown = CreatePlayerAction("WeaponDown");
            Pause = CreatePlayerAction("Pause");
            GodMode = CreatePlayerAction("GodMode");
            NoWaves = CreatePlayerAction("NoWaves");
            DialogExit = CreatePlayerAction("DialogExit");
            DialogOk = CreatePlayerAction("DialogOk");
            KeyboardUp = CreatePlayerAction("KeyboardUp");
            KeyboardDown = CreatePlayerAction("KeyboardDown");
            KeyboardEnter = CreatePlayerAction("KeyboardEnter");
        }
    }
}
