/*
 * Checks for an update asynchronously and yields an UpdateInfo result.
 */
using System.Threading.Tasks;
namespace Cydevex.JukeDoX.UpdateCheck
{
    public interface IUpdateChecker
    {
        Task<UpdateInfo> CheckUpdate();
    }
}
