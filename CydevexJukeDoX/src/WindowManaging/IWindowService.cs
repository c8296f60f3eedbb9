/*
 * Operations on the main window: fixing its size and closing it.
 */
namespace Cydevex.JukeDoX.WindowManaging
{
    public interface IWindowService
    {
        void FixWindowSize();

        void CloseMainWindow();
    }
}
