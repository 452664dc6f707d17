/*
 * Initialises LogHelper for the start-up folder and hooks its handlers before Main is created with
 * an empty string.
 */
using System;
using System.Windows.Forms;

namespace UpdateTORNEVEL3
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            LogHelper.Init(Application.StartupPath);
            LogHelper.HookGlobalHandlers();
            new Main("");
        }
    }
}
