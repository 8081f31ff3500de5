/*
 * Maps a bank to the parser for its movement files; only Slsp has one, and any other bank raises
 * NotSupportedException.
 */
using System;
using System.Security.Cryptography;
using EvidenciaUctov.Utils;

namespace EvidenciaUctov
{
    public static class PohybyUtils
    {
        public static PohybySubor VytvoritParserPohybu(this Banka banka)
        {
            switch (banka)
            {
                case Banka.Slsp: return new EvidenciaUctov.Banky.PohybySuborSlsp();
                default: throw new NotSupportedException("Interná chyba: Neexistuje parser pre banku: " + banka.ToString());
            }
        }
    }
}
