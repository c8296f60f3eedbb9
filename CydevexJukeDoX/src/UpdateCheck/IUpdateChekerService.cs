/*
 * Asynchronous entry point that shows the update check to the user.
 */
using System.Threading.Tasks;

namespace Cydevex.JukeDoX.UpdateCheck
{
    public interface IUpdateChekerService
    {
        Task ShowUpdateCheck();
    }
}
