/*
 * Handler a view uses to show the account of an AccountViewModel.
 */
namespace Engage.ViewModels
{
    public interface IAccountHandler : IHandler
    {
        void ShowAccount(AccountViewModel sender);
    }
}
