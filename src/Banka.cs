namespace EvidenciaUctov
{
    /// <summary>
    /// Banks with an import parser; every value here needs a matching case in VytvoritParserPohybu.
    /// </summary>
    public enum Banka
    {
        Slsp
    }
}
