/*
 * Manages statistics filters in one list and the conditions of the selected filter in a second
 * list. Toolbar buttons and keys (Delete removes, Enter or a double click edits, F8 toggles
 * ignoring a filter) lead to helpers that check for a selection, call the data layer under the
 * application lock and then reload. A reload prefers a newly added item and otherwise keeps the
 * previous selection where that item still exists. Every filter reload also reloads the
 * conditions, so the second list follows the filter selected in the first.
 */
using EvidenciaUctov.DB;
using EvidenciaUctov.Submoduly;
using EvidenciaUctov.Utils;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace EvidenciaUctov.Dialogy
{
    /// <summary>
    /// Interaction logic for StatistikaMesiacPrisposobit.xaml
    /// </summary>
    public partial class StatistikaMesiacPrisposobit : Window
    {
        public StatistikaMesiacPrisposobit()
        {
            InitializeComponent();
            Utils.Inicializovat(this);
            InicializovatFiltre();
        }

        #region Eventy

        #region Filtre

        /// <summary>
        /// F8 is handled only for filters; the conditions list reacts to Delete and Enter alone.
        /// </summary>
        private void ListBoxFilter_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Delete:
                    VymazatFilter();
                    break;

                case Key.F8:
                    IgnorovatFilter();
                    break;

                case Key.Enter:
                    EditovatFilter();
                    break;
            }
        }

        private void ListBoxFilter_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            InicializovatPodmienkyFiltra();
        }

        private void ListBoxFilter_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            EditovatFilter();
        }

        /// <summary>
        /// FilterDialog.NovyZaznam gives the new filter's ID, or null when nothing was created;
        /// only a non-null ID triggers a reload that selects it.
        /// </summary>
        private void ToolbarFilter_ClickPridat(object sender, RoutedEventArgs e)
        {
            int? filterID = FilterDialog.NovyZaznam();

            if (filterID != null)
            {
                InicializovatFiltre(filterID);
            }
        }

        private void ToolbarFilter_ClickEditovat(object sender, RoutedEventArgs e)
        {
            EditovatFilter();
        }

        private void ToolbarFilter_ClickIgnorovat(object sender, RoutedEventArgs e)
        {
            IgnorovatFilter();
        }

        private void ToolbarFilter_ClickVymazat(object sender, RoutedEventArgs e)
        {
            VymazatFilter();
        }

        #endregion

        #region FiltracnePravidla

        private void ListBoxFilterPodmienka_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Delete:
                    VymazatFilterPodmienka();
                    break;

                case Key.Enter:
                    EditovatFilterPodmienka();
                    break;
            }
        }

        private void ListBoxFilterPodmienka_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            EditovatFilterPodmienka();
        }

        private void ToolbarFilterPodmienka_ClickPridat(object sender, RoutedEventArgs e)
        {
            // A condition belongs to a filter, so nothing can be added while no filter is
            // selected.
            if (ListBoxFilter.SelectedValue == null)
            {
                return;
            }

            int? pravidloID = FilterPodmienkaDialog.NovyZaznam((ListBoxFilter.SelectedValue as MesacnaStatistikaFilter).FilterID.Value);

            if (pravidloID != null)
            {
                InicializovatPodmienkyFiltra(pravidloID);
            }
        }

        private void ToolbarFilterPodmienka_ClickEditovat(object sender, RoutedEventArgs e)
        {
            EditovatFilterPodmienka();
        }

        private void ToolbarFilterPodmienka_ClickVymazat(object sender, RoutedEventArgs e)
        {
            VymazatFilterPodmienka();
        }

        #endregion

        #endregion

        /// <summary>
        /// The selected filter's ID is read before ItemsSource is replaced, because the reloaded
        /// objects lose the selection. A forced ID wins; otherwise the previous filter is
        /// reselected. For example, adding filter 7 while 3 is selected ends with 7 selected. If 3
        /// is no longer returned, nothing is selected and the conditions list stays empty.
        /// </summary>
        private void InicializovatFiltre(int? vynutitFilterID = null)
        {
            // Each lock taken here is released in finally, so an exception from the data layer
            // does not leave the application locked.
            App.Uzamknut();
            try
            {
                int? povodnyFilterID = null;
                if (ListBoxFilter.SelectedValue != null)
                {
                    povodnyFilterID = (ListBoxFilter.SelectedValue as MesacnaStatistikaFilter).FilterID;
                }

                List<MesacnaStatistikaFilter> filtre = Layer.NacitatFiltre();
                ListBoxFilter.ItemsSource = filtre.OrderBy(item => item.Popis);

                if (vynutitFilterID != null)
                {
                    WpfUtils.Oznacit<MesacnaStatistikaFilter>(ListBoxFilter, item => item.FilterID == vynutitFilterID.Value);
                }

                if (povodnyFilterID != null && ListBoxFilter.SelectedValue == null)
                {
                    WpfUtils.Oznacit<MesacnaStatistikaFilter>(ListBoxFilter, item => item.FilterID == povodnyFilterID.Value);
                }

                InicializovatPodmienkyFiltra();
            }
            finally
            {
                App.Odomknut();
            }
        }

        /// <summary>
        /// Flips the selected filter's Ignorovat flag by passing its negation, then reloads so the
        /// list shows the new state.
        /// </summary>
        private void IgnorovatFilter()
        {
            if (ListBoxFilter.SelectedValue == null)
            {
                return;
            }

            App.Uzamknut();
            try
            {
                MesacnaStatistikaFilter filter = (ListBoxFilter.SelectedValue as MesacnaStatistikaFilter);
                Layer.FilterIgnorovat(filter.FilterID.Value, !filter.Ignorovat);
                InicializovatFiltre();
            }
            finally
            {
                App.Odomknut();
            }
        }

        private void VymazatFilter()
        {
            if (ListBoxFilter.SelectedValue == null)
            {
                return;
            }

            App.Uzamknut();
            try
            {
                // The reload tries to reselect the deleted filter's ID; when the list no longer
                // has it, no filter is selected and the conditions list is cleared.
                Layer.FilterVymazat((ListBoxFilter.SelectedValue as MesacnaStatistikaFilter).FilterID.Value);
                InicializovatFiltre();
            }
            finally
            {
                App.Odomknut();
            }
        }

        private void EditovatFilter()
        {
            if (ListBoxFilter.SelectedValue == null)
            {
                return;
            }

            App.Uzamknut();
            try
            {
                // The dialog's result is not checked, so the list is reloaded even after a cancel,
                // with the same filter kept selected.
                FilterDialog.EditovatZaznam((ListBoxFilter.SelectedValue as MesacnaStatistikaFilter).FilterID.Value);
                InicializovatFiltre();
            }
            finally
            {
                App.Odomknut();
            }
        }

        /// <summary>
        /// ItemsSource is cleared before the selection check, so with no filter selected the
        /// conditions list stays empty. Clearing it also drops the condition selection, so the
        /// previous condition ID is read before it.
        /// </summary>
        private void InicializovatPodmienkyFiltra(int? vynutitFilterPodmienkaID = null)
        {
            int? povodnyFilterPodmienkaID = null;
            if (ListBoxFilterPodmienka.SelectedValue != null)
            {
                povodnyFilterPodmienkaID = (ListBoxFilterPodmienka.SelectedValue as MesacnaStatistikaFilterPodmienka).FilterPodmienkaID;
            }

            ListBoxFilterPodmienka.ItemsSource = null;
            if (ListBoxFilter.SelectedValue == null)
            {
                return;
            }

            App.Uzamknut();
            try
            {
                List<MesacnaStatistikaFilterPodmienka> filterPodmienky = Layer.NacitatPodmienkyFiltra((ListBoxFilter.SelectedValue as MesacnaStatistikaFilter).FilterID.Value);
                // Conditions are sorted by Format. A forced ID, from a newly added condition, is
                // selected first; otherwise the previously selected condition is restored.
                ListBoxFilterPodmienka.ItemsSource = filterPodmienky.OrderBy(item => item.Format);

                if (vynutitFilterPodmienkaID != null)
                {
                    WpfUtils.Oznacit<MesacnaStatistikaFilterPodmienka>(ListBoxFilterPodmienka, item => item.FilterPodmienkaID == vynutitFilterPodmienkaID.Value);
                }

                if (povodnyFilterPodmienkaID != null && ListBoxFilterPodmienka.SelectedValue == null)
                {
                    WpfUtils.Oznacit<MesacnaStatistikaFilterPodmienka>(ListBoxFilterPodmienka, item => item.FilterPodmienkaID == povodnyFilterPodmienkaID.Value);
                }
            }
            finally
            {
                App.Odomknut();
            }
        }

        private void VymazatFilterPodmienka()
        {
            if (ListBoxFilterPodmienka.SelectedValue == null)
            {
                return;
            }

            App.Uzamknut();
            try
            {
                Layer.FilterPodmienkaVymazat((ListBoxFilterPodmienka.SelectedValue as MesacnaStatistikaFilterPodmienka).FilterPodmienkaID.Value);
                InicializovatPodmienkyFiltra();
            }
            finally
            {
                App.Odomknut();
            }
        }

        private void EditovatFilterPodmienka()
        {
            if (ListBoxFilterPodmienka.SelectedValue == null)
            {
                return;
            }

            App.Uzamknut();
            try
            {
                // The filter ID comes from the selected filter. A condition can be selected only
                // while a filter is, because the conditions list is emptied when no filter is
                // selected.
                FilterPodmienkaDialog.EditovatZaznam(
                    ListBoxFilterPodmienka.SelectedValue as MesacnaStatistikaFilterPodmienka,
                    (ListBoxFilter.SelectedValue as MesacnaStatistikaFilter).FilterID.Value);
                // The conditions are reloaded, so the edited condition stays on screen and
                // selected.
                InicializovatPodmienkyFiltra();
            }
            finally
            {
                App.Odomknut();
            }
        }
    }
}
