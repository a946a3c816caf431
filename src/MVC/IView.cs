namespace MVC
{
    public interface IView
    {
        /// <summary>
        /// Matches ModelChangeHandler, so it can subscribe to a model's OnChange directly.
        /// </summary>
        void OnModelChange(ModelEvent evt);
    }
}
