namespace MVC
{
    /// <summary>
    /// Signature of model change events; IView.OnModelChange fits it.
    /// </summary>
    public delegate void ModelChangeHandler(ModelEvent evt);
}
