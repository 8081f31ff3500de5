/*
 * Manages the filter groups for the monthly statistics: it lists them sorted by description and
 * adds, edits or deletes them from the toolbar, the Delete and Enter keys or a double-click. After
 * every change the whole list is reloaded from Layer, so it shows the stored data. Each database
 * step runs between App.Uzamknut and App.Odomknut in try/finally, so the wait cursor is restored
 * even when a step fails. A reload nested inside an edit or delete pushes a second cursor and pops
 * it before the outer one.
 */
using System.Linq;
using System.Windows;
using System.Windows.Input;
using EvidenciaUctov.DB;

namespace EvidenciaUctov.Dialogy 
{
    public partial class SkupinyFiltrovDialog  
    {
        public SkupinyFiltrovDialog()
        {
            InitializeComponent();
            Utils.Inicializovat(this);
            InicializovatSkupiny();
        }

        private void ListBoxFilter_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Delete: 
                    VymazatSkupinuFiltra();
                    break;
                case Key.Return: 
                    EditovatSkupinuFiltra();
                    break;
            }
        }

        private void ListBoxFilter_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            EditovatSkupinuFiltra();
        }

        private void ToolbarFilter_ClickPridat(object sender, RoutedEventArgs e)
        {
            // A null result is treated as cancelled, and the list reloads only when a record comes
            // back.
            if (SkupinaFiltraDialog.NovyZaznam() != null)
            {
                InicializovatSkupiny();
            }
        }

        private void ToolbarFilter_ClickEditovat(object sender, RoutedEventArgs e)
        {
            EditovatSkupinuFiltra();
        }

        private void ToolbarFilter_ClickVymazat(object sender, RoutedEventArgs e)
        {
            VymazatSkupinuFiltra();
        }

        private void InicializovatSkupiny()
        {
            App.Uzamknut();
            try
            {
                ListBoxFilter.ItemsSource = Layer
                    .NacitatSkupinyFiltrov()
                    .OrderBy(item => item.Popis);
            }
            finally
            {
                App.Odomknut();
            }
        }

        private void VymazatSkupinuFiltra()
        {
            // With nothing selected the key or button does nothing.
            if (ListBoxFilter.SelectedValue == null) return;

            App.Uzamknut();
            try
            {
                // Deletes by the group's ID and then reloads, so the removed entry drops out of
                // the list.
                Layer.SkupinyFiltrovVymazat(
                    ((SkupinaFiltrovMesacnejStatistiky) ListBoxFilter.SelectedValue).SkupinaFiltrovID.Value);
                InicializovatSkupiny();
            }
            finally
            {
                App.Odomknut();
            }
        }

        private void EditovatSkupinuFiltra()
        {
            if (ListBoxFilter.SelectedValue == null) return;

            App.Uzamknut();
            try
            {
                // The dialog's result is not checked, so the list is reloaded whether or not
                // anything was saved.
                SkupinaFiltraDialog.EditovatZaznam(ListBoxFilter.SelectedValue as SkupinaFiltrovMesacnejStatistiky);
                InicializovatSkupiny();
            }
            finally
            {
                App.Odomknut();
            }
        }
    }
}
