/*
 * A toolbar that shows only the buttons a host listens to. Each public event has its own add and
 * remove accessors that store the handler in a private delegate field and then call
 * AktivovatTlacidla. AktivovatTlacidla sets each button's visibility from whether its field holds
 * any handler. Each button click forwards its sender and arguments to its field when a handler is
 * set. The constructor runs AktivovatTlacidla before any host can subscribe, so buttons start in
 * their no-handler state; in design mode their visibility is left as laid out.
 */
using System.Windows;
using System.ComponentModel;
using System.Windows.Controls;
using EvidenciaUctov.Utils;

namespace EvidenciaUctov.Submoduly
{
    public partial class ToolbarMainControl
    {
        public ToolbarMainControl()
        {
            InitializeComponent();
            AktivovatTlacidla();
        }

        /// <summary>
        /// Udalosť kliku na tlačidlo Pridať účet
        /// </summary>
        public event RoutedEventHandler ClickPridatUcet
        {
            // The visibility is checked again after each change, so the button updates as soon as
            // the first handler is added. Removing the last handler sets the field back to null,
            // and the button returns to its no-handler state.
            add { clickPridatUcet += value; AktivovatTlacidla(); }
            remove { clickPridatUcet -= value; AktivovatTlacidla(); }
        }

        /// <summary>
        /// Udalosť kliku na tlačidlo Refresh
        /// </summary>
        public event RoutedEventHandler ClickRefresh
        {
            add { clickRefresh += value; AktivovatTlacidla(); }
            remove { clickRefresh -= value; AktivovatTlacidla(); }
        }

        /// <summary>
        /// Udalosť kliku na tlačidlo Ignorovať
        /// </summary>
        public event RoutedEventHandler ClickIgnorovat
        {
            add { clickIgnorovat += value; AktivovatTlacidla(); }
            remove { clickIgnorovat -= value; AktivovatTlacidla(); }
        }

        /// <summary>
        /// Udalosť kliku na tlačidlo Vymazať
        /// </summary>
        public event RoutedEventHandler ClickVymazat
        {
            add { clickVymazat += value; AktivovatTlacidla(); }
            remove { clickVymazat -= value; AktivovatTlacidla(); }
        }

        /// <summary>
        /// Udalosť kliku na tlačidlo Importovať
        /// </summary>
        public event RoutedEventHandler ClickImportovat
        {
            add { clickImportovat += value; AktivovatTlacidla(); }
            remove { clickImportovat -= value; AktivovatTlacidla(); }
        }

        /// <summary>
        /// Udalosť kliku na tlačidlo Hľadať
        /// </summary>
        public event RoutedEventHandler ClickHladat
        {
            add { clickHladat += value; AktivovatTlacidla(); }
            remove { clickHladat -= value; AktivovatTlacidla(); }
        }

        /// <summary>
        /// Shared handler for the buttons' IsEnabledChanged; the work is done by
        /// WpfUtils.ButtonIsEnabledChanged.
        /// </summary>
        private void Button_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            WpfUtils.ButtonIsEnabledChanged(sender as Button);
        }

        /// <summary>
        /// Combined handlers for ClickPridatUcet; null means no subscriber. The other five fields
        /// below follow the same pattern for their events.
        /// </summary>
        private RoutedEventHandler clickPridatUcet;
        private void ButtonPridatUcet_Click(object sender, RoutedEventArgs e)
        {
            // The null check is needed because invoking a null delegate would throw.
            if (clickPridatUcet != null)
            {
                clickPridatUcet(sender, e);
            }
        }

        private RoutedEventHandler clickRefresh;
        private void ButtonRefresh_Click(object sender, RoutedEventArgs e)
        {
            if (clickRefresh != null)
            {
                clickRefresh(sender, e);
            }
        }

        private RoutedEventHandler clickIgnorovat;
        private void ButtonIgnorovat_Click(object sender, RoutedEventArgs e)
        {
            if (clickIgnorovat != null)
            {
                clickIgnorovat(sender, e);
            }
        }

        private RoutedEventHandler clickVymazat;
        private void ButtonVymazat_Click(object sender, RoutedEventArgs e)
        {
            if (clickVymazat != null)
            {
                clickVymazat(sender, e);
            }
        }

        private RoutedEventHandler clickImportovat;
        private void ButtonImportovat_Click(object sender, RoutedEventArgs e)
        {
            if (clickImportovat != null)
            {
                clickImportovat(sender, e);
            }
        }

        private RoutedEventHandler clickHladat;
        private void ButtonHladat_Click(object sender, RoutedEventArgs e)
        {
            if (clickHladat != null)
            {
                clickHladat(sender, e);
            }
        }

        private void AktivovatTlacidla()
        {
            // In the designer no handlers are attached, so returning here keeps the buttons as
            // laid out rather than applying the no-handler visibility to all of them.
            if (DesignerProperties.GetIsInDesignMode(this))
                return;
            
            // Example: a host that subscribes only ClickRefresh and ClickHladat gets
            // ToVisibility(true) for those two buttons and ToVisibility(false) for the other four.
            ButtonPridatUcet.Visibility = WpfUtils.ToVisibility(clickPridatUcet != null);
            ButtonRefresh.Visibility = WpfUtils.ToVisibility(clickRefresh != null);
            ButtonIgnorovat.Visibility = WpfUtils.ToVisibility(clickIgnorovat != null);
            ButtonVymazat.Visibility = WpfUtils.ToVisibility(clickVymazat != null);
            ButtonImportovat.Visibility = WpfUtils.ToVisibility(clickImportovat != null);
            ButtonHladat.Visibility = WpfUtils.ToVisibility(clickHladat != null);
        }
    }
}
