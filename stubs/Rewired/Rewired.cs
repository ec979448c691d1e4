// Stand-in for Rewired, the input library: players whose axes and buttons the host (the example,
// a test) sets, read the way the game reads them.
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
    public class Player
    {
        private readonly Dictionary<string, float> _axes = new Dictionary<string, float>();
        private readonly Dictionary<string, float> _axisActiveSince = new Dictionary<string, float>();
        private readonly Dictionary<string, int> _buttonChangedFrame = new Dictionary<string, int>();
        private readonly HashSet<string> _heldButtons = new HashSet<string>();

        public Player(int id) { this.id = id; }

        public int id { get; }

        /// <summary>
        /// The host holds an axis at a value from now on.
        /// </summary>
        public void SetAxis(string actionName, float value)
        {
            var wasActive = _axes.TryGetValue(actionName, out var old) && old != 0f;
            _axes[actionName] = value;
            if (value == 0f)
                _axisActiveSince.Remove(actionName);
            else if (!wasActive)
                _axisActiveSince[actionName] = Time.time;
        }

        /// <summary>
        /// The host presses or releases a button; the change shows from the next frame.
        /// </summary>
        public void SetButton(string actionName, bool held)
        {
            if (_heldButtons.Contains(actionName) == held)
                return;
            if (held)
                _heldButtons.Add(actionName);
            else
                _heldButtons.Remove(actionName);
            _buttonChangedFrame[actionName] = Time.frameCount + 1;
        }

        public float GetAxis(string actionName) { return _axes.TryGetValue(actionName, out var v) ? v : 0f; }

        public float GetAxisRaw(string actionName)
        {
            var value = GetAxis(actionName);
            // This gives only the sign of the value the host set: -1, 0 or 1. Rewired's GetAxisRaw
            // instead gives the unsmoothed axis value, which for an analog source can lie between
            // those.
            return value > 0f ? 1f : value < 0f ? -1f : 0f;
        }

        public float GetAxisTimeActive(string actionName)
        {
            return _axisActiveSince.TryGetValue(actionName, out var since) ? Time.time - since : 0f;
        }

        public bool GetButton(string actionName) { return _heldButtons.Contains(actionName); }

        public bool GetButtonDown(string actionName)
        {
            return _heldButtons.Contains(actionName) && _buttonChangedFrame.TryGetValue(actionName, out var f) && f == Time.frameCount;
        }

        public bool GetButtonUp(string actionName)
        {
            return !_heldButtons.Contains(actionName) && _buttonChangedFrame.TryGetValue(actionName, out var f) && f == Time.frameCount;
        }
    }

    public static class ReInput
    {
        public class PlayerHelper
        {
            private readonly List<Player> _players = new List<Player>();

            public Player GetPlayer(int playerId)
            {
                while (_players.Count <= playerId)
                    _players.Add(new Player(_players.Count));
                return _players[playerId];
            }
        }

        static ReInput()
        {
            PlayerLoop.Reseted += () => players = new PlayerHelper();
        }

        /// <summary>
        /// This is fixed at true here, whereas in Rewired it stays false until the input manager
        /// has initialized.
        /// </summary>
        public static bool isReady { get { return true; } }

        public static PlayerHelper players { get; private set; } = new PlayerHelper();
    }
}
