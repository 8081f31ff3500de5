/*
 * Asks for a new database password twice. It closes with a true result only when both entries
 * match. Two empty entries count as a match and mean no password.
 */
namespace EvidenciaUctov.Dialogy
{
    using System;
    using System.Windows;

    public partial class VytvoritDbDialog : Window
    {
        public VytvoritDbDialog()
        {
            InitializeComponent();
            this.Inicializovat(PasswordBoxHeslo);
        }

        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            var zhodne = (string.IsNullOrEmpty(PasswordBoxHeslo.Password) &&
                          string.IsNullOrEmpty(PasswordBoxPotvrditHeslo.Password)) ||
                         PasswordBoxHeslo.Password.Equals(PasswordBoxPotvrditHeslo.Password);

            if (!zhodne)
            {
                // A mismatch throws before DialogResult is set.
                throw new Exception("Heslá nie sú totožné!");
            }

            this.DialogResult = true;
        }
    }
}
