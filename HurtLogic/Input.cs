/*
 * Keys the game reads from keyboard and mouse, plus a key-event delegate.
 */
namespace HurtLogic
{
    public delegate void KeyEvent(Key key);
    public enum Key
    {
        W = 0,
        A = 1,
        S = 2,
        D = 3,
        P = 4,
        LeftMouseButton = 5,
        RightMouseButton = 6,
        Space = 7
    }
}
