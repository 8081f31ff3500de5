/*
 * Collects a period filter from a year box, twelve month check boxes and an all-months box. On
 * creation the current year and all months are selected. Clicking the all-months box sets every
 * month to its state. Clicking a month recomputes the all-months box while a flag is held, and the
 * all-months handler returns early while that flag is set. DajFilter checks the year and returns
 * it with the checked months numbered 1 to 12.
 */
namespace EvidenciaUctov.Submoduly
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using Utils;

    public partial class FilterControl : UserControl
    {
        /// <summary>
        /// Order matters: index i is month i + 1 in DajFilter, so the list must run January to
        /// December.
        /// </summary>
        private readonly List<CheckBox> checkboxyMesiacov;
        private bool checkboxyMesiacovUzamknute;

        public FilterControl()
        {
            InitializeComponent();
            checkboxyMesiacov = new List<CheckBox>
            {
                CheckBoxJanuar, CheckBoxFebruar, CheckBoxMarec, CheckBoxApril, CheckBoxMaj,
                CheckBoxJun, CheckBoxJul, CheckBoxAugust, CheckBoxSeptember, CheckBoxOktober, CheckBoxNovember, CheckBoxDecember
            };
            Inicializovat();
        }

        private void CheckBoxVsetkyMesiace_Click(object sender, RoutedEventArgs e)
        {
            if (checkboxyMesiacovUzamknute)
            {
                return;
            }

            var checkBoxVsetkyMesiace = sender as CheckBox;
            // A null (indeterminate) state counts as unchecked.
            ChecknutMesiace(checkBoxVsetkyMesiace.IsChecked ?? false);
        }

        private void CheckBoxMesiac_Click(object sender, RoutedEventArgs e)
        {
            this.checkboxyMesiacovUzamknute = true;

            try
            {
                var checkBoxMesiac = sender as CheckBox;
                if (checkBoxMesiac.IsChecked ?? false)
                {
                    // The all-months box is ticked only when all 12 months are checked; unchecking
                    // any month clears it.
                    CheckBoxVsetkyMesiace.IsChecked = checkboxyMesiacov.FindAll(item => item.IsChecked ?? false).Count == 12;
                }
                else
                {
                    CheckBoxVsetkyMesiace.IsChecked = false;
                }
            }
            finally
            {
                // Cleared in finally so an exception cannot leave the all-months handler blocked.
                this.checkboxyMesiacovUzamknute = false;
            }
        }

        public FilterObdobie DajFilter()
        {
            // An empty year is accepted and passed through ToInt. A non-integer year queues focus
            // back to the box and throws.
            if (!string.IsNullOrEmpty(TextBoxRok.Text) && !TextBoxRok.Text.IsInt())
            {
                this.Dispatcher.Focus(TextBoxRok);
                throw new Exception("Chybný rok!");
            }
            
            var mesiace = new List<int>();
            for (var i = 0; i < 12; i++)
            {
                if (this.checkboxyMesiacov[i].IsChecked ?? false)
                {
                    // Months are 1-based, so checking only March and December gives [3, 12].
                    mesiace.Add(i + 1);
                }
            }

            return new FilterObdobie
            {
                Rok = this.TextBoxRok.Text.ToInt(),
                Mesiace = mesiace.ToArray()
            };
        }

        private void ChecknutMesiace(bool hodnota)
        {
            this.checkboxyMesiacov.ForEach(item => item.IsChecked = hodnota);
        }

        private void Inicializovat()
        {
            this.TextBoxRok.Text = DateTime.Now.Year.ToString();
            this.CheckBoxVsetkyMesiace.IsChecked = true;
            this.ChecknutMesiace(true);
        }
    }
}
