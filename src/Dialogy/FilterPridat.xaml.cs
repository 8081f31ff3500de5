/*
 * Two small modal dialogs for building filter conditions. FilterPridat lets the user pick a column
 * filter, then an operator from that filter's own supported list, then a value. Reading Filter
 * after OK fills in the chosen filter and checks it with JeValidny. FilterLogickyOperator picks a
 * LogickyOperator, the kind of value Filter.Pridat takes with each further condition.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using EvidenciaUctov.Dialogy;
using EvidenciaUctov.Utils;

namespace EvidenciaUctov.Dialogy
{
    public partial class FilterPridat : Window
    {
        /// <summary>
        /// There is one instance per column offered. The Filter getter fills and returns the
        /// selected instance itself, not a copy.
        /// </summary>
        private readonly List<PolozkaFiltra> Filtre = new List<PolozkaFiltra>()
        {
            new FilterCislo("Čiastka", "Ciastka"),
            new FilterRetazec("Popis", "Poznamka"),
        };

        public FilterPridat()
        {
            InitializeComponent();
            Utils.Inicializovat(this, null);

            ComboBoxFilter.ItemsSource = Filtre;
        }

        /// <summary>
        /// Throws when no filter is chosen or the value fails JeValidny, for example "abc" for
        /// Čiastka, or a text filter with no operator picked.
        /// </summary>
        public PolozkaFiltra Filter
        {
            get
            {
                var filter = ComboBoxFilter.SelectedValue as PolozkaFiltra;
                if (filter != null)
                {
                    filter.Operator = this.OperatorHodnot;
                    filter.Hodnota = TextBoxHodnota.Text;
                    if (filter.JeValidny())
                    {
                        return filter;
                    }
                }
                throw new Exception("Chybne nakonfigurovaný filter!");
            }
        }

        public OperatorHodnot OperatorHodnot
        {
            get
            {
                // With nothing selected the result is Ziaden, which JeValidny rejects unless the
                // filter lists it as supported.
                if (ComboBoxOperator.SelectedIndex >= 0)
                {
                    return ComboBoxOperator.SelectedValue.GetEnumValue<OperatorHodnot>();
                }
                return OperatorHodnot.Ziaden;
            }
            set
            {
                ComboBoxOperator.SetEnumDictionaryListValue<OperatorHodnot>(value);
            }
        }

        private void ComboBoxFilter_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var filter = ComboBoxFilter.SelectedValue as PolozkaFiltra;

            // Each filter supplies its own operator list, so choosing Popis offers only Obsahuje.
            // Clearing the filter empties the operator list.
            ComboBoxOperator.ItemsSource = (filter == null) ? null : EnumUtils.GetEnumDictionaryListFromArray<OperatorHodnot>(filter.DajZoznamPodporovanychOperatorov());
        }

        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            // Closes with success without any checks; validation happens only when the caller
            // reads Filter.
            DialogResult = true;
        }
    }

    public partial class FilterLogickyOperator : Window
    {
        public FilterLogickyOperator()
        {
            InitializeComponent();
            Utils.Inicializovat(this, null);

            ComboBoxOperator.ItemsSource = EnumUtils.GetEnumDictionaryList<LogickyOperator>(default(LogickyOperator));
        }

        public LogickyOperator Operator
        {
            get
            {
                if (ComboBoxOperator.SelectedIndex >= 0)
                {
                    return ComboBoxOperator.SelectedValue.GetEnumValue<LogickyOperator>();
                }
                return LogickyOperator.Ziaden;
            }
            set
            {
                ComboBoxOperator.SetEnumDictionaryListValue<LogickyOperator>(value);
            }
        }

        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
