/*
 * GUI controls expose Enabled and update from the shared input manager.
 */
namespace Torvolia.Quizocalypse.Gui
{
    public interface IGuiControl
    {
        bool Enabled { get; }
        void Update(Torvolia.Quizocalypse.Input.InputManager im);
    }
}
