/*
 * Declares a delegate that passes a sender object and one char.
 */
namespace iMulator
{
    public delegate void OnCharacterSelectHandler(object sender, char c);
}
