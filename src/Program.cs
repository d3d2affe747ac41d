using System;
using System.Windows.Forms;

namespace Reports
{
    static class Program
    {
        /// <summary>args[0] names the form, args[1] is its '^' parameter.</summary>
        [STAThread]
        static void Main(string[] args)
        {
            Form form = (Form)Activator.CreateInstance(Type.GetType("Reports.Reports." + args[0], true), args[1]);
            Application.Run(form);
        }
    }
}
