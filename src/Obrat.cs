/*
 * Holds one account movement as a value type. The constructor stores the amount converted to euros
 * by PohybySubor.DajCiastkuVEurach and keeps the original currency in Mena. ToString formats a
 * fixed-width line for display.
 */
using System;
using EvidenciaUctov.Utils;

namespace EvidenciaUctov
{
    public struct Obrat
    {
        internal int? ObratID;
        internal Boolean Ignorovat;
        public String Identifikator;
        public DateTime Datum;
        public String Poznamka;
        public DruhObratu DruhObratu;
        public double Ciastka;
        public PenaznaMena Mena;

        public Obrat(String identifikator, DateTime datum, String poznamka, DruhObratu druhObratu, double ciastka, PenaznaMena mena, Boolean ignorovat = false, int? obratID = null)
        {
            this.Identifikator = identifikator;
            this.Datum = datum;
            this.Poznamka = poznamka;
            this.DruhObratu = druhObratu;
            // Ciastka keeps only the converted euro amount, so ToString shows that value,
            // formatted with the current culture's currency pattern.
            this.Ciastka = PohybySubor.DajCiastkuVEurach(ciastka, mena);
            this.Mena = mena;
            this.Ignorovat = ignorovat;
            this.ObratID = obratID;
        }

        public override String ToString()
        {
            // A star marks entries that are not ignored; for ignored ones PadRight(1) turns the
            // empty symbol into one space, so the columns stay aligned.
            String ignorovatSymbol = this.Ignorovat ? String.Empty : "*";
            return ignorovatSymbol.PadRight(1) + " " + this.Datum.ToShortDateString().PadLeft(13) + " " + this.Ciastka.ToString("C2").PadLeft(12) + " " + this.DruhObratu.Description().PadRight(16) + " " + this.Poznamka;
        }
    }
}
