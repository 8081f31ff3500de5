/*
 * Turns one semicolon-separated line of a bank statement into an Obrat, so the base PohybySubor
 * can read the file one line at a time. ParsujVetu splits the line and reads the type-of-movement
 * text first. From it, DajDruhObratu derives the kind and CezInternet decides whether it is an
 * electronic order. Those two values then choose the column the date comes from and the columns
 * that are joined into the note. The currency code and the amount are read from fixed columns.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace EvidenciaUctov.Banky
{
    public class PohybySuborSlsp : PohybySubor
    {
        /// <summary>
        /// Zero-based column positions after splitting a record on ';'. The highest index read is
        /// 22, which is why ParsujVetu demands at least 23 fields.
        /// </summary>
        private const int IndexStlpcaDatumSpracovania = 0;
        private const int IndexStlpcaFinancnaMena = 8;
        private const int IndexStlpcaRozsirenyPopisInkaso = 6;
        private const int IndexStlpcaCiastka = 7;
        private const int IndexStlpcaTypObratu = 11;
        private const int IndexStlpcaRozsirenyPopisPlatba1 = 16;
        private const int IndexStlpcaRozsirenyPopisPlatba2 = 18;
        private const int IndexStlpcaRozsirenyPoznamka = 19;
        private const int IndexStlpcaRozsirenyPopisTP = 22;
        private const int IndexStlpcaDatumTransakcie = 22;

        /// <summary>
        /// Classifies by substrings of the lower-cased description. Branches are tried in order and
        /// the first match wins, so "poplatok za výber" becomes Vyber, not Poplatok. Null, empty or
        /// unmatched text throws NotSupportedException, which stops parsing of the whole record.
        /// </summary>
        private static DruhObratu DajDruhObratu(string popis)
        {
            if (!string.IsNullOrEmpty(popis))
            {
                popis = popis.ToLower();

                if (popis.Contains("trvalý príkaz") || popis.Contains("inkaso") || popis == "debetné transakcie-úvery")
                {
                    return DruhObratu.TPaInkaso;
                }
                else if (popis.Contains("výber"))
                {
                    return DruhObratu.Vyber;
                }
                else if (popis.Contains("poplatok") || popis.Contains("popl."))
                {
                    return DruhObratu.Poplatok;
                }
                else if (popis.Contains("platba") || popis.Contains("prevod") || popis.Contains("príkaz cez telebanking") || popis.Contains("príkaz na úhradu"))
                {
                    return DruhObratu.Platba;
                }
                else if (popis.Contains("úrok"))
                {
                    return DruhObratu.Urok;
                }
                else if (popis.Contains("daň"))
                {
                    return DruhObratu.Dan;
                }
                else if (popis.Contains("vklad"))
                {
                    return DruhObratu.Vklad;
                }
                else if (popis.Contains("zruš.trvalého"))
                {
                    return DruhObratu.Irelevantne;
                }
            }

            throw new NotSupportedException("Neznámy druh obratu: " + popis);
        }

        /// <summary>
        /// Matches the currency code without regard to case. Only EUR and SKK are accepted;
        /// anything else, empty included, throws.
        /// </summary>
        private static PenaznaMena DajPenaznuMenu(string hodnota)
        {
            if (!string.IsNullOrEmpty(hodnota))
            {
                switch (hodnota.ToLower())
                {
                    case "eur":
                        return PenaznaMena.Euro;
                    case "skk":
                        return PenaznaMena.Skk;
                }
            }

            throw new NotSupportedException("Neznámy peňažná mena: " + hodnota);
        }

        /// <summary>
        /// A description that mentions telebanking counts as an electronic order; null or empty
        /// gives false.
        /// </summary>
        private static bool CezInternet(string popis)
        {
            if (string.IsNullOrEmpty(popis))
            {
                return false;
            }

            popis = popis.ToLower();

            return popis.Contains("telebanking");
        }

        /// <summary>
        /// The listed kinds, and electronic orders of any other kind, take the processing date from
        /// column 0; the rest take column 22. ParsujVetu falls back to column 0 when the chosen
        /// value is not a date.
        /// </summary>
        private static int DajIndexStlpcaDatumu(DruhObratu druhObratu, bool jeElektronicky)
        {
            switch (druhObratu)
            {
                case DruhObratu.TPaInkaso:
                case DruhObratu.Poplatok:
                case DruhObratu.Vklad:
                case DruhObratu.Urok:
                case DruhObratu.Dan:
                    return IndexStlpcaDatumSpracovania;

                default:
                    if (jeElektronicky)
                    {
                        return IndexStlpcaDatumSpracovania;
                    }
                    else
                    {
                        return IndexStlpcaDatumTransakcie;
                    }
            }
        }

        /// <summary>
        /// Returns the columns whose values make up the note, always starting with column 19. An
        /// electronic payment gives 19, 22, 16, 18; a standing order or direct debit gives 19, 6,
        /// 22; any other kind gives 19, 18. The method is virtual, so a derived reader can choose
        /// other columns.
        /// </summary>
        protected virtual int[] DajIndexStlpcaRozsrirenaPoznamka(DruhObratu druhObratu, bool jeElektronicky)
        {
            var zoznam = new List<int>();

            zoznam.Add(IndexStlpcaRozsirenyPoznamka);

            if (druhObratu == DruhObratu.Platba)
            {
                if (jeElektronicky)
                {
                    zoznam.Add(IndexStlpcaDatumTransakcie);
                }

                zoznam.Add(IndexStlpcaRozsirenyPopisPlatba1);
                zoznam.Add(IndexStlpcaRozsirenyPopisPlatba2);
            }
            else if (druhObratu == DruhObratu.TPaInkaso)
            {
                zoznam.Add(IndexStlpcaRozsirenyPopisInkaso);
                zoznam.Add(IndexStlpcaDatumTransakcie);
            }
            else
            {
                zoznam.Add(IndexStlpcaRozsirenyPopisPlatba2);
            }

            return zoznam.ToArray();
        }

        public override Obrat ParsujVetu(string veta)
        {
            var udaje = veta.Split(';');

            if (udaje == null || udaje.Length < 23)
            {
                throw new NotSupportedException("Neznámy formát záznamu!");
            }

            var druhObratu = DajDruhObratu(udaje[IndexStlpcaTypObratu]);
            var jeElektronicky = CezInternet(udaje[IndexStlpcaTypObratu]);
            var datum = udaje[DajIndexStlpcaDatumu(druhObratu, jeElektronicky)];
            // An empty or unparsable date in the chosen column is replaced by the processing date.
            datum = string.IsNullOrEmpty(datum) || !Utils.StringUtils.IsDateTime(datum) ? udaje[IndexStlpcaDatumSpracovania] : datum;

            var rozsirenaPoznamkaArrayString = new List<string>(DajIndexStlpcaRozsrirenaPoznamka(druhObratu, jeElektronicky).Select(item => udaje[item]));
            // Empty columns are skipped. With columns 19 = "A", 22 = "", 16 = "B" and 18 = "", the
            // note is "A, B" and the description becomes "<type> (A, B)". When all of them are
            // empty, no parentheses are added.
            var rozsirenaPoznamka = string.Join(", ", rozsirenaPoznamkaArrayString.Where(item => !string.IsNullOrEmpty(item)).ToArray());

            // The identifier is the MD5 of the raw line, so two identical lines get the same
            // identifier. The amount is stored as its absolute value, so direction is carried only
            // by the kind.
            return new Obrat(
                Utils.HashUtils.ToMd5(veta),
                OverHodnotu<DateTime>(datum, "Dátum"),
                udaje[IndexStlpcaTypObratu] + (string.IsNullOrEmpty(rozsirenaPoznamka) ? string.Empty : " (" + rozsirenaPoznamka.Trim() + ")"),
                druhObratu,
                Math.Abs(OverHodnotu<double>(udaje[IndexStlpcaCiastka], "Čiastka")),
                DajPenaznuMenu(udaje[IndexStlpcaFinancnaMena]),
                false);
        }
    }
}
