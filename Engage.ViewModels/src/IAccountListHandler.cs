/*
 * Account list handler: per-account handler, account filtering, and refresh.
 */
using ZenvoLin;

namespace Engage.ViewModels
{
    public interface IAccountListHandler : IHandler
    {
        IAccountHandler GetAccountHandler();
        bool FilterOut(IAccount account);
        void Refresh();
    }
}
