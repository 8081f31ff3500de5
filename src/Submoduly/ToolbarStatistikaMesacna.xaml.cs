/*
 * Toolbar whose refresh and customize buttons have their visibility tied to whether any handler is
 * subscribed to the matching public event. The custom add and remove accessors forward to private
 * events and recompute the visibility on every change. The click handlers re-raise the button
 * click to those subscribers.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using EvidenciaUctov.Utils;

namespace EvidenciaUctov.Submoduly
{
    public partial class ToolbarStatistikaMesacna : UserControl
    {
        public ToolbarStatistikaMesacna()
        {
            InitializeComponent();
            // Must follow InitializeComponent because it touches the buttons created there; with
            // no subscribers yet, it sets their visibility from false.
            this.AktivovatTlacidla();
        }

        #region Udalosti

        event RoutedEventHandler clickRefresh;

        event RoutedEventHandler clickPrisposobit;

        public event RoutedEventHandler ClickRefresh
        {
            add        { this.clickRefresh += value;    this.AktivovatTlacidla(); }
            remove     { this.clickRefresh -= value;    this.AktivovatTlacidla(); }
        }

        public event RoutedEventHandler ClickPrisposobit
        {
            add { this.clickPrisposobit += value; this.AktivovatTlacidla(); }
            remove { this.clickPrisposobit -= value; this.AktivovatTlacidla(); }
        }

        #endregion

        #region Pomocné metódy

        private void AktivovatTlacidla()
        {
            // In the designer the visibility is left unchanged, so the layout shows the buttons as
            // declared in XAML.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                this.ButtonRefresh.Visibility = (this.clickRefresh != null).ToVisibility();
                this.ButtonPrisposobit.Visibility = (this.clickPrisposobit != null).ToVisibility();
            }
        }

        #endregion

        #region Obsluha grafických udalostí

        private void Button_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            WpfUtils.ButtonIsEnabledChanged(sender as Button);
        }

        private void ButtonRefresh_Click(object sender, RoutedEventArgs e)
        {
            // The null check covers a click arriving after the last handler was removed.
            if (this.clickRefresh != null)
            {
                this.clickRefresh(sender, e);
            }
        }

        private void ButtonPrisposobit_Click(object sender, RoutedEventArgs e)
        {
            if (this.clickPrisposobit != null)
            {
                this.clickPrisposobit(sender, e);
            }
        }

        #endregion
    }
}
