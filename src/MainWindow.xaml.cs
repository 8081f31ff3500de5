/*
 * Main window of an account-records program: after a login dialog it lists bank accounts in a
 * combo box and, for the selected account, the records (Obrat) loaded through Layer. Those records
 * are narrowed by a period from FilterControlMain and an optional composed Filter. Toolbar
 * buttons, menu items and hotkeys all lead into a few private methods that import a statement
 * file, toggle or delete the selected record, search the list, and build, save or clear the
 * filter. Most actions that touch Layer run between App.Uzamknut and App.Odomknut in a
 * try/finally, then call InicializovatObraty to reload the list, which keeps the prior selection
 * by ObratID.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using EvidenciaUctov.DB;
using EvidenciaUctov.Dialogy;
using EvidenciaUctov.Properties;
using EvidenciaUctov.Utils;
using System.Windows.Controls;

namespace EvidenciaUctov
{
	public partial class MainWindow : Window
	{
		/// <summary>
		/// The composed custom filter. Null means no custom filter, and ObnovitStavFiltra sets the
		/// warning text and the Save/Cancel menu items from that null.
		/// </summary>
		private Filter filter;
		
		/// <summary>
		/// The window's title with the version, before the database name is added.
		/// </summary>
		private readonly string titulok;
		
		public MainWindow()
		{
			InitializeComponent();
			
			this.Title += " " + App.Verzia;
			// Captured after the version is appended, so Prihlasit can rebuild the title from this
			// value on every login.
			this.titulok = this.Title;
		}
		
		public Ucet VybranyUcet
		{
			// Null when nothing is selected or the combo box is empty, so callers check it before
			// reading UcetID.
			get { return this.ComboBoxUcet.SelectedValue as Ucet; }
		}
		
		#region Events
		
		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			// Cancelling the first login closes the window.
			if(!this.Prihlasit())
			{
				this.Close();
			}
		}
		
		private void ComboBoxUcet_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Selection changes to null, as while ItemsSource is replaced, do not trigger a
			// reload.
			if(this.VybranyUcet != null)
			{
				this.InicializovatObraty();
			}
		}
		
		private void ListBoxObraty_KeyDown(object sender, KeyEventArgs e)
		{
			if(e.Key == Key.F8)
			{
				// Focus goes to the list through the dispatcher. F8 then toggles the ignore flag
				// of the selected record, the same as the Ignorovat button.
				WpfUtils.Focus(this.Dispatcher, this.ListBoxObraty);
				
				this.IgnorovatOznaceny();
			}
		}
		
		#endregion
		
		#region Hotkeys
		
		private void Window_KeyDown(object sender, KeyEventArgs e)
		{
			// F5 reloads, Delete removes the selected record, Ctrl+F opens the search dialog, and
			// F3 repeats the last search text stored in Settings.
			switch(e.Key)
			{
				case Key.F5:
					
					if(this.VybranyUcet != null)
					{
						this.InicializovatObraty();
					}
					
					break;
					
				case Key.Delete:
					
					this.VymazatOznaceny();
					break;
					
				case Key.F:
					
					// Only the left Ctrl key is checked, so right Ctrl+F does nothing here.
					if(Keyboard.IsKeyDown(Key.LeftCtrl))
					{
						this.Vyhladat();
					}
					
					break;
					
				case Key.F3:
					
					// F3 does nothing until a non-empty search text is stored in settings.
					if(!string.IsNullOrEmpty(Settings.Default.PosledneHladanie))
					{
						this.Vyhladat(Settings.Default.PosledneHladanie);
					}
					
					break;
			}
		}
		
		#endregion
		
		#region ToolbarControl
		
		private void ButtonNacitat_Click(object sender, RoutedEventArgs e)
		{
			if(this.VybranyUcet == null)
			{
				// Import needs an account to attach the records to.
				throw new Exception("Musí existovať nejaký bankový účet!");
			}
			
			OpenFileDialog dialog = new OpenFileDialog();
			
			if(dialog.ShowDialog() == true)
			{
				App.Uzamknut();
				
				try
				{
					string[] logSpravy;
					
					// The parser is chosen by the selected account's bank. Lines it cannot parse
					// are left out of obraty and reported in logSpravy.
					Obrat[] obraty = PohybyUtils.VytvoritParserPohybu(this.VybranyUcet.Banka).Parsuj(dialog.FileName, out logSpravy);
					
					if(logSpravy != null && logSpravy.Length > 0)
					{
						// Parse messages are shown first, and the records that did parse are still
						// imported afterwards.
						new PoznamkyDialog(logSpravy).ShowDialog();
					}
					
					if(obraty != null && obraty.Count() > 0)
					{
						// The bar's maximum is the record count, so it fills one step per saved
						// record.
						this.ProgressInit(obraty.Count());
						
						try
						{
							foreach(Obrat o in obraty)
							{
								this.ProgressBar.Value++;
								
								// DoEvents lets the window repaint and update the bar while the
								// loop runs on the UI thread.
								WpfUtils.DoEvents();
								
								// Each record is saved on its own under the selected account's ID,
								// which must have a value.
								Layer.ObratUlozit(o, this.VybranyUcet.UcetID.Value);
							}
						}
						finally
						{
							// Resetting in finally returns the bar to idle even if a save throws
							// partway through.
							this.ProgressInit(0);
						}
						
						App.Sprava("Úspešne naimportované záznamy.");
						
						if(this.VybranyUcet != null)
						{
							this.InicializovatObraty();
						}
					}
				}
				finally
				{
					App.Odomknut();
				}
			}
		}
		
		private void ToolbarMainControl_ClickHladat(object sender, RoutedEventArgs e)
		{
			this.Vyhladat();
		}
		
		private void ButtonNovyUcet_Click(object sender, RoutedEventArgs e)
		{
			this.NovyUcet();
		}
		
		private void ButtonIgnorovat_Click(object sender, RoutedEventArgs e)
		{
			this.IgnorovatOznaceny();
		}
		
		private void ButtonVymazat_Click(object sender, RoutedEventArgs e)
		{
			this.VymazatOznaceny();
		}
		
		private void ButtonObnovit_Click(object sender, RoutedEventArgs e)
		{
			if(this.VybranyUcet != null)
			{
				this.InicializovatObraty();
			}
		}
		
		#endregion
		
		#region MenuBar
		
		#region Subor
		
		private void MenuItemSuborNovyUcet_Click(object sender, RoutedEventArgs e)
		{
			this.NovyUcet();
		}
		
		private void MenuItemSuborUkoncit_Click(object sender, RoutedEventArgs e)
		{
			this.Close();
		}
		
		#endregion
		
		#region Statistiky
		
		private void MenuItemStatistikyZoSuboru_Click(object sender, RoutedEventArgs e)
		{
			// Statistics from a file are computed straight from the parsed records, and the
			// records are not saved to any account.
			Banka? banka = null;
			
			OpenFileDialog dialog = new OpenFileDialog();
			
			// When the Banka enum lists exactly two values, Slsp is used without asking. Otherwise
			// the user picks the bank, and cancelling leaves banka null, so the file dialog is
			// never shown.
			if(EnumUtils.GetEnumList<Banka>().Count() == 2)
			{
				banka = Banka.Slsp;
			}
			else
			{
				ZvolitBankuDialog dialogBanka = new ZvolitBankuDialog();
				
				if(dialogBanka.ShowDialog() == true)
				{
					banka = dialogBanka.VybranaBanka.Value;
				}
			}
			
			if(banka.HasValue && dialog.ShowDialog() == true)
			{
				App.Uzamknut();
				
				try
				{
					string[] logSpravy;
					
					Obrat[] obraty = PohybyUtils.VytvoritParserPohybu(banka.Value).Parsuj(dialog.FileName, out logSpravy);
					
					if(logSpravy != null && logSpravy.Length > 0)
					{
						new PoznamkyDialog(logSpravy).ShowDialog();
					}
					
					// If every line failed to parse, obraty is empty and is passed on as is.
					StatistikaZakladDialog statistika = new StatistikaZakladDialog(obraty);
					
					statistika.ShowDialog();
				}
				finally
				{
					App.Odomknut();
				}
			}
		}
		
		private void MenuItemStatistikyZoZoznamu_Click(object sender, RoutedEventArgs e)
		{
			if(this.ListBoxObraty.Items.Count > 0)
			{
				// Uses the list as currently shown, so the period and custom filters already
				// apply.
				StatistikaZakladDialog statistika = new StatistikaZakladDialog(this.ListBoxObraty.ItemsSource.Cast<Obrat>().ToArray());
				
				statistika.ShowDialog();
			}
		}
		
		private void MenuItemStatistikyMesacna_Click(object sender, RoutedEventArgs e)
		{
			if(this.VybranyUcet != null)
			{
				// Monthly statistics take only the account ID, not the loaded list.
				StatistikaMesiac mesiac = new StatistikaMesiac(this.VybranyUcet.UcetID.Value);
				
				mesiac.ShowDialog();
			}
		}
		
		#endregion
		
		#region Nastroje
		
		private void MenuItemNastrojePrihlasit_Click(object sender, RoutedEventArgs e)
		{
			this.Prihlasit();
		}
		
		private void MenuItemNastrojeSkupinaFiltrov_Click(object sender, RoutedEventArgs e)
		{
			SkupinyFiltrovDialog dialog = new SkupinyFiltrovDialog();
			
			dialog.ShowDialog();
		}
		
		private void MenuItemNastrojeFiltre_Click(object sender, RoutedEventArgs e)
		{
			StatistikaMesiacPrisposobit dialog = new StatistikaMesiacPrisposobit();
			
			dialog.ShowDialog();
		}
		
		private void MenuItemFilterVybrat_Click(object sender, RoutedEventArgs e)
		{
			FilterVybrat dialog = new FilterVybrat();
			
			if(dialog.ShowDialog() == true)
			{
				// The chosen saved entry's XML replaces any current filter instead of being
				// combined with it.
				this.filter = XmlUtils.Load<Filter>(dialog.OznaceneData.Data);
				
				this.InicializovatObraty();
				
				this.ObnovitStavFiltra();
			}
		}
		
		private void MenuItemFilterPridat_Click(object sender, RoutedEventArgs e)
		{
			FilterPridat dialog = new FilterPridat();
			
			if(dialog.ShowDialog() == true)
			{
				PolozkaFiltra pridanyFilter = dialog.Filter;
				
				// The first item starts a new filter. Later items need a logical operator to join
				// them, and cancelling that dialog drops the new item while the list is still
				// reloaded.
				if(this.filter == null)
				{
					this.filter = new Filter(pridanyFilter);
				}
				else
				{
					FilterLogickyOperator dialogOperator = new FilterLogickyOperator();
					
					if(dialogOperator.ShowDialog() == true)
					{
						this.filter.Pridat(pridanyFilter, dialogOperator.Operator);
					}
				}
				
				this.InicializovatObraty();
				
				this.ObnovitStavFiltra();
			}
		}
		
		private void MenuItemFilterUlozit_Click(object sender, RoutedEventArgs e)
		{
			FilterUlozit dialog = new FilterUlozit();
			
			if(dialog.ShowDialog() == true)
			{
				App.Uzamknut();
				
				try
				{
					// Reachable only while a filter is set, because ObnovitStavFiltra disables
					// this menu item when filter is null. The XML is stored as text under the
					// entered name.
					var data = XmlUtils.Save(this.filter);
					
					Layer.VlozitData(Layer.TypDat.SerializovanyFilter, dialog.Nazov, data.ToString());
				}
				finally
				{
					App.Odomknut();
				}
			}
		}
		
		private void MenuItemFilterZrusit_Click(object sender, RoutedEventArgs e)
		{
			// Only the custom filter is cleared, and the period from FilterControlMain still
			// applies.
			this.filter = null;
			
			this.InicializovatObraty();
			
			this.ObnovitStavFiltra();
		}
		
		#endregion
		
		#region Pomoc
		
		private void MenuItemPomocOPrograme_Click(object sender, RoutedEventArgs e)
		{
			OProgrameDialog dialog = new OProgrameDialog();
			
			dialog.ShowDialog();
		}
		
		#endregion
		
		#endregion
		
		#region Ostatne
		
		private void Inicializovat()
		{
			// The list is emptied first so that records from an earlier database do not stay
			// visible after a repeated login.
			this.ListBoxObraty.ItemsSource = null;
			
			this.InicializovatUcty();
			
			// With no account in the database, the new-account dialog opens at once. If it is
			// cancelled, the combo box stays empty and no records load.
			if(this.ComboBoxUcet.Items.Count == 0)
			{
				this.NovyUcet();
			}
			
			this.ObnovitStavFiltra();
		}
		
		private void InicializovatUcty(int? oznacitUcetID = null)
		{
			// Paired with App.Odomknut in finally. The InicializovatObraty call below locks and
			// unlocks again inside this pair.
			App.Uzamknut();
			
			try
			{
				int? predchadzajuciOznacenyUcetID = null;
				
				// The current selection is read before ItemsSource is replaced, because replacing
				// it loses the selection.
				if(this.ComboBoxUcet.SelectedValue != null)
				{
					predchadzajuciOznacenyUcetID = ((Ucet)this.ComboBoxUcet.SelectedValue).UcetID;
				}
				
				this.ComboBoxUcet.ItemsSource = Layer.NacitatUcty().OrderBy(item => item.Nazov);
				
				// Selection priority is the requested ID, then the previously selected ID, then
				// the first account by name. For example, after NovyUcet returns ID 7, account 7
				// is selected even if another account was selected before.
				if(oznacitUcetID.HasValue)
				{
					ComboBoxUcet.Oznacit<Ucet>(item => item.UcetID == oznacitUcetID);
				}
				else
				{
					if(predchadzajuciOznacenyUcetID.HasValue)
					{
						ComboBoxUcet.Oznacit<Ucet>(item => item.UcetID == predchadzajuciOznacenyUcetID);
					}
					
					if(this.ComboBoxUcet.SelectedValue == null && this.ComboBoxUcet.Items.Count > 0)
					{
						this.ComboBoxUcet.SelectedIndex = 0;
					}
				}
				
				if(this.VybranyUcet != null)
				{
					this.InicializovatObraty();
				}
			}
			finally
			{
				App.Odomknut();
			}
		}
		
		private void NovyUcet()
		{
			int? ucetID;
			
			if(UcetDialog.NovyUcet(out ucetID))
			{
				this.InicializovatUcty(ucetID);
			}
		}
		
		/// <summary>
		/// Value 0 with maximum 0 is the idle state. ButtonNacitat sets the record count before
		/// importing and 0 afterwards.
		/// </summary>
		private void ProgressInit(int max = 0)
		{
			this.ProgressBar.Value = 0;
			this.ProgressBar.Maximum = max;
		}
		
		private void InicializovatObraty()
		{
			// With no account selected nothing is loaded.
			this.InicializovatObraty(this.VybranyUcet?.UcetID, this.FilterControlMain.DajFilter(), this.filter);
		}
		
		/// <summary>
		/// Combines three criteria: the account, the period from the filter control and the
		/// optional custom filter. A null ucetID loads nothing and leaves the list as it was.
		/// </summary>
		private void InicializovatObraty(int? ucetID, FilterObdobie filterObdobie, Filter filter)
		{
			// The count is cleared before loading, so it stays empty if loading throws or no
			// account is given.
			this.TextBlockPocet.Text = string.Empty;
			
			App.Uzamknut();
			
			try
			{
				if(ucetID.HasValue)
				{
					// The selected record's ID is saved before ItemsSource is replaced, so the
					// same record can be reselected by ID in the new list.
					int? oznacenyObratID = null;
					
					if(this.ListBoxObraty.SelectedValue != null)
					{
						oznacenyObratID = ((Obrat)this.ListBoxObraty.SelectedValue).ObratID;
					}
					
					List<Obrat> obraty = Layer.NacitatObraty(ucetID.Value, filterObdobie, filter);
					
					// Records are shown in date order, and the count covers every loaded record.
					this.ListBoxObraty.ItemsSource = obraty.OrderBy(item => item.Datum);
					
					this.TextBlockPocet.Text = "Počet: " + obraty.Count().ToString();
					
					if(oznacenyObratID.HasValue)
					{
						ListBoxObraty.Oznacit<Obrat>(item => item.ObratID == oznacenyObratID.Value);
					}
				}
			}
			finally
			{
				App.Odomknut();
			}
		}
		
		private bool Prihlasit()
		{
			PrihlasovaciDialog dialog = new PrihlasovaciDialog();
			
			if(dialog.ShowDialog() == true)
			{
				// Each successful login shows only the current database name in the title.
				this.Title = this.titulok + " " + Layer.Databaza;
				
				this.Inicializovat();
				
				return true;
			}
			
			return false;
		}
		
		private void IgnorovatOznaceny()
		{
			if(this.ListBoxObraty.SelectedValue != null)
			{
				App.Uzamknut();
				
				try
				{
					Obrat obrat = (Obrat)this.ListBoxObraty.SelectedValue;
					
					// The flag is set to the inverse of its current value, so the same key or
					// button both sets and clears it.
					Layer.ObratIgnorovat(obrat.ObratID.Value, ! obrat.Ignorovat);
					
					this.InicializovatObraty();
				}
				finally
				{
					App.Odomknut();
				}
			}
		}
		
		private void VymazatOznaceny()
		{
			if(this.ListBoxObraty.SelectedValue != null)
			{
				App.Uzamknut();
				
				try
				{
					Obrat obrat = (Obrat)this.ListBoxObraty.SelectedValue;
					
					// Deletes by ObratID, then reloads so the record leaves the list.
					Layer.ObratVymazat(obrat.ObratID.Value);
					
					this.InicializovatObraty();
				}
				finally
				{
					App.Odomknut();
				}
			}
		}
		
		private void Vyhladat()
		{
			HladatDialog dialog = new HladatDialog();
			
			if(dialog.ShowDialog() == true)
			{
				this.Vyhladat(dialog.Text);
			}
		}
		
		private void Vyhladat(string text)
		{
			// Matching is a case-insensitive substring test on each record's ToString over the
			// loaded list. The query is lazy and runs again on each Count, Contains and First.
			IEnumerable<int?> zoznamVyhovujucichID = this.ListBoxObraty.ItemsSource.Cast<Obrat>()
				.Where(item => item.ToString().ToLower().Contains(text.ToLower())).Select(item => item.ObratID);
			
			if(zoznamVyhovujucichID.Count() == 0)
			{
				// No match raises an exception that names the searched text.
				throw new Exception("Záznam '" + text + "' neexistuje.");
			}
			
			// Obrat is a value type, hence the nullable cast. With nothing selected, the first
			// match is chosen.
			Obrat? oznaceny = this.ListBoxObraty.SelectedValue as Obrat?;
			
			if(oznaceny.HasValue)
			{
				bool vyhovujeNasledujuci = false;
				
				// Walks the list in display order, finds the selected record by Identifikator and
				// selects the first match after it. For example, with matches at positions 2 and 5
				// and position 5 selected, the loop ends without a hit and position 2 is selected.
				foreach(Obrat polozka in this.ListBoxObraty.Items)
				{
					if(vyhovujeNasledujuci && zoznamVyhovujucichID.Contains(polozka.ObratID))
					{
						ListBoxObraty.Oznacit<Obrat>(item => item.ObratID == polozka.ObratID);
						
						return;
					}
					
					if(polozka.Identifikator == oznaceny.Value.Identifikator)
					{
						vyhovujeNasledujuci = true;
					}
				}
			}
			
			ListBoxObraty.Oznacit<Obrat>(item => item.ObratID == zoznamVyhovujucichID.First());
		}
		
		private void ObnovitStavFiltra()
		{
			this.TextBlockWarning.Text = this.filter != null ? "Zoznam je filtrovaný!" : string.Empty;
			
			// Saving and clearing a filter are enabled only while a custom filter is set.
			this.MenuItemFilterUlozit.IsEnabled = this.MenuItemFilterZrusit.IsEnabled = this.filter != null;
		}
		
		#endregion Ostatne
		
	}
}
