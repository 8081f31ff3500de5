/*
 * Models row filters that turn into SQL condition text. Each PolozkaFiltra pairs a column with an
 * operator and a value, checks itself with JeValidny and renders itself with DajSql. FilterCislo
 * and FilterRetazec decide which operators they accept and how the value is written. Filter chains
 * a main condition with further ones, each tagged AND or OR. The whole structure can be stored
 * with XmlSerializer through the XmlInclude attributes and SerializableDictionary.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;
using EvidenciaUctov.Utils;

namespace EvidenciaUctov
{
    /// <summary>
    /// XmlInclude lets XmlSerializer write and read FilterCislo and FilterRetazec where only the
    /// abstract type is declared, such as HlavnyFilter and the dictionary keys.
    /// </summary>
    [XmlInclude(typeof(FilterCislo))]
    [XmlInclude(typeof(FilterRetazec))]
    [Serializable()]
    public abstract class PolozkaFiltra //jedna polozka filtra napr. Čiastka rovný... alebo Popis obsahuje....
    {
        public string Stlpec; // DB pole, napr. Ciastka
        public OperatorHodnot Operator; // napr. Obsahuje
        public Object Hodnota;
        /// <summary>
        /// Because this field is not public, XmlSerializer skips it. A filter read back from XML
        /// has no Text, so its ToString falls back to the full type name.
        /// </summary>
        protected string Text;

        public abstract OperatorHodnot[] DajZoznamPodporovanychOperatorov();

        public virtual string DajSql()
        {
            if (!JeValidny())
            {
                throw new Exception("Chybný filter!");
            }

            // Obsahuje becomes a LIKE pattern with apostrophes doubled, so the value it's on
            // Poznamka gives Poznamka LIKE '%it''s%'.
            if (Operator == OperatorHodnot.Obsahuje)
            {
                return string.Format("{0} LIKE '%{1}%'", Stlpec, Hodnota.ToString().Replace("'", "''"));
            }

            // Other operators go through SqlOperatorHodnot and the subclass's DajSqlHodnotu,
            // giving text such as Ciastka >= 12.5.
            return string.Format("{0} {1} {2}", Stlpec, SqlOperatorHodnot(Operator), DajSqlHodnotu());
        }

        public virtual bool JeValidny()
        {
            // Ziaden passes only if a subclass lists it among its supported operators.
            return (Hodnota != null && DajZoznamPodporovanychOperatorov().Contains(Operator));
        }

        public virtual string DajSqlHodnotu()
        {
            return Hodnota.ToString();
        }

        public static string SqlOperatorHodnot(OperatorHodnot operatorHodnot)
        {
            switch (operatorHodnot)
            {
                case OperatorHodnot.Mensi:
                    return "<";
                case OperatorHodnot.MensiAleboRovny:
                    return "<=";
                case OperatorHodnot.Rovny:
                    return "=";
                case OperatorHodnot.VacsiAleboRobny:
                    return ">=";
                case OperatorHodnot.Vacsi:
                    return ">";
            }
            // Any operator without a case lands here, Obsahuje included. DajSql never passes
            // Obsahuje here, because it handles that operator first.
            throw new NotSupportedException(operatorHodnot.ToString());
        }

        public override string ToString()
        {
            if (!string.IsNullOrEmpty(Text))
            {
                return Text;
            }

            return base.ToString();
        }
    }

    [Serializable()]
    public class FilterCislo : PolozkaFiltra
    {
        public FilterCislo()
        {
        }

        public FilterCislo(string text, string stlpec)
        {
            this.Text = text;
            this.Stlpec = stlpec;
        }

        public override OperatorHodnot[] DajZoznamPodporovanychOperatorov()
        {
            // The supported set is whatever EnumUtils.GetEnumList returns when given the default
            // value and Obsahuje. The dialog offers exactly that set, and JeValidny accepts
            // exactly that set.
            return EnumUtils.GetEnumList<OperatorHodnot>(default(OperatorHodnot), OperatorHodnot.Obsahuje).ToArray();
        }

        public override bool JeValidny()
        {
            double tmp;
            // The short-circuit keeps TryParse from running on a null Hodnota. Parsing uses the
            // current culture, as DajSqlHodnotu does.
            return base.JeValidny() && double.TryParse(this.Hodnota.ToString(), out tmp);
        }

        public override string DajSqlHodnotu()
        {
            // The value is read in the user's culture, as JeValidny reads it, and written with the
            // decimal point SQL needs, so "12,5" becomes 12.5.
            return double.Parse(this.Hodnota.ToString()).ToString(CultureInfo.InvariantCulture);
        }
    }

    [Serializable()]
    public class FilterRetazec : PolozkaFiltra
    {
        public FilterRetazec()
        {
        }

        public FilterRetazec(string text, string stlpec)
        {
            this.Text = text;
            this.Stlpec = stlpec;
        }

        public override OperatorHodnot[] DajZoznamPodporovanychOperatorov()
        {
            // Only Obsahuje is supported, so a valid text filter always takes the LIKE branch of
            // DajSql.
            return new OperatorHodnot[] { OperatorHodnot.Obsahuje };
        }

        public override string DajSqlHodnotu()
        {
            // Wraps the text in quotes and doubles apostrophes, so it's becomes 'it''s'.
            return "'" + Hodnota.ToString().Replace("'", "''") + "'";
        }
    }

    [Serializable()]
    public sealed class Filter
    {
        public PolozkaFiltra HlavnyFilter;
        public SerializableDictionary<PolozkaFiltra, LogickyOperator> Filtre = new SerializableDictionary<PolozkaFiltra, LogickyOperator>();

        public Filter()
        {
        }

        public Filter(PolozkaFiltra hlavnyFilter)
        {
            HlavnyFilter = hlavnyFilter;
        }

        public string DajSql()
        {
            // Conditions are appended left to right, each added one in parentheses, for example
            // Ciastka > 100 AND (Poznamka LIKE '%x%'). A null HlavnyFilter or any invalid part
            // throws.
            var sql = HlavnyFilter.DajSql();

            foreach (var filter in this.Filtre.Keys)
            {
                sql = string.Format("{0} {1} ({2})", sql, SqlLogickyOperator(Filtre[filter]), filter.DajSql());
            }
            return sql;
        }

        public static string SqlLogickyOperator(LogickyOperator logickyOperator)
        {
            switch (logickyOperator)
            {
                case LogickyOperator.And:
                    return "AND";
                case LogickyOperator.Or:
                    return "OR";
            }
            // Any value without a case throws, Ziaden included, so every added condition needs And
            // or Or.
            throw new NotSupportedException(logickyOperator.ToString());
        }

        public void Pridat(PolozkaFiltra filter, LogickyOperator logickyOperator)
        {
            // Dictionary.Add throws if the same filter object is added twice. Keys compare by
            // reference, so two separately built filters with equal fields can both be added.
            this.Filtre.Add(filter, logickyOperator);
        }
    }

    public class FilterObdobie
    {
        public int? Rok;
        public int[] Mesiace;
    }
}
