/*
 * Shows a modal window that collects an account name, a bank and an account number, then saves
 * them as a new account. NovyUcet creates the dialog and, only when ShowDialog returns true,
 * builds an Ucet from the controls. It saves that account through DB.Layer between App.Uzamknut
 * and App.Odomknut and passes out its ID. The OK handler runs Validuj first, so the dialog can
 * only succeed with a name and a bank filled in.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using EvidenciaUctov.Utils;

namespace EvidenciaUctov.Dialogy
{
    public partial class UcetDialog : Window
    {
        public UcetDialog()
        {
            InitializeComponent();

            Utils.Inicializovat(this, TextBoxNazov);
            ComboBoxBanka.ItemsSource = EvidenciaUctov.Utils.EnumUtils.GetEnumList<Banka>(new Banka[] { Banka.Neznama });
        }

        private void ButtonOk_Click(object sender, RoutedEventArgs e)
        {
            Validuj();
            // Reached only when Validuj did not throw; setting DialogResult closes the modal
            // window and makes ShowDialog return true.
            DialogResult = true;
        }

        public static Boolean NovyUcet(out int? ucetID)
        {
            ucetID = null;
            UcetDialog dlg = new UcetDialog();
            Ucet ucet;
            if (dlg.ShowDialog()==true)
            {
                App.Uzamknut();
                try
                {
                    // The cast of SelectedValue relies on Validuj having required a selected bank;
                    // the account number is not checked.
                    ucet = new Ucet(dlg.TextBoxNazov.Text, (Banka)dlg.ComboBoxBanka.SelectedValue, dlg.TextBoxCisloUctu.Text);
                    DB.Layer.UcetUlozit(ucet);
                    // The ID is read after UcetUlozit, so ucetID holds whatever the save left in
                    // the object.
                    ucetID = ucet.UcetID;
                }
                finally
                {
                    // Runs even when building or saving the account throws, so the exception
                    // propagates but the lock is still released.
                    App.Odomknut();
                }
            }
            else
            {
                // A cancelled or closed dialog saves nothing and leaves ucetID null.
                return false;
            }
            return true;
        }

        private void Validuj()
        {
            if (String.IsNullOrEmpty(this.TextBoxNazov.Text))
            {
                // Focus is requested before throwing, so the offending field receives it even
                // though the click handler is aborted.
                EvidenciaUctov.Utils.WpfUtils.Focus(this.Dispatcher, this.TextBoxNazov);
                throw new Exception("Názov nesmie byť prázdny!");
            }
            if (this.ComboBoxBanka.SelectedIndex < 0)
            {
                EvidenciaUctov.Utils.WpfUtils.Focus(this.Dispatcher, this.ComboBoxBanka);
                throw new Exception("Musí byť zvolená banka!");
            }
        }
    }
}
