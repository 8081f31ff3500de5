/*
 * Edits a filter group's name in a modal dialog. EditovatZaznam fills the box from the given
 * group. On OK it builds a new group from the name, copies the original ID onto it, saves it under
 * the application lock and returns the ID it holds after saving. NovyZaznam does the same with no
 * group, so the ID starts as null.
 */
using EvidenciaUctov.DB;
using System.Windows;

namespace EvidenciaUctov.Dialogy
{
    /// <summary>
    /// Interaction logic for SkupinaFiltraDialog.xaml
    /// </summary>
    public partial class SkupinaFiltraDialog : Window
    {
        public SkupinaFiltraDialog()
        {
            InitializeComponent();
            Utils.Inicializovat(this, TextBoxNazov);
        }

        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        protected SkupinaFiltrovMesacnejStatistiky Zapisat()
        {
            return new SkupinaFiltrovMesacnejStatistiky(TextBoxNazov.Text);
        }

        protected void Nacitat(SkupinaFiltrovMesacnejStatistiky data)
        {
            if (data == null)
            {
                return;
            }

            TextBoxNazov.Text = data.Popis;
        }

        public static int? NovyZaznam()
        {
            return EditovatZaznam(null);
        }

        /// <summary>
        /// Returns null when the dialog is cancelled or the name is left empty; in the empty case
        /// nothing is saved.
        /// </summary>
        public static int? EditovatZaznam(SkupinaFiltrovMesacnejStatistiky data)
        {
            var dialog = new SkupinaFiltraDialog();
            dialog.Nacitat(data);

            if (dialog.ShowDialog() == true)
            {
                // The ID is read here, before data is replaced by the new object built from the
                // dialog's text.
                var skupinaFiltrovID = data?.SkupinaFiltrovID;
                App.Uzamknut();
                try
                {
                    data = dialog.Zapisat();
                    // The edited group's ID is carried over, so saving updates it in place.
                    data.SkupinaFiltrovID = skupinaFiltrovID;
                    if (!string.IsNullOrEmpty(data.Popis))
                    {
                        Layer.SkupinyFiltrovUlozit(data);
                        return data.SkupinaFiltrovID;
                    }
                }
                finally
                {
                    App.Odomknut();
                }
            }

            return null;
        }
    }
}
