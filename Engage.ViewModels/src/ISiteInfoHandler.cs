/*
 * Site info handler: fetches an account's URL asynchronously, and removes or signs out accounts.
 */
using System.Threading.Tasks;
using ZenvoLin;

namespace Engage.ViewModels
{
    public interface ISiteInfoHandler : IHandler
    {
        Task<string> GetAccountUrl(IAccount account);
        void RemoveAccount(IAccount account);
        void SignOutAccount(IAccount account);
    }
}
