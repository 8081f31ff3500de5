/*
 * Reads and writes named settings through Layer, and exposes the database structure version as an
 * int.
 */
namespace EvidenciaUctov.DB
{
    using EvidenciaUctov.Utils;

    public static class Nastavenia
    {
        internal const string KeyDBVerzia = "DBVerzia";
        internal const string VynimkaPrazdnyKluc = "Interná chyba: Kľúč nesmie byť prázdny!";

        /// <summary> Verzia struktúry databázy </summary>
        public static int DBVerzia
        {
            // A setting that is missing reads as 0, so a new database counts as version 0.
            get { return DajIntHodnotu(KeyDBVerzia) ?? 0; }
            set { NastavitHodnotu(KeyDBVerzia, value); }
        }

        private static int? DajIntHodnotu(string kluc)
        {
            var hodnota = Layer.DajHodnotuNastavenia(kluc);
            // Null from Layer stays null instead of going through ToInt, so the caller's ?? can
            // supply the default.
            return hodnota == null ? (int?)null : hodnota.ToInt();
        }

        private static void NastavitHodnotu(string kluc, object hodnota)
        {
            Layer.NastavitHodnotuNastavenia(kluc, hodnota);
        }
    }
}
