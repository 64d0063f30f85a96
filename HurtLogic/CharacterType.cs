/*
 * Kinds of characters that spawn points name, and enemy kinds.
 */
namespace HurtLogic
{
    public enum CharacterType
    {
        None,
        Panda,
        Brute,
        Boss,
        Player
    }
    public enum EnemyType
	{
		None,
		Panda,
		Brute,
        Boss
    }
}
