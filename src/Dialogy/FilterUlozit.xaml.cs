/*
 * Dialog that asks for a name; OK sets DialogResult true, closing a modally shown dialog, and
 * Nazov presets or reads the text box.
 */
using System.Windows;

namespace EvidenciaUctov.Dialogy
{
    public partial class FilterUlozit
    {
        public FilterUlozit()
        {
            InitializeComponent();

            Utils.Inicializovat(this, TextBoxNazov);
        }

        public string Nazov { get { return TextBoxNazov.Text; } set { TextBoxNazov.Text = value; } }

        private void ButtonOK_Click(object sender, RoutedEventArgs e) { DialogResult = true; }
    }
}
