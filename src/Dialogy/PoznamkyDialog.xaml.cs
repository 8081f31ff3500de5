/*
 * Shows text read-only in a dialog; the array form joins its items with the platform newline, so
 * each item sits on its own line.
 */
using System;
using System.Windows;

namespace EvidenciaUctov.Dialogy
{
    /// <summary>
    /// Interaction logic for PoznamkyDialog.xaml
    /// </summary>
    public partial class PoznamkyDialog : Window
    {
        public PoznamkyDialog(string[] texty)
            : this(string.Join(Environment.NewLine, texty))
        {
        }

        public PoznamkyDialog(string text)
        {
            InitializeComponent();

            Utils.Inicializovat(this, TextBoxLog);

            TextBoxLog.Text = text;
        }
    }
}
