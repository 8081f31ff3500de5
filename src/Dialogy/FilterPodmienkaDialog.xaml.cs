/*
 * Modal dialog that creates or edits one monthly-statistics filter condition, which is a format
 * text plus a turnover kind. EditovatZaznam drives it: Nacitat fills the fields, the window is
 * shown, and after OK, Zapisat builds a new object that is saved while the application is locked.
 */
using System.Windows;
using EvidenciaUctov.DB;
using EvidenciaUctov.Submoduly;
using EvidenciaUctov.Utils;

namespace EvidenciaUctov.Dialogy
{
    public partial class FilterPodmienkaDialog : Window
    {
        private readonly int filterID;
        private readonly int? filterPodmienkaID;

        public FilterPodmienkaDialog(int? filterPodmienkaID, int filterID)
        {
            InitializeComponent();
            Utils.Inicializovat(this, TextBoxFormat);
            this.filterID = filterID;
            this.filterPodmienkaID = filterPodmienkaID;

            // Irelevantne is left out of the choices, so it can never be picked here.
            ComboBoxDruhObratu.ItemsSource = EnumUtils.GetEnumDictionaryList(DruhObratu.Irelevantne);
        }

        public DruhObratu ZvolenyDruhObratu
        {
            get
            {
                // With nothing selected, the getter returns Neznamy instead of reading a null
                // SelectedValue.
                if (ComboBoxDruhObratu.SelectedIndex < 0)
                {
                    return DruhObratu.Neznamy;
                }
                return ComboBoxDruhObratu.SelectedValue.GetEnumValue<DruhObratu>();
            }
            set
            {
                ComboBoxDruhObratu.SetEnumDictionaryListValue(value);
            }
        }

        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the modal window and makes ShowDialog return true.
            this.DialogResult = true;
        }

        protected MesacnaStatistikaFilterPodmienka Zapisat()
        {
            // The original FilterPodmienkaID is carried over, so it stays null for a new
            // condition.
            return new MesacnaStatistikaFilterPodmienka(TextBoxFormat.Text, filterID, ZvolenyDruhObratu)
            {
                FilterPodmienkaID = this.filterPodmienkaID
            };
        }

        protected void Nacitat(MesacnaStatistikaFilterPodmienka data)
        {
            if (data == null)
            {
                return;
            }

            TextBoxFormat.Text = data.Format;
            ZvolenyDruhObratu = data.DruhObratu;
        }

        public static int? NovyZaznam(int filterID)
        {
            return EditovatZaznam(null, filterID);
        }

        public static int? EditovatZaznam(MesacnaStatistikaFilterPodmienka data, int filterID)
        {
            // A null data means a new record, so the dialog gets a null condition ID and Nacitat
            // leaves the fields empty.
            FilterPodmienkaDialog diag = new FilterPodmienkaDialog(data?.FilterPodmienkaID, filterID);
            diag.Nacitat(data);

            if (diag.ShowDialog() == true)
            {
                App.Uzamknut();
                try
                {
                    data = diag.Zapisat();

                    // An empty format is not saved, and the method falls through to return null,
                    // the same result as cancelling.
                    if (string.IsNullOrEmpty(data.Format) == false)
                    {
                        Layer.FilterPodmienkaUlozit(data);
                        // The returned value is the saved condition's ID.
                        return data.FilterPodmienkaID;
                    }
                }
                finally
                {
                    // The unlock runs in finally, so an exception while saving does not leave the
                    // application locked.
                    App.Odomknut();
                }
            }
            return null;
        }
    }
}
