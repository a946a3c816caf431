namespace MVC
{
    public interface IModel
    {
        event ModelChangeHandler OnChange;
        void UpdateData();
    }
}
