/*
 * Shows a plain-text summary of the given movements once the window has loaded: their count, then
 * one line with the summed amount for each kind, then a spending total. Ignored movements and the
 * kinds Irelevantne and Neznamy are left out of every sum. A null array leaves the text box
 * untouched; an empty one shows only the count line.
 */
using EvidenciaUctov.Banky;
using EvidenciaUctov.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace EvidenciaUctov.Dialogy
{
    /// <summary>
    /// Interaction logic for StatistikaZakladDialog.xaml
    /// </summary>
    public partial class StatistikaZakladDialog : Window
    {
        private const int ZarovnanieText = 20;
        public const int ZarovnanieCiastka = 15;

        private Obrat[] pohyby;

        public StatistikaZakladDialog(Obrat[] pohyby)
        {
            InitializeComponent();
            Utils.Inicializovat(this);
            this.pohyby = pohyby;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (pohyby == null)
            {
                return;
            }

            App.Uzamknut();
            try
            {
                TextBoxLog.Clear();
                TextBoxLog.Text += "Počet pohybov: " + pohyby.Count().ToString() + Environment.NewLine;
                if (pohyby.Count() > 0)
                {
                    TextBoxLog.Text += ZobrazitVysledky(pohyby);
                }
            }
            finally
            {
                App.Odomknut();
            }
        }

        private static string ZobrazitVysledky(Obrat[] pohyby)
        {
            if (pohyby == null || pohyby.Count() == 0)
            {
                return string.Empty;
            }

            // Kinds appear in the order they first occur in the array. The query is lazy, so it
            // runs once for the per-kind lines and again for the total.
            var soucty = pohyby
                .Where(pohyb => !pohyb.Ignorovat && pohyb.DruhObratu != DruhObratu.Irelevantne && pohyb.DruhObratu != DruhObratu.Neznamy)
                .GroupBy(pohyb => pohyb.DruhObratu)
                .Select(groupBy => new { DruhObratu = groupBy.Key, SumaCistky = groupBy.Sum(suma => suma.Ciastka) });

            var vysledok = new List<string>();

            foreach (var item in soucty)
            {
                // The label is padded to 20 characters and the amount, formatted as currency of
                // the current culture, is right-aligned in 15, so the amounts line up in a column.
                vysledok.Add((EnumUtils.Description(item.DruhObratu) + ":").PadRight(ZarovnanieText) + item.SumaCistky.ToString("C2").PadLeft(ZarovnanieCiastka));
            }

            // Spending sums every listed kind except Vklad and Urok; for example, Platba 100,
            // Poplatok 2 and Vklad 500 give 102.
            var bezVkladov = soucty.Where(pohyb => pohyb.DruhObratu != DruhObratu.Vklad && pohyb.DruhObratu != DruhObratu.Urok)
                .Select(pohyb => pohyb.SumaCistky);
            vysledok.Add(string.Empty);
            vysledok.Add("Výdavky spolu:".PadRight(ZarovnanieText) + bezVkladov.Sum().ToString("C2").PadLeft(ZarovnanieCiastka));

            return string.Join(Environment.NewLine, vysledok.ToArray());
        }
    }
}
