/*
 * Asks for search text, prefilled with the last search kept in application settings; OK writes the
 * current text back to that setting and closes the dialog with a true result.
 */
using System.Windows;

namespace EvidenciaUctov.Dialogy
{
    /// <summary>
    /// Interaction logic for HladatDialog.xaml
    /// </summary>
    public partial class HladatDialog : Window
    {
        public HladatDialog()
        {
            InitializeComponent();
            Utils.Inicializovat(this, textBoxText);

            Text = Properties.Settings.Default.PosledneHladanie;
            if (!string.IsNullOrEmpty(Text))
            {
                // Selecting the prefilled text lets typing replace it at once.
                textBoxText.SelectAll();
            }
        }

        public string Text
        {
            get
            {
                return textBoxText.Text;
            }
            set
            {
                textBoxText.Text = value;
            }
        }

        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            Properties.Settings.Default.PosledneHladanie = Text;
            DialogResult = true;
        }
    }
}
