/*
 * Shows the about window, appending a space and App.Verzia to whatever text TextBoxVerzia already
 * holds.
 */
using System.Windows;
using System.Windows.Controls;
using EvidenciaUctov.Dialogy;

namespace EvidenciaUctov.Dialogy
{
    public partial class OProgrameDialog : Window
    {
        public OProgrameDialog()
        {
            InitializeComponent();
            Utils.Inicializovat(this, null);
            TextBoxVerzia.Text += " " + App.Verzia;
        }
    }
}
