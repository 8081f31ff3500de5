/*
 * Sets up the application by applying the default culture to the UI thread, turning unhandled
 * dispatcher exceptions into message boxes and saving settings on exit. Uzamknut and Odomknut keep
 * a stack of override cursors, so nested busy sections each restore the cursor that was active
 * before them. Each Uzamknut call should be paired with one Odomknut, usually in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using EvidenciaUctov.Utils;

namespace EvidenciaUctov
{
    public partial class App
    {
        public const string Verzia = "1.3";
        public const int VerziaDB = 9;
        
        /// <summary>
        /// Cursors saved by Uzamknut, newest last; Odomknut restores and removes the last one.
        /// </summary>
        private static readonly List<Cursor> cursors = new List<Cursor>(); 

        public App()
        {
            System.Threading.Thread.CurrentThread.CurrentCulture = Global.DefaultCulture;
            DispatcherUnhandledException += App_DispatcherUnhandledException;
        }

        private static void App_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            try
            {
                // Marking the exception handled keeps the application running after the message is
                // shown.
                e.Handled = true;
                Chyba(e.Exception);
            }
            catch (Exception ex)
            {
                // A failure while showing the error is only logged, so this handler itself does
                // not throw.
                Log.Write("Zlyhalo zobrazovanie chýb: " + ex);
            }
        }

        public static void Uzamknut()
        {
            cursors.Add(Mouse.OverrideCursor);
            Mouse.OverrideCursor = Cursors.Wait;
        }

        public static void Odomknut()
        {
            // With nothing saved, for example more unlocks than locks, it falls back to the arrow
            // cursor instead of failing.
            if (cursors.Count() == 0)
            {
                Mouse.OverrideCursor = Cursors.Arrow;
                return;
            }
            // Example: two Uzamknut calls starting from null leave [null, Wait]. The first
            // Odomknut restores Wait and the second restores null, which clears the override.
            Mouse.OverrideCursor = cursors.Last();
            cursors.RemoveAt(cursors.Count() - 1);
        }

        protected override void OnExit(ExitEventArgs e)
        {
            EvidenciaUctov.Properties.Settings.Default.Save();
        }

        public static void Chyba(Exception e)
        {
            // A null exception shows nothing.
            if (e != null) Chyba(e.Message);
        }

        public static void Chyba(string sprava)
        {
            MessageBox.Show(sprava);
        }

        public static void Sprava(string sprava) 
        {
            MessageBox.Show(sprava);
        }
    }
}
