/*
 * Plain records for filters, their conditions and filter groups, each with a ToString that gives
 * its display text. The ID fields are internal, so only code in this assembly sets them.
 */
using System.Collections.Generic;

namespace EvidenciaUctov
{
    public class MesacnaStatistikaFilter
    {
        internal int? FilterID;

        public string Popis;
        public bool Ignorovat;
        public int? SkupinaFiltrovID;

        public override string ToString()
        {
            // A record that is not ignored gets a leading star and an ignored one gets a space, so
            // the text lines up: "* Nájom" versus "  Nájom".
            string ignorovatSymbol = Ignorovat ? string.Empty : "*";
            return ignorovatSymbol.PadRight(1) + " " + Popis;
        }
    }

    public class MesacnaStatistikaFilterPodmienka
    {
        internal int? FilterPodmienkaID;
        internal int FilterID;

        public string Format;
        public DruhObratu DruhObratu;
        /// <summary>
        /// Every new condition starts with true, and the constructor leaves it unchanged.
        /// </summary>
        public bool JeVydaj = true;

        public MesacnaStatistikaFilterPodmienka(string format, int filterID, DruhObratu druhObratu)
        {
            this.Format = format;
            this.FilterID = filterID;
            this.DruhObratu = druhObratu;
        }

        public override string ToString()
        {
            // Joins Format and the DruhObratu name followed by " obraty", separated by ", ".
            return Utils.StringUtils.ToDelimitedString(new List<string>() { this.Format, this.DruhObratu.ToString() + " obraty" }, ", ", true);
        }
    }

    public class SkupinaFiltrovMesacnejStatistiky
    {
        internal int? SkupinaFiltrovID;

        public string Popis;

        public SkupinaFiltrovMesacnejStatistiky(string popis)
        {
            Popis = popis;
        }

        public override string ToString()
        {
            return Popis;
        }
    }
}
