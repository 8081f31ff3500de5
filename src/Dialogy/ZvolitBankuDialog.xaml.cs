/*
 * Lets the user pick a bank from a list built by EnumUtils.GetEnumList with Banka.Neznama passed
 * in. The dialog closes with a true result only when a bank is selected.
 */
namespace EvidenciaUctov.Dialogy
{
    using System.Windows;
    using System.Windows.Controls;
    using EvidenciaUctov.Utils;

    public partial class ZvolitBankuDialog : Window
    {
        public ZvolitBankuDialog()
        {
            InitializeComponent();
            this.Inicializovat(ComboBoxBanka);
            ComboBoxBanka.ItemsSource = EnumUtils.GetEnumList<Banka>(new Banka[] { Banka.Neznama });
        }

        public Banka? VybranaBanka
        {
            // A negative index means no selection, and then the result is null instead of casting
            // SelectedValue.
            get { return ComboBoxBanka.SelectedIndex >= 0 ? (Banka?)ComboBoxBanka.SelectedValue : null; }
        }

        private void ButtonOk_Click(object sender, RoutedEventArgs e)
        {
            // OK with nothing selected sets DialogResult to false, which closes the dialog just as
            // Escape does.
            this.DialogResult = this.VybranaBanka.HasValue;
        }
    }
}
