using System.ComponentModel;

namespace EvidenciaUctov
{
    /// <summary>
    /// Zero is Neznama, so an unset field reads as an unknown bank.
    /// </summary>
    public enum Banka
    {
        Neznama = 0,
        Slsp = 1
    }

    public enum DruhObratu
    {
        /// <summary>
        /// Zero is labelled "Všetky", so the default value means all kinds rather than an unknown
        /// one.
        /// </summary>
        [Description("Všetky")] Neznamy = 0,
        [Description("Výber")] Vyber = 1,
        [Description("Platba / Prevod")] Platba = 2,
        [Description("TP / Inkaso")] TPaInkaso = 3,
        Poplatok = 4,
        Vklad = 5,
        [Description("Úrok")] Urok = 6,
        [Description("Daň")] Dan = 7,
        Irelevantne = 8
    }

    /// <summary>
    /// Druh logického operátora.
    /// </summary>
    public enum LogickyOperator
    {
        /// <summary>
        /// Žiaden operátor (prvý v zozname podmienok).
        /// </summary>
        Ziaden = 0,

        /// <summary>
        /// Logický súčin.
        /// </summary>
        [Description("A súčastne")] And = 1,

        /// <summary>
        /// Logický súčet.
        /// </summary>
        [Description("Alebo")] Or = 2
    }

    /// <summary>
    /// Druh operátora, ktorý sa používa pri porovnávaní hodnot - napríklad pri filtrovaní obratov.
    /// </summary>
    public enum OperatorHodnot
    {
        /// <summary>
        /// Operátor nie je definovaný - napríklad nie je vybraný.
        /// </summary>
        Ziaden = 0,

        /// <summary>
        /// Operátor "Menší".
        /// </summary>
        [Description("<")] Mensi = 1,

        /// <summary>
        /// Operátor "Menší alebo rovný".
        /// </summary>
        [Description("<=")] MensiAleboRovny = 2,

        /// <summary>
        /// Operátor "Rovný".
        /// </summary>
        [Description("=")] Rovny = 3,

        /// <summary>
        /// Operátor "Väčší alebo rovný".
        /// </summary>
        [Description(">=")] VacsiAleboRobny = 4,

        /// <summary>
        /// Operátor "Väčší".
        /// </summary>
        [Description(">")] Vacsi = 5,
        /// <summary>
        /// Unlike the other operators, this is labelled with a word instead of a symbol.
        /// </summary>
        [Description("Obsahuje")] Obsahuje = 6
    }

    /// <summary>
    /// Definuje, z akej meny sú prevádzané sumy.
    /// </summary>
    public enum PenaznaMena
    {
        /// <summary>
        /// Neznáma mena.
        /// </summary>
        Neznama = 0,

        /// <summary>
        /// Mena = euro.
        /// </summary>
        Euro = 1,

        /// <summary>
        /// Mena = Slovenská koruna.
        /// </summary>
        Skk = 2
    }
}
