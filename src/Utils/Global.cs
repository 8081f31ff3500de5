/*
 * Shared defaults: the sk-SK culture, and the encoding the code-pages provider returns for code
 * page 0, or Encoding.Default when it returns none.
 */
using System.Text;

namespace EvidenciaUctov.Utils
{
    public static class Global
    {
        public static System.Globalization.CultureInfo DefaultCulture = new System.Globalization.CultureInfo("sk-SK");

        public static Encoding DefaultEncoding = CodePagesEncodingProvider.Instance.GetEncoding(0) ?? Encoding.Default;
    }
}
