/*
 * Base class for bank statement parsers: a subclass turns one text line into an Obrat through
 * ParsujVetu, and Parsuj reads a whole file and calls it for each non-empty line. When parsing a
 * line throws, that line is skipped and reported as a log message, and the import goes on. Static
 * helpers check typed column values and convert amounts to euros.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using EvidenciaUctov.Utils;

namespace EvidenciaUctov
{
	public abstract class PohybySubor
	{
		private const double KonverznyKurzEuroSkk = 30.126;
		
		public abstract Obrat ParsujVetu(string veta);
		
		/// <summary>
		/// Only double and DateTime are supported, and any other T throws NotSupportedException. A
		/// value that does not parse becomes null and raises an exception naming the column and the
		/// raw text.
		/// </summary>
		public static T OverHodnotu<T>(string hodnota, string menoStlpca)
		{
			object result;
			
			if(typeof(T) == typeof(double))
			{
				result = hodnota.ToDouble();
			}
			else if(typeof(T) == typeof(DateTime))
			{
				result = hodnota.ToDateTime();
			}
			else
			{
				throw new NotSupportedException();
			}
			
			if(result == null)
			{
				throw new Exception("Nepodarilo sa načítať hodnotu stĺpca '" + menoStlpca + "': '" + hodnota + "'");
			}
			
			return (T) result;
		}
		
		public static double DajCiastkuVEurach(double ciastka, PenaznaMena mena)
		{
			switch(mena)
			{
				case PenaznaMena.Euro:
					return ciastka;
					
				case PenaznaMena.Skk:
					
					// Koruna amounts are divided by the fixed rate and rounded to cents, for
					// example 301.26 / 30.126 = 10.00. Any currency other than Euro or Skk throws.
					return Math.Round(ciastka / KonverznyKurzEuroSkk, 2);
					
				default:
					
					throw new NotSupportedException("Nepodporovaná konverzia " + mena.ToString() + " -> euro!");
			}
		}
		
		public virtual Obrat[] Parsuj(string subor, out string[] log)
		{
			if(! File.Exists(subor))
			{
				throw new Exception("Súbor neexistuje!");
			}
			
			// Empty lines are dropped before numbering, so the numbers in log messages count
			// non-empty lines, not file lines.
			IEnumerable<string> riadky = File.ReadAllLines(subor, Global.DefaultEncoding).Where(item => ! string.IsNullOrEmpty(item));
			
			List<Obrat> obrat = new List<Obrat>();
			
			List<string> logSprava = new List<string>();
			
			int radCislo = 0;
			
			foreach(string riadok in riadky)
			{
				radCislo ++;
				
				try
				{
					obrat.Add(this.ParsujVetu(riadok));
				}
				catch(Exception ex)
				{
					logSprava.Add("[" + radCislo.ToString() + "] " + ex.Message);
				}
			}
			
			// log is never null, only empty when every line parsed.
			log = logSprava.ToArray<string>();
			
			return obrat.ToArray();
		}
	}
}
