/*
 * Toolbar control whose Add, Edit, Delete and Ignore buttons are shown only while the matching
 * public event has a subscriber. Each public event stores its handlers in a private backing event,
 * and every add or remove recomputes the buttons' visibility. A click on a button is forwarded to
 * those handlers with the button as sender.
 */
using System.Windows;
using System.Windows.Controls;
using EvidenciaUctov.Utils;

namespace EvidenciaUctov.Submoduly
{
    public partial class ToolbarStatistikaMesacnaPrisposobit : UserControl
    {
        public ToolbarStatistikaMesacnaPrisposobit()
        {
            InitializeComponent();
            // No handlers exist yet, so this hides all four buttons until the hosting view
            // subscribes.
            AktivovatTlacidla();
        }

		private event RoutedEventHandler clickPridat;
		public event RoutedEventHandler ClickPridat
		{
			add
			{
				clickPridat += value;
				AktivovatTlacidla();
			}
			remove
			{
				clickPridat -= value;
				AktivovatTlacidla();
			}
		}

		private event RoutedEventHandler clickEditovat;
		public event RoutedEventHandler ClickEditovat
		{
			add
			{
				clickEditovat += value;
				AktivovatTlacidla();
			}
			remove
			{
				clickEditovat -= value;
				AktivovatTlacidla();
			}
		}

		private event RoutedEventHandler clickVymazat;
		public event RoutedEventHandler ClickVymazat
		{
			add
			{
				clickVymazat += value;
				AktivovatTlacidla();
			}
			remove
			{
				clickVymazat -= value;
				AktivovatTlacidla();
			}
		}

		private event RoutedEventHandler clickIgnorovat;
		public event RoutedEventHandler ClickIgnorovat
		{
			add
			{
				clickIgnorovat += value;
				AktivovatTlacidla();
			}
			remove
			{
				clickIgnorovat -= value;
				AktivovatTlacidla();
			}
		}

		private void Button_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// A sender that is not a Button reaches WpfUtils as null.
			WpfUtils.ButtonIsEnabledChanged(sender as Button);
		}

		private void ButtonPridat_Click(object sender, RoutedEventArgs e)
		{
			if (clickPridat != null)
			{
				clickPridat(sender, e);
			}
		}

		private void ButtonEditovat_Click(object sender, RoutedEventArgs e)
		{
			if (clickEditovat != null)
			{
				clickEditovat(sender, e);
			}
		}

		private void ButtonVymazat_Click(object sender, RoutedEventArgs e)
		{
			if (clickVymazat != null)
			{
				clickVymazat(sender, e);
			}
		}

		private void ButtonIgnorovat_Click(object sender, RoutedEventArgs e)
		{
			if (clickIgnorovat != null)
			{
				clickIgnorovat(sender, e);
			}
		}

		private void AktivovatTlacidla()
		{
			// In the designer, visibility is left as declared in the markup, so every button stays
			// visible for layout.
			if (!System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
			{
				ButtonPridat.Visibility = WpfUtils.ToVisibility(clickPridat != null);
				ButtonEditovat.Visibility = WpfUtils.ToVisibility(clickEditovat != null);
				ButtonVymazat.Visibility = WpfUtils.ToVisibility(clickVymazat != null);
				ButtonIgnorovat.Visibility = WpfUtils.ToVisibility(clickIgnorovat != null);
			}
		}
    }
}
