// Stand-in for Rewired (a device, not rebuilt): each player's actions read the stand-in keyboard through a fixed
// key map. Player 0: W A S D move, E Q Z X C are Action1 to Action5. Player 1: I J K L move, O U N M B.
using UnityEngine;

namespace Rewired
{
    public static class ReInput
    {
        public class PlayerHelper
        {
            readonly Player[] players =
            {
                new Player(KeyCode.A, KeyCode.D, KeyCode.S, KeyCode.W, KeyCode.E, KeyCode.Q, KeyCode.Z, KeyCode.X, KeyCode.C),
                new Player(KeyCode.J, KeyCode.L, KeyCode.K, KeyCode.I, KeyCode.O, KeyCode.U, KeyCode.N, KeyCode.M, KeyCode.B),
            };

            public Player GetPlayer(int playerId) { return players[playerId]; }
        }

        public static PlayerHelper players = new PlayerHelper();
    }

    public class Player
    {
        /// <summary>Left, right, down, up, then Action1 to Action5.</summary>
        readonly KeyCode[] keys;

        internal Player(params KeyCode[] keys) { this.keys = keys; }

        KeyCode Action(string actionName) { return keys[3 + int.Parse(actionName.Substring("Action".Length))]; }

        float Key(int i) { return Input.GetKey(keys[i]) ? 1 : 0; }

        public float GetAxis(string actionName)
        {
            return actionName == "Move Horizontal" ? Key(1) - Key(0) : Key(3) - Key(2);
        }

        public bool GetButton(string actionName) { return Input.GetKey(Action(actionName)); }
        public bool GetButtonDown(string actionName) { return Input.GetKeyDown(Action(actionName)); }
        public bool GetButtonUp(string actionName) { return Input.GetKeyUp(Action(actionName)); }
    }
}
