using System;
using System.Threading;
using System.Windows.Forms;

namespace Obrabex.Library.Control.Tests
{
    /// <summary>
    /// Pumps the message loop until a condition holds, within a generous bound.
    /// </summary>
    internal static class Pump
    {
        public static bool Until(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddSeconds(30);
            while (!condition() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(5);
            }
            return condition();
        }
    }
}
