/*
 * Holds an account's name, bank and number. ToString shows the name followed by the Banka value's
 * description in brackets, as in "Name [bank description]".
 */
using EvidenciaUctov.Utils;

namespace EvidenciaUctov
{
    public class Ucet
    {
        internal int? UcetID;

        public string Nazov;
        public Banka Banka;
        public string CisloUctu;

        public Ucet(string nazov, Banka banka, string cisloUctu)
        {
            this.Nazov = nazov;
            this.Banka = banka;
            this.CisloUctu = cisloUctu;
        }

        public override string ToString()
        {
            return string.Format("{0} [{1}]", Nazov, EnumUtils.Description(this.Banka));
        }
    }
}
