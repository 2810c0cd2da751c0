/*
 * Lists the actions the main menu can report, stored as a byte; None is zero, so it is the default
 * value.
 */
namespace Torvolia.Quizocalypse.Menu
{
    public enum MainMenuAction : byte
    {
        None,
        PlaySolo,
        PlayParty,
        ShowHigScore
    }
}
