/*
 * Edits one MesacnaStatistikaFilter record: its description and the filter group it belongs to.
 * EditovatZaznam builds the dialog and fills it from DB.Layer.FilterNacitat when an ID is given,
 * then shows it modally. On OK it turns the controls back into a record with Zapisat and stores it
 * with DB.Layer.FilterUlozit while the application is locked. The group list is loaded from the
 * database at start and again after the group dialog closes.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using EvidenciaUctov.Dialogy;
using EvidenciaUctov.Utils;

namespace EvidenciaUctov.Dialogy
{
    public partial class FilterDialog : Window
    {
        public FilterDialog()
        {
            InitializeComponent();
            Utils.Inicializovat(this, TextBoxPopis);
            NacitatSkupinyFiltrov();
        }

        private void ButtonPridatSkupinu_Click(object sender, RoutedEventArgs e)
        {
            new SkupinyFiltrovDialog().ShowDialog();
            // Reloading after the group dialog makes groups added or changed there show up at
            // once.
            NacitatSkupinyFiltrov();
        }

        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        protected void Nacitat(MesacnaStatistikaFilter mesacnaStatistikaFilter)
        {
            if (mesacnaStatistikaFilter == null)
            {
                return;
            }

            TextBoxPopis.Text = mesacnaStatistikaFilter.Popis;
            ComboBoxSkupina.Oznacit<SkupinaFiltrovMesacnejStatistiky>(item => item.SkupinaFiltrovID == mesacnaStatistikaFilter.SkupinaFiltrovID);
        }

        protected MesacnaStatistikaFilter Zapisat()
        {
            // FilterID and Ignorovat are not set here, and EditovatZaznam assigns FilterID
            // afterwards. With no group selected, SkupinaFiltrovID is null.
            return new MesacnaStatistikaFilter { Popis = TextBoxPopis.Text, SkupinaFiltrovID = ComboBoxSkupina.SelectedValue != null ? (ComboBoxSkupina.SelectedValue as SkupinaFiltrovMesacnejStatistiky).SkupinaFiltrovID : null };
        }

        protected void NacitatSkupinyFiltrov()
        {
            // Replacing ItemsSource can drop the current selection, so the selected group's ID is
            // kept and looked up again in the new list.
            int? poslednaSkupinaFiltrovID = null;
            if (ComboBoxSkupina.SelectedValue != null)
            {
                poslednaSkupinaFiltrovID = (ComboBoxSkupina.SelectedValue as SkupinaFiltrovMesacnejStatistiky).SkupinaFiltrovID;
            }

            ComboBoxSkupina.ItemsSource = DB.Layer.NacitatSkupinyFiltrov().OrderBy(item => item.Popis);

            if (poslednaSkupinaFiltrovID != null)
            {
                if (ComboBoxSkupina.SelectedValue == null)
                {
                    ComboBoxSkupina.Oznacit<SkupinaFiltrovMesacnejStatistiky>(item => item.SkupinaFiltrovID == poslednaSkupinaFiltrovID);
                }
            }
        }

        public static int? NovyZaznam()
        {
            // A null ID opens an empty dialog, and the result is saved as a new record.
            return EditovatZaznam(null);
        }

        public static int? EditovatZaznam(int? filterID)
        {
            var okno = new FilterDialog();

            if (filterID != null)
            {
                okno.Nacitat(DB.Layer.FilterNacitat(filterID.Value));
            }

            if (okno.ShowDialog() == true)
            {
                // Odomknut sits in finally, so the lock is released even when FilterUlozit throws.
                App.Uzamknut();
                try
                {
                    var mesacnaStatistikaFilter = okno.Zapisat();
                    mesacnaStatistikaFilter.FilterID = filterID;
                    // An empty description saves nothing and falls through to return null, the
                    // same result as Cancel.
                    if (!string.IsNullOrEmpty(mesacnaStatistikaFilter.Popis))
                    {
                        DB.Layer.FilterUlozit(mesacnaStatistikaFilter);
                        // Returns FilterID as FilterUlozit leaves it on the object; for an edit,
                        // that is the ID that was passed in.
                        return mesacnaStatistikaFilter.FilterID;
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
