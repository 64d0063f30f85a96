/*
 * Holds static keyboard state that InvokePress and InvokeRelease set and that IsPressed,
 * PressedStarted and PressedEnded read. LateUpdate copies Pressed into PressedLastFrame. It must
 * run once per frame after game logic has read input, or start and end edges are missed or
 * repeated.
 */
using System;
using System.Collections.Generic;

namespace HurtLogic
{
    public class KeyStatus
    {
        public bool Pressed;
        public bool PressedLastFrame;
    }

    public class HurtInput
    {

        public static event KeyEvent KeyPressed;
        public static event KeyEvent KeyReleased;

        static Dictionary<Key, KeyStatus> _KeyStatus;

        /// <summary>
        /// Every defined Key value gets an entry up front, so lookups for those keys always find
        /// one.
        /// </summary>
        static HurtInput()
        {
            _KeyStatus = new Dictionary<Key, KeyStatus>();

            foreach (Key key in Enum.GetValues(typeof(Key)))
            {
                _KeyStatus.Add(key, new KeyStatus() { Pressed = false, PressedLastFrame = false });
            }
        }


        public static bool IsPressed(Key key)
        {
            return _KeyStatus[key].Pressed;
        }

        public static bool PressedStarted(Key key)
        {
            return _KeyStatus[key].Pressed && !_KeyStatus[key].PressedLastFrame;
        }

        public static bool PressedEnded(Key key)
        {
            return !_KeyStatus[key].Pressed && _KeyStatus[key].PressedLastFrame;
        }


        public static void LateUpdate()
        {
            foreach (KeyStatus ks in _KeyStatus.Values)
            {
                ks.PressedLastFrame = ks.Pressed;
            }
        }

        public static void InvokePress(Key key)
        {
            // Handlers run before Pressed changes, so they still see the previous state.
            if (KeyPressed != null) KeyPressed(key);
            _KeyStatus[key].Pressed = true;
        }

        public static void InvokeRelease(Key key)
        {
            if (KeyReleased != null) KeyReleased(key);
            _KeyStatus[key].Pressed = false;
        }
    }

  
}
