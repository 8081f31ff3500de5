/*
 * Dialog that lists stored filter records sorted by name, letting the user pick one (Enter or
 * double-click) or delete one (Delete key or toolbar). Loading from Layer runs between
 * App.Uzamknut and App.Odomknut. After a delete, the list is reloaded so it matches the store. The
 * caller reads OznaceneData once DialogResult is true.
 */
using System.Linq;
using System.Windows;
using System.Windows.Input;
using EvidenciaUctov.DB;

namespace EvidenciaUctov.Dialogy
{
    public partial class FilterVybrat
    {
        public FilterVybrat()
        {
            InitializeComponent();

            Utils.Inicializovat(this, null);
            InicializovatModul();
        }

        public SerializovaneData OznaceneData
        {
            // Null when nothing is selected, so callers must check it.
            get { return ListBoxFilter.SelectedItem as SerializovaneData; }
        }

        private void ListBoxFilter_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Delete: Vymazat(); break;
                case Key.Enter: Vybrat(); break;
            }
        }

        private void ListBoxFilter_MouseDoubleClick(object sender, MouseButtonEventArgs e) { Vybrat(); }
        private void ToolbarFilter_ClickVymazat(object sender, RoutedEventArgs e) { Vymazat(); }

        private void InicializovatModul()
        {
            App.Uzamknut();

            // The finally block runs Odomknut even if loading throws, so each Uzamknut is paired.
            try
            {
                ListBoxFilter.ItemsSource = from item in Layer.NacitatData(Layer.TypDat.SerializovanyFilter)
                                            orderby item.Nazov
                                            select item;
            }
            finally
            {
                App.Odomknut();
            }
        }

        private void Vymazat()
        {
            if (OznaceneData != null)
            {
                Layer.DataVymazat(OznaceneData.DataId);
                InicializovatModul();
            }
        }

        private void Vybrat() { DialogResult = true; }
    }
}
