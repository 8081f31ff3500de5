/*
 * Integration tests of Layer against a real SQLite file. The constructor creates a fresh database
 * with an empty password and saves one account, and every helper and test works with that
 * account's ID. Dispose removes the login and the directory. Most tests save turnovers through
 * Ulozit, read them back with Layer queries and compare notes, dates, amounts or monthly sums.
 * Turnovers come back in date order here, and several expected arrays rely on that.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using EvidenciaUctov.DB;
using EvidenciaUctov.Utils;
using Xunit;

namespace EvidenciaUctov.Tests
{
    /// <summary>
    /// Každý test na novom databázovom súbore; Layer drží prihlásenie staticky, preto sú všetky
    /// v jednej triede (xunit ich spúšťa po jednom).
    /// </summary>
    public class LayerTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so this initializer gives each test its own
        /// empty temporary directory.
        /// </summary>
        private readonly string priecinok = Directory.CreateTempSubdirectory().FullName;
        private readonly string databaza;
        private readonly int ucetID;

        public LayerTests()
        {
            databaza = Path.Combine(priecinok, "test.db3");
            Layer.VytvoritDatabazu(databaza, "");
            var ucet = new Ucet("Bežný", Banka.Slsp, "SK00");
            Layer.UcetUlozit(ucet);
            // UcetUlozit fills UcetID on insert, so the nullable ID already has a value here.
            ucetID = ucet.UcetID.Value;
        }

        public void Dispose()
        {
            // Logging out first clears the static login in Layer, so it does not carry over into
            // the next test.
            Layer.Odhlasit();
            Directory.Delete(priecinok, true);
        }

        /// <summary>
        /// Saves each turnover under the fixture account in argument order. The import test calls
        /// it twice with the same objects to check that no duplicates are added.
        /// </summary>
        private void Ulozit(params Obrat[] obraty)
        {
            foreach (var obrat in obraty)
            {
                Layer.ObratUlozit(obrat, ucetID);
            }
        }

        /// <summary>
        /// The first argument joins note, year and month, so "Platba kartou", 2026, 3 gives "Platba
        /// kartou20263". The day defaults to 5 and the currency is always euro.
        /// </summary>
        private static Obrat NovyObrat(string poznamka, DruhObratu druhObratu, int rok, int mesiac, double ciastka, int den = 5)
        {
            return new Obrat(poznamka + rok + mesiac, new DateTime(rok, mesiac, den), poznamka, druhObratu, ciastka, PenaznaMena.Euro);
        }

        /// <summary>
        /// Builds "amount greater than ciastka", joined by the given operator to "note contains
        /// kartou". The amount is written with the current culture, so under sk-SK 12.5 becomes
        /// "12,5".
        /// </summary>
        private static Filter DvePolozky(double ciastka, LogickyOperator logickyOperator)
        {
            var filter = new Filter(new FilterCislo("Čiastka", "Ciastka") { Operator = OperatorHodnot.Vacsi, Hodnota = ciastka.ToString() });
            filter.Pridat(new FilterRetazec("Popis", "Poznamka") { Operator = OperatorHodnot.Obsahuje, Hodnota = "kartou" }, logickyOperator);
            return filter;
        }

        /// <summary>
        /// Returns only the notes of the fixture account's turnovers, in the order NacitatObraty
        /// gives them.
        /// </summary>
        private List<string> Poznamky(FilterObdobie filterObdobie = null, Filter filter = null)
        {
            return Layer.NacitatObraty(ucetID, filterObdobie, filter).Select(item => item.Poznamka).ToList();
        }

        /// <summary>
        /// Expected monthly statistics are a list of twelve zeros in which each pair sets one
        /// 1-based month. For example, Mesiace((3, 50)) has 50 at index 2.
        /// </summary>
        private static List<double> Mesiace(params (int mesiac, double ciastka)[] hodnoty)
        {
            var data = Enumerable.Repeat(0.0, 12).ToList();
            foreach (var hodnota in hodnoty)
            {
                data[hodnota.mesiac - 1] = hodnota.ciastka;
            }
            return data;
        }

        [Fact]
        public void NovaDatabaza_VerziaJedna_ZnovuVytvorenaPrazdna()
        {
            Assert.Equal(1, Nastavenia.DBVerzia);

            // Recreating the database at the same path drops the account saved by the constructor.
            Layer.VytvoritDatabazu(databaza, "");

            Assert.Empty(Layer.NacitatUcty());
        }

        [Fact]
        public void DatabazaSHeslom_BezHeslaAjSoZlymHeslomOdmietnuta()
        {
            // The file is recreated with a password. Opening it with an empty or a wrong password
            // must fail on the first query.
            Layer.VytvoritDatabazu(databaza, "tajné");

            Assert.Equal(1, Nastavenia.DBVerzia);
            foreach (var heslo in new[] { "", "zlé" })
            {
                using (var context = ContextFactory.Create(databaza, heslo))
                {
                    context.Command.CommandText = "SELECT COUNT(*) FROM Nastavenia";
                    Assert.ThrowsAny<System.Data.SQLite.SQLiteException>(() => context.Command.ExecuteScalar());
                }
            }
        }

        [Fact]
        public void Ucet_VlozenyPotomUpraveny()
        {
            var ucet = new Ucet("Sporiaci", Banka.Slsp, "SK11");
            // The first save inserts the account and sets UcetID. The second save, with that ID,
            // updates the same row, so the count is two with the constructor's account.
            Layer.UcetUlozit(ucet);
            var id = ucet.UcetID;
            ucet.Nazov = "Sporenie";
            Layer.UcetUlozit(ucet);

            var ulozeny = Layer.NacitatUcty().Single(item => item.UcetID == id);
            Assert.Equal(("Sporenie", Banka.Slsp, "SK11"), (ulozeny.Nazov, ulozeny.Banka, ulozeny.CisloUctu));
            Assert.Equal(2, Layer.NacitatUcty().Count);
        }

        [Fact]
        public void Import_UlozenyVPoradiDatumu_OpakovanyNepridaRiadky()
        {
            string[] log;
            var obraty = PohybySuborSlspTests.Parsuj(priecinok, out log,
                PohybySuborSlspTests.Riadok("Platba kartou", "12.03.2026", "11.03.2026", "-12,50"),
                PohybySuborSlspTests.Riadok("Výber z bankomatu", "10.03.2026", "08.03.2026", "-50,00"));

            // The second save adds nothing. Rows come back sorted by transaction date with
            // positive amounts, although the file lists 11 March first.
            Ulozit(obraty);
            Ulozit(obraty);

            var ulozene = Layer.NacitatObraty(ucetID);
            Assert.Equal(new[] { new DateTime(2026, 3, 8), new DateTime(2026, 3, 11) }, ulozene.Select(item => item.Datum));
            Assert.Equal(new[] { DruhObratu.Vyber, DruhObratu.Platba }, ulozene.Select(item => item.DruhObratu));
            Assert.Equal(new[] { 50.0, 12.5 }, ulozene.Select(item => item.Ciastka));
        }

        [Fact]
        public void NacitatObraty_FiltreObdobiaAPoloziek()
        {
            Ulozit(
                NovyObrat("Výber z bankomatu", DruhObratu.Vyber, 2026, 3, 50),
                NovyObrat("Platba kartou", DruhObratu.Platba, 2026, 3, 12.5, 10),
                NovyObrat("Vklad hotovosti", DruhObratu.Vklad, 2026, 4, 200),
                NovyObrat("Platba kartou v lekárni", DruhObratu.Platba, 2025, 3, 30));

            // March 2026 holds the withdrawal (5th) and the card payment (10th). The whole year
            // 2026 adds the April deposit, giving 3. Amount > 10 AND "kartou" keeps the 2025
            // pharmacy payment and the 12.5 payment, with 2025 first. Amount > 100 OR "kartou"
            // adds the 200 deposit.
            Assert.Equal(new[] { "Výber z bankomatu", "Platba kartou" }, Poznamky(new FilterObdobie { Rok = 2026, Mesiace = new[] { 3 } }));
            Assert.Equal(3, Poznamky(new FilterObdobie { Rok = 2026, Mesiace = Enumerable.Range(1, 12).ToArray() }).Count);
            Assert.Equal(new[] { "Platba kartou v lekárni", "Platba kartou" }, Poznamky(filter: DvePolozky(10, LogickyOperator.And)));
            Assert.Equal(new[] { "Platba kartou v lekárni", "Platba kartou", "Vklad hotovosti" }, Poznamky(filter: DvePolozky(100, LogickyOperator.Or)));

            // Čiastka s desatinnou čiarkou, ako ju zapíše slovenské prostredie.
            var kultura = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("sk-SK");
            try
            {
                // With "12,5" as the bound, the payment of exactly 12.5 is not greater, so only
                // the 30 payment remains; the comma must be read as a decimal point.
                Assert.Equal(new[] { "Platba kartou v lekárni" }, Poznamky(filter: DvePolozky(12.5, LogickyOperator.And)));
            }
            finally
            {
                // Restoring the culture in finally stops a failed assertion from leaving sk-SK
                // set.
                CultureInfo.CurrentCulture = kultura;
            }
        }

        [Fact]
        public void Obrat_IgnorovanyAVymazany()
        {
            Ulozit(NovyObrat("Platba kartou", DruhObratu.Platba, 2026, 3, 12.5));
            var id = Layer.NacitatObraty(ucetID).Single().ObratID.Value;

            // The ignore flag is switched on and then off on the same row and read back each time.
            // After the delete, the account has no turnovers.
            Layer.ObratIgnorovat(id, true);
            Assert.True(Layer.NacitatObraty(ucetID).Single().Ignorovat);
            Layer.ObratIgnorovat(id, false);
            Assert.False(Layer.NacitatObraty(ucetID).Single().Ignorovat);

            Layer.ObratVymazat(id);
            Assert.Empty(Layer.NacitatObraty(ucetID));
        }

        [Fact]
        public void UlozenyFilter_NacitanyRovnaky_Vymazany()
        {
            var filter = DvePolozky(20, LogickyOperator.Or);

            // The filter is stored as XML text. Comparing DajSql of the original and the reloaded
            // filter checks the round trip.
            Layer.VlozitData(Layer.TypDat.SerializovanyFilter, "Karty", XmlUtils.Save(filter).ToString());

            var data = Layer.NacitatData(Layer.TypDat.SerializovanyFilter).Single();
            Assert.Equal("Karty", data.Nazov);
            Assert.Equal(filter.DajSql(), XmlUtils.Load<Filter>(data.Data).DajSql());
            Layer.DataVymazat(data.DataId);
            Assert.Empty(Layer.NacitatData(Layer.TypDat.SerializovanyFilter));
            // Empty data for this type is refused.
            Assert.Throws<NotSupportedException>(() => Layer.VlozitData(Layer.TypDat.SerializovanyFilter, "Prázdny", ""));
        }

        [Fact]
        public void MesacnaStatistikaVydavky_PoMesiacoch()
        {
            Ulozit(
                NovyObrat("Poplatok", DruhObratu.Poplatok, 2026, 1, 2),
                NovyObrat("Výber z bankomatu", DruhObratu.Vyber, 2026, 3, 50),
                NovyObrat("Platba kartou", DruhObratu.Platba, 2026, 3, 12.5),
                NovyObrat("Vklad hotovosti", DruhObratu.Vklad, 2026, 4, 200),
                NovyObrat("Platba kartou v lekárni", DruhObratu.Platba, 2025, 3, 30));
            Layer.ObratIgnorovat(Layer.NacitatObraty(ucetID).Single(item => item.Poznamka == "Platba kartou").ObratID.Value, true);

            // For 2026 without ignored rows, January has the 2 fee and March only the 50
            // withdrawal, and the April deposit is not counted. With true, the ignored 12.5 is
            // added, giving 62.5. With a null year, the 2025 payment of 30 joins, giving 80.
            Assert.Equal(Mesiace((1, 2), (3, 50)), Layer.MesacnaStatistikaVydavky(ucetID, 2026, false));
            Assert.Equal(Mesiace((1, 2), (3, 62.5)), Layer.MesacnaStatistikaVydavky(ucetID, 2026, true));
            Assert.Equal(Mesiace((1, 2), (3, 80)), Layer.MesacnaStatistikaVydavky(ucetID, null, false));
        }

        [Fact]
        public void MesacnaStatistikaUzivatelska_PodlaPodmienokFiltra()
        {
            Ulozit(
                NovyObrat("Výber z bankomatu", DruhObratu.Vyber, 2026, 3, 50),
                NovyObrat("Platba kartou", DruhObratu.Platba, 2026, 5, 12.5));
            var filter = new MesacnaStatistikaFilter { Popis = "Karty" };
            Layer.FilterUlozit(filter);
            // Text matching ignores case, so "KARTOU" finds "Platba kartou". A Neznamy condition
            // still matches a Platba turnover. "bankomat" with Platba misses the withdrawal,
            // because that turnover is a Vyber.
            Layer.FilterPodmienkaUlozit(new MesacnaStatistikaFilterPodmienka("KARTOU", filter.FilterID.Value, DruhObratu.Neznamy));
            Layer.FilterPodmienkaUlozit(new MesacnaStatistikaFilterPodmienka("bankomat", filter.FilterID.Value, DruhObratu.Platba));

            // The saved conditions give only May with 12.5. "bankomat" with Vyber gives March with
            // 50. An empty condition list yields an empty list, not twelve zeros.
            Assert.Equal(Mesiace((5, 12.5)), Layer.MesacnaStatistikaUzivatelska(ucetID, 2026, Layer.NacitatPodmienkyFiltra(filter.FilterID.Value)));
            var podmienka = new MesacnaStatistikaFilterPodmienka("bankomat", filter.FilterID.Value, DruhObratu.Vyber);
            Assert.Equal(Mesiace((3, 50)), Layer.MesacnaStatistikaUzivatelska(ucetID, 2026, new List<MesacnaStatistikaFilterPodmienka> { podmienka }));
            Assert.Empty(Layer.MesacnaStatistikaUzivatelska(ucetID, 2026, new List<MesacnaStatistikaFilterPodmienka>()));
        }

        [Fact]
        public void SkupinyFiltreAPodmienky_UlozeneZoznamIgnorovanieVymazanie()
        {
            var skupina = new SkupinaFiltrovMesacnejStatistiky("Domácnosť");
            // Each second save of a group, filter or condition updates the existing row, and the
            // test reads the values back to confirm.
            Layer.SkupinyFiltrovUlozit(skupina);
            skupina.Popis = "Byt";
            Layer.SkupinyFiltrovUlozit(skupina);
            Assert.Equal("Byt", Layer.NacitatSkupinyFiltrov().Single().Popis);

            var filter = new MesacnaStatistikaFilter { Popis = "Energie", SkupinaFiltrovID = skupina.SkupinaFiltrovID };
            Layer.FilterUlozit(filter);
            filter.Popis = "Elektrina";
            Layer.FilterUlozit(filter);
            Layer.FilterIgnorovat(filter.FilterID.Value, true);
            var ulozenyFilter = Layer.NacitatFiltre().Single();
            Assert.Equal(("Elektrina", true, skupina.SkupinaFiltrovID), (ulozenyFilter.Popis, ulozenyFilter.Ignorovat, ulozenyFilter.SkupinaFiltrovID));
            Assert.Equal("Elektrina", Layer.FilterNacitat(filter.FilterID.Value).Popis);

            var podmienka = new MesacnaStatistikaFilterPodmienka("ZSE", filter.FilterID.Value, DruhObratu.TPaInkaso);
            Layer.FilterPodmienkaUlozit(podmienka);
            podmienka.Format = "Elektráreň";
            Layer.FilterPodmienkaUlozit(podmienka);
            var ulozenaPodmienka = Layer.NacitatPodmienkyFiltra(filter.FilterID.Value).Single();
            Assert.Equal((podmienka.FilterPodmienkaID, "Elektráreň", DruhObratu.TPaInkaso), (ulozenaPodmienka.FilterPodmienkaID, ulozenaPodmienka.Format, ulozenaPodmienka.DruhObratu));

            // Deletion runs from condition to filter to group, and then every list is empty.
            Layer.FilterPodmienkaVymazat(podmienka.FilterPodmienkaID.Value);
            Layer.FilterVymazat(filter.FilterID.Value);
            Layer.SkupinyFiltrovVymazat(skupina.SkupinaFiltrovID.Value);
            Assert.Empty(Layer.NacitatPodmienkyFiltra(filter.FilterID.Value));
            Assert.Empty(Layer.NacitatFiltre());
            Assert.Empty(Layer.NacitatSkupinyFiltrov());
        }

        [Fact]
        public void Nastavenia_KlucBezOhladuNaVelkostPismen_NullVymaze()
        {
            // Keys match regardless of case, so the second call overwrites the first, and the int
            // 12 reads back as "12". Setting null removes the key.
            Layer.NastavitHodnotuNastavenia("Mena", "EUR");
            Layer.NastavitHodnotuNastavenia("MENA", 12);

            Assert.Equal("12", Layer.DajHodnotuNastavenia("mena"));
            Assert.True(Layer.ExistujeNastavenie("mEnA"));
            Layer.NastavitHodnotuNastavenia("mena", null);
            Assert.False(Layer.ExistujeNastavenie("Mena"));
            Assert.Null(Layer.DajHodnotuNastavenia("Mena"));
        }
    }
}
