using System;
using MVC;

namespace BelriTix
{
    /// <summary>
    /// Hands the view's requests to the model; "Data" runs a scan.
    /// </summary>
    class DefaultController : IController
    {
        private IModel model;

        public DefaultController(IModel _model)
        {
            model = _model;
        }

        public void UpdateModel(String name, Object value)
        {
            if (name == "Data")
            {
                model.UpdateData();
            }
        }
    }
}
