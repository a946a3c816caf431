namespace MVC
{
    public interface IModel
    {
        /// <summary>
        /// Takes no arguments, so the model alone decides what to refresh.
        /// </summary>
        void UpdateData();
    }
}
