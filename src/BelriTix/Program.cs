using System;
using System.Windows.Forms;

namespace BelriTix
{
    static class Program
    {
        /// <summary>
        /// Windows Forms needs a single-threaded apartment on the UI thread.
        /// </summary>
        [STAThread]
        static void Main()
        {
            DefaultModel model = new DefaultModel();
            DefaultView view = new DefaultView(new DefaultController(model));
            model.OnChange += view.OnModelChange;
            Application.Run(view);
        }
    }
}
