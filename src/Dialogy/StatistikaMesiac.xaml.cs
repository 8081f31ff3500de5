/*
 * Shows one account's money for a year as a fixed-width text table with one column per month, plus
 * average and total. It has a header, two spending rows from Layer.MesacnaStatistikaVydavky (last
 * argument false, then true), one row per filter group, and one row per filter description. Each
 * reload checks the year, clears the text and rebuilds every row from Layer while the application
 * is locked. A reload runs on load, on the refresh button, on F5 and after the customize dialog
 * closes.
 */
namespace EvidenciaUctov.Dialogy
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using DB;
    using EvidenciaUctov.Utils;

    public partial class StatistikaMesiac : Window
    {
        private readonly int ucetID;

        public StatistikaMesiac(int ucetID)
        {
            InitializeComponent();
            this.Inicializovat(TextBoxRok);
            this.ucetID = ucetID;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Starts from the year already set in the main window's filter.
            TextBoxRok.Text = (Application.Current.MainWindow as MainWindow).FilterControlMain.TextBoxRok.Text;
            this.NacitatStatistiky();
        }

        private void ButtonObnovit_Click(object sender, RoutedEventArgs e)
        {
            this.NacitatStatistiky();
        }

        private void ButtonPrisposobit_Click(object sender, RoutedEventArgs e)
        {
            new StatistikaMesiacPrisposobit().ShowDialog();
            this.NacitatStatistiky();
        }

        private void DockPanel_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F5)
            {
                this.NacitatStatistiky();
            }
        }

        private void NacitatStatistiky()
        {
            // Odomknut sits in finally, so a bad year or a failing Layer call still unlocks the
            // application.
            App.Uzamknut();
            try
            {
                TextBoxLog.Clear();

                // An empty year passes this check and goes to Layer through ToInt. A non-integer
                // year queues focus back to the box and stops the reload, with the log already
                // cleared.
                if (!string.IsNullOrEmpty(TextBoxRok.Text) && !TextBoxRok.Text.IsInt())
                {
                    this.Dispatcher.Focus(TextBoxRok);
                    throw new Exception("Chybný rok!");
                }
                
                // hlavička
                this.PridatStatistiku(
                    string.Empty,
                    "Jan",
                    "Feb",
                    "Marec",
                    "Apríl",
                    "Máj",
                    "Jún",
                    "Júl",
                    "Aug",
                    "Sep",
                    "Okt",
                    "Nov",
                    "Dec",
                    "Priemer",
                    "Spolu");

                // výdavky (ignorované aj neignorované)
                this.PridatStatistiku(
                    "Výdavky spolu:",
                    Layer.MesacnaStatistikaVydavky(
                        this.ucetID,
                        TextBoxRok.Text.ToInt(),
                        false));
                // Same call with the last argument true, shown as the row for ignored items.
                this.PridatStatistiku(
                    "+ Ignorované:",
                    Layer.MesacnaStatistikaVydavky(
                        this.ucetID,
                        TextBoxRok.Text.ToInt(),
                        true));

                // užívateľské filtre
                // skupiny
                var skupiny = Layer.NacitatSkupinyFiltrov();
                // The heading is added when any group exists, even if none of them gets a row.
                if (skupiny.Count > 0)
                {
                    TextBoxLog.Text += "\nSkupiny:\n";
                    foreach (var skupina in skupiny)
                    {
                        // All filters are loaded again for each group and narrowed to that group's
                        // ID. A group with no filters gets no row.
                        var filtre = Layer.NacitatFiltre();
                        var skupinaFiltre = filtre.Where(item => item.SkupinaFiltrovID == skupina.SkupinaFiltrovID);
                        if (skupinaFiltre.Count() > 0)
                        {
                            var podmienky = new List<MesacnaStatistikaFilterPodmienka>();
                            // The conditions of the group's non-ignored filters are merged into
                            // one list, so the group gets a single row for all of them. If all its
                            // filters are ignored or have no conditions, the list is empty but the
                            // row is still added.
                            var podmienkyFiltrov = DajPodmienkyFiltra(skupinaFiltre);
                            foreach (var podmienkyFiltra in podmienkyFiltrov.Values)
                            {                                
                                podmienky.AddRange(podmienkyFiltra);
                            }

                            this.PridatStatistiku(
                                skupina.Popis + ":",
                                Layer.MesacnaStatistikaUzivatelska(
                                    this.ucetID,
                                    TextBoxRok.Text.ToInt(),
                                    podmienky));
                        }
                    }
                }

                // detaily
                var podmienkyDetaily = DajUzivatelskePodmienky();
                // Details cover every filter whatever its group, with one row per distinct
                // description. Ignored filters and filters without conditions are dropped.
                if (podmienkyDetaily.Count > 0)
                {
                    TextBoxLog.Text += "\nDetaily:\n";
                    foreach (var podmienka in podmienkyDetaily.Keys)
                    {
                        this.PridatStatistiku(
                            podmienka + ":",
                            Layer.MesacnaStatistikaUzivatelska(
                                this.ucetID,
                                TextBoxRok.Text.ToInt(),
                                podmienkyDetaily[podmienka]));
                    }
                }
            }
            finally
            {
                App.Odomknut();
            }
        }

        private void PridatStatistiku(string text, List<Double> ciastky)
        {
            // Average and sum come from the monthly amounts before both are appended. The list
            // passed in grows by two. For example, twelve amounts of 10 give Priemer 10 and Spolu
            // 120, each formatted as currency with two decimals in the current culture. An empty
            // list makes Average throw.
            var priemer = ciastky.Average();
            var suma = ciastky.Sum();
            ciastky.Add(priemer);
            ciastky.Add(suma);
            this.PridatStatistiku(text, ciastky.Select(ciastka => ciastka.ToString("C2")).ToArray());
        }

        private void PridatStatistiku(string text, params string[] ciastky)
        {
            // The label is padded to 15 and each cell right-aligned to 15. Longer values are not
            // cut, so they push the later columns to the right.
            var riadok = text.PadRight(15);
            foreach (var ciastka in ciastky)
            {
                riadok += ciastka.PadLeft(15);
            }

            TextBoxLog.Text += riadok + Environment.NewLine;
        }

        private Dictionary<string, List<MesacnaStatistikaFilterPodmienka>> DajUzivatelskePodmienky()
        {
            return this.DajPodmienkyFiltra(Layer.NacitatFiltre());
        }

        /// <summary>
        /// Maps each non-ignored filter's description to its conditions, skipping filters with no
        /// conditions. Two filters with the same description share one entry with both their
        /// conditions.
        /// </summary>
        private Dictionary<string, List<MesacnaStatistikaFilterPodmienka>> DajPodmienkyFiltra(IEnumerable<MesacnaStatistikaFilter> filtre)
        {
            var detaily = new Dictionary<string, List<MesacnaStatistikaFilterPodmienka>>();
            foreach (var filter in filtre.Where(item => !item.Ignorovat))
            {
                List<MesacnaStatistikaFilterPodmienka> podmienkyFiltra =
                    Layer.NacitatPodmienkyFiltra(filter.FilterID.Value);
                if (podmienkyFiltra != null && podmienkyFiltra.Count > 0)
                {
                    if (detaily.ContainsKey(filter.Popis))
                    {
                        detaily[filter.Popis].AddRange(podmienkyFiltra);
                    }
                    else
                    {
                        // The list from Layer becomes the entry itself, and a later filter with
                        // the same description grows that same list.
                        detaily.Add(filter.Popis, podmienkyFiltra);
                    }
                }
            }

            return detaily;
        }
    }
}
