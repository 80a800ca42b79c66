/*
 * Defines a page with a heading and a validity flag, asynchronous storing, and hooks for entering
 * and leaving it.
 */
using System.Threading.Tasks;

namespace Tobii.ISConfig.Common.Navigation
{
    public interface IPage
    {
        string Heading { get; }
        bool IsValid { get; }

        Task Store();
        void Enter();
        void Leave(bool exit);
    }
}
