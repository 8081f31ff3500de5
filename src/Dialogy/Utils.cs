/*
 * Gives dialogs shared behaviour: the main window as owner, optional first focus once loaded,
 * Escape closing with a false result, and the arrow cursor while the dialog is open.
 */
namespace EvidenciaUctov.Dialogy
{
    using System.Windows;
    using System.Windows.Input;

    public static class Utils
    {
        public static void Inicializovat(this Window window, UIElement focusControl = null)
        {
            window.Owner = Application.Current.MainWindow;
            if (focusControl != null)
            {
                window.Loaded += (sender, e) => FocusManager.SetFocusedElement(window, focusControl);
            }

            window.KeyDown += (sender, e) =>
            {
                if (e.Key == Key.Escape)
                {
                    // Marks the key as handled so Escape does not also reach other handlers.
                    window.DialogResult = false;
                    e.Handled = true;
                }
            };

            // Whatever cursor override was in effect before, including none, is saved and put back
            // when the dialog closes.
            var aktualnyKurzor = Mouse.OverrideCursor;
            Mouse.OverrideCursor = Cursors.Arrow;
            window.Closed += (sender, e) => Mouse.OverrideCursor = aktualnyKurzor;
        }
    }
}
