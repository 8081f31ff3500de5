/*
 * A sign-in dialog that opens an existing database file or creates a new one, then signs in
 * through Layer.Prihlasit with the database version the application expects. The path box is
 * prefilled from settings, and focus starts in the path box when it is empty and in the password
 * box otherwise. On success the path is written back to settings, which App.OnExit saves, and
 * DialogResult is set to true. A failed sign-in refocuses the password box and rethrows, so the
 * app-wide handler shows the message.
 */
using System.Windows;
using System.IO;
using Microsoft.Win32;
using EvidenciaUctov.DB;
using EvidenciaUctov.Utils;

namespace EvidenciaUctov.Dialogy
{
    public partial class PrihlasovaciDialog 
    {
        public PrihlasovaciDialog()
        {
            InitializeComponent();
            TextBoxDatabaza.Text = Properties.Settings.Default.PoslednaDatabaza;
            Utils.Inicializovat(this, string.IsNullOrEmpty(TextBoxDatabaza.Text) ? (UIElement)TextBoxDatabaza : (UIElement)PasswordBox);
        }

        private void ButtonDatabaza_Click(object sender, RoutedEventArgs e)
        {
            var openFileDialog = new OpenFileDialog {Filter = "DB|*.db3", DefaultExt = "db3"};
            if (string.IsNullOrEmpty(TextBoxDatabaza.Text) == false)
            {
                // Starts the file dialog in the remembered database's folder.
                openFileDialog.InitialDirectory = Path.GetDirectoryName(Path.GetFullPath(TextBoxDatabaza.Text));
            }

            if (openFileDialog.ShowDialog() == true)
            {
                TextBoxDatabaza.Text = openFileDialog.FileName;
            }
        }

        private void ButtonVytvoritDB_Click(object sender, RoutedEventArgs e)
        {
            var vytvoritDbDialog = new VytvoritDbDialog();
            // Nothing is created unless both the password dialog and the save dialog are
            // confirmed; cancelling either one leaves no file.
            if (vytvoritDbDialog.ShowDialog() == true)
            {
                var saveFileDialog = new SaveFileDialog {Filter = "DB|*.db3", DefaultExt = "db3"};
                if (string.IsNullOrEmpty(TextBoxDatabaza.Text) == false)
                {
                    // GetFullPath resolves a relative remembered path before its folder is taken.
                    saveFileDialog.InitialDirectory = Path.GetDirectoryName(Path.GetFullPath(TextBoxDatabaza.Text));
                }
                if (saveFileDialog.ShowDialog() == true)
                {
                    Layer.VytvoritDatabazu(saveFileDialog.FileName, vytvoritDbDialog.PasswordBoxHeslo.Password);
                    // Signs in to the new file with the password it was created with.
                    Prihlasit(saveFileDialog.FileName, vytvoritDbDialog.PasswordBoxHeslo.Password);
                }
            }
        }

        private void ButtonPrihasit_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Prihlasit(TextBoxDatabaza.Text, PasswordBox.Password);
            }
            catch
            {
                // Puts the cursor back in the password box for a retry, then rethrows so the error
                // is still reported.
                WpfUtils.Focus(Dispatcher, PasswordBox);
                throw;
            }
        }

        private void Prihlasit(string databaza, string heslo)
        {
            Layer.Prihlasit(App.VerziaDB, databaza, heslo);
            // Reached only if Layer.Prihlasit returns; a throw skips this, so a failed path is not
            // remembered and the dialog stays open.
            Properties.Settings.Default.PoslednaDatabaza = databaza;
            // Setting DialogResult closes the dialog and makes ShowDialog return true.
            this.DialogResult = true;
        }
    }
}
