/*
 * Tests the SLSP statement parser. Semicolon-separated export rows are written to a temporary file
 * and parsed with the parser PohybyUtils creates for Banka.Slsp. Riadok and Parsuj are internal
 * because LayerTests imports the same rows. The checks cover kind, date, amount and note
 * recognition, SKK conversion and the error log.
 */
using System;
using System.IO;
using System.Linq;
using EvidenciaUctov.Utils;
using Xunit;

namespace EvidenciaUctov.Tests
{
    public class PohybySuborSlspTests : IDisposable
    {
        private readonly string priecinok = Directory.CreateTempSubdirectory().FullName;

        public void Dispose()
        {
            Directory.Delete(priecinok, true);
        }

        /// <summary>
        /// Riadok exportu: 23 stĺpcov, vyplnené len tie, ktoré parser číta.
        /// </summary>
        internal static string Riadok(string typObratu, string datumSpracovania, string datumTransakcie, string ciastka, string mena = "EUR", string poznamka = "")
        {
            // Unset entries stay null, and string.Join writes them as empty, so each row has 23
            // fields. The processing date is at 0, amount at 7, currency at 8, kind text at 11,
            // note at 19 and transaction date at 22.
            var stlpce = new string[23];
            stlpce[0] = datumSpracovania;
            stlpce[7] = ciastka;
            stlpce[8] = mena;
            stlpce[11] = typObratu;
            stlpce[19] = poznamka;
            stlpce[22] = datumTransakcie;
            return string.Join(";", stlpce);
        }

        internal static Obrat[] Parsuj(string priecinok, out string[] log, params string[] riadky)
        {
            // A random file name lets several Parsuj calls share one directory.
            var subor = Path.Combine(priecinok, Guid.NewGuid() + ".csv");
            File.WriteAllLines(subor, riadky, Global.DefaultEncoding);
            return PohybyUtils.VytvoritParserPohybu(Banka.Slsp).Parsuj(subor, out log);
        }

        [Fact]
        public void Import_RozpoznaDruhDatumCiastkuAPoznamku()
        {
            string[] log;
            var obraty = Parsuj(priecinok, out log,
                Riadok("Výber z bankomatu", "10.03.2026", "08.03.2026", "-50,00", poznamka: "ATM Centrum"),
                Riadok("Platba kartou", "12.03.2026", "11.03.2026", "-12,50", poznamka: "Potraviny"),
                Riadok("Vklad hotovosti", "15.03.2026", "", "200,00"),
                Riadok("Poplatok za vedenie účtu", "31.03.2026", "30.03.2026", "-2,90"));

            // A transaction date wins over the processing date. An empty one falls back to the
            // processing date, as for the deposit on 15 March. Amounts become positive, and a
            // non-empty note is appended in parentheses.
            Assert.Empty(log);
            Assert.Equal(new[] { DruhObratu.Vyber, DruhObratu.Platba, DruhObratu.Vklad, DruhObratu.Poplatok }, obraty.Select(item => item.DruhObratu));
            Assert.Equal(new[] { new DateTime(2026, 3, 8), new DateTime(2026, 3, 11), new DateTime(2026, 3, 15), new DateTime(2026, 3, 31) }, obraty.Select(item => item.Datum));
            Assert.Equal(new[] { 50.0, 12.5, 200.0, 2.9 }, obraty.Select(item => item.Ciastka));
            Assert.Equal(new[] { "Výber z bankomatu (ATM Centrum)", "Platba kartou (Potraviny)", "Vklad hotovosti", "Poplatok za vedenie účtu" }, obraty.Select(item => item.Poznamka));
        }

        [Fact]
        public void Datum_ZTransakcieAleboZoSpracovania()
        {
            string[] log;
            var obraty = Parsuj(priecinok, out log,
                // telebanking berie dátum spracovania a stĺpec 22 je text poznámky
                Riadok("Príkaz cez telebanking", "20.04.2026", "nájom", "-300,00"),
                // stĺpec transakcie nie je dátum, takže platí dátum spracovania
                Riadok("Výber z bankomatu", "21.04.2026", "bez dátumu", "-20,00"));

            Assert.Empty(log);
            Assert.Equal(new DateTime(2026, 4, 20), obraty[0].Datum);
            Assert.Equal("Príkaz cez telebanking (nájom)", obraty[0].Poznamka);
            Assert.Equal(new DateTime(2026, 4, 21), obraty[1].Datum);
        }

        [Fact]
        public void CiastkaVSkk_UlozenaVEurach()
        {
            string[] log;
            var obraty = Parsuj(priecinok, out log, Riadok("Vklad hotovosti", "02.01.2008", "", "301,26", "SKK"));

            // 301,26 SKK ends as exactly 10.00, so the amount is divided by 30.126 on import.
            Assert.Equal(10.00, obraty.Single().Ciastka);
        }

        [Fact]
        public void ChybneRiadky_PreskoceneAZapisaneSCislomRiadku()
        {
            string[] log;
            var obraty = Parsuj(priecinok, out log,
                Riadok("Výber z bankomatu", "10.03.2026", "08.03.2026", "-50,00"),
                "10.03.2026;kratky;riadok",
                Riadok("Niečo iné", "11.03.2026", "", "-1,00"),
                Riadok("Vklad hotovosti", "12.03.2026", "", "5,00", "USD"),
                Riadok("Vklad hotovosti", "13.03.2026", "", "7,00"));

            // Only rows 1 and 5 survive. The log numbers rows from 1 and prefixes each skipped row
            // with its number: the short row is 2, the unknown kind 3 and the USD row 4. A bank
            // without a parser throws NotSupportedException.
            Assert.Equal(new[] { 50.0, 7.0 }, obraty.Select(item => item.Ciastka));
            Assert.Equal(3, log.Length);
            Assert.StartsWith("[2] ", log[0]);
            Assert.StartsWith("[3] Neznámy druh obratu", log[1]);
            Assert.StartsWith("[4] Neznámy peňažná mena", log[2]);
            Assert.Throws<NotSupportedException>(() => PohybyUtils.VytvoritParserPohybu(Banka.Neznama));
        }
    }
}
