using System;

namespace MVC
{
    public interface IController
    {
        /// <summary>
        /// A view hands a named value to the model side; the value may be any object.
        /// </summary>
        void UpdateModel(String name, Object value);
    }
}
