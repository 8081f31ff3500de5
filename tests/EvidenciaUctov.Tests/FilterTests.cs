/*
 * Checks that for each operator FilterCislo supports, the SQL operator PolozkaFiltra gives equals
 * the Description text of that operator.
 */
using EvidenciaUctov.Utils;
using Xunit;

namespace EvidenciaUctov.Tests
{
    public class FilterTests
    {
        [Fact]
        public void OperatoryCisla_PopisJeOperatorSql()
        {
            foreach (var operatorHodnot in new FilterCislo().DajZoznamPodporovanychOperatorov())
            {
                Assert.Equal(PolozkaFiltra.SqlOperatorHodnot(operatorHodnot), EnumUtils.Description(operatorHodnot));
            }
        }
    }
}
