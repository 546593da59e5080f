namespace Engage.ViewModels
{
    /// <summary>
    /// Implementers must allow for the view to retrieve it's app context.
    /// </summary>
    public interface IHandler 
    {
        /// <summary>
        /// Allows for a view to retrieve it's shared app context.
        /// </summary>
        /// <returns></returns>
        IAppContext GetContext();
    }
}
