/*
 * Static data-access layer over a password-protected SQLite file: it holds the login credentials,
 * creates new databases and runs numbered upgrade scripts, and reads and writes settings,
 * accounts, transactions, serialized data blobs and the statistics filters with their conditions
 * and groups. Login comes first: Prihlasit stores the password and file path in static fields and
 * then brings the schema up to the requested version. Every later query opens its own short-lived
 * Context through Utils.VytvoritContextPrihlaseny. Inserts read the new row ID back on the same
 * context, and the ToSql extensions turn filter objects into SQL fragments that are spliced into
 * queries.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Windows;
using EvidenciaUctov.Utils;
using System.Data;

namespace EvidenciaUctov.DB {
  public static class Layer {

    /// <summary>
    /// The numeric value of each member is what gets stored in the DataType column of the Data
    /// table.
    /// </summary>
    public enum TypDat {
      SerializovanyFilter = 0
    }

    /// <summary>
    /// A non-null password is the logged-in flag that JePrihlaseny checks; Odhlasit clears only
    /// this field and leaves Databaza set.
    /// </summary>
    internal static string Heslo;
    internal static string Databaza;

    /// <summary>
    /// Any existing file at the path is deleted first, so the new database always starts from
    /// script 1. If creation fails, the partial file is removed and the original exception is
    /// rethrown. A failure during that cleanup is only logged, so it does not hide the first error.
    /// </summary>
    public static void VytvoritDatabazu(string subor, string heslo) {
      if (File.Exists(subor)) {
        File.Delete(subor);
      }
      try {
        // Credentials must be stored before the context is created and before script 1 runs,
        // because the script runner opens logged-in contexts.
        Prihlasit(heslo, subor);
        using(var context = Utils.VytvoritContext(subor, heslo))
          InicializovatDatabazu(context);
      }
      catch {
        try {
          if (File.Exists(subor))
            File.Delete(subor);
        }
        catch (Exception inner) {
          Log.Write(inner);
        }
        throw;
      }
    }

    static void InicializovatDatabazu(Context parentContext) {
      SpustitSkript(1, parentContext);
    }

    /// <summary>
    /// Loads an embedded SQL script by its number and runs it in a transaction together with
    /// writing that number as the database version. For example, number 3 becomes the resource name
    /// "DB.Skripty.0003.sql". Commit is reached only if both the script and the version write
    /// succeed. Any error is logged with the script number and rethrown.
    /// </summary>
    static void SpustitSkript(int cisloSkriptu, Context parentContext = null) {
      try {
        var nazovSkriptu = "DB.Skripty." + cisloSkriptu.ToString("0000") + ".sql";
        var res = ResourceUtils.GetResource(typeof(Layer), nazovSkriptu);
        if (res == null)
          throw new Exception("Interná chyba: Skript '" + nazovSkriptu + "' sa nenašiel!");
        string skript;
        using (var reader = new StreamReader(res))
          skript = reader.ReadToEnd();
        using (Context context = Utils.VytvoritContextPrihlaseny(parentContext)) {
          context.BeginTransaction();
          context.Command.CommandText = skript;
          context.Command.CommandType = CommandType.Text;
          // A timeout of zero removes the command time limit, so long upgrade scripts are not cut
          // off.
          context.Command.CommandTimeout = 0;
          context.Command.ExecuteNonQuery();
          // The context is passed on so the version is written inside the same transaction as the
          // script.
          NastavitHodnotuNastavenia(Nastavenia.KeyDBVerzia, cisloSkriptu, context);
          context.Commit();
        }
      } catch (Exception ex) {
        Log.Write("Upgrade '" + cisloSkriptu + "' zlyhal: " + ex.Message);
        throw;
      }
    }

    /// <summary>
    /// Logs in to an existing file and upgrades it step by step to the required version. A version
    /// of 0 counts as a broken database, and a database newer than the program is refused. Any
    /// failure logs out before rethrowing, so a caller never stays logged in to a database that was
    /// rejected.
    /// </summary>
    public static void Prihlasit(int pozadovanaVerziaDB, string subor, string heslo) {
      try {
        if (!File.Exists(subor))
          throw new Exception("Súbor neexistuje!");
        Prihlasit(heslo, subor);
        // The version is read only after the credentials have been stored just above.
        if (Nastavenia.DBVerzia == 0)
          throw new Exception("Interná chyba: Problém s databázou!");
        if (Nastavenia.DBVerzia > pozadovanaVerziaDB)
          throw new Exception("Nie je dovolené prihlásiť sa na databázu k novšej verzii programu!");
        var verzia = Nastavenia.DBVerzia;
        if (verzia < pozadovanaVerziaDB) {
          // Runs every script after the current version in order. For example, current version 2
          // with required version 5 runs scripts 3, 4 and 5. Each script records its own version,
          // so if script 4 fails, the database is left at version 3.
          do {
            SpustitSkript(++verzia);
          }
          while (verzia < pozadovanaVerziaDB);
          var sprava = "Databáza úspešne upgradovaná na verziu: " + pozadovanaVerziaDB;
          Log.Write(sprava);
          App.Sprava(sprava);
        }
      }
      catch {
        Odhlasit();
        throw;
      }
    }

    static void Prihlasit(string heslo, string subor) {
      Heslo = heslo;
      Databaza = subor;
    }


    public static void Odhlasit() {
      Heslo = null;
    }

    public static bool JePrihlaseny() {
      return Heslo != null;
    }


    /// <summary>
    /// Keys are upper-cased, so lookups ignore case. A missing row returns null, while a row whose
    /// value is NULL returns an empty string; ExistujeNastavenie relies on that difference.
    /// </summary>
    public static string DajHodnotuNastavenia(string kluc, Context parentContext = null) {
      if (string.IsNullOrEmpty(kluc))
        throw new Exception(Nastavenia.VynimkaPrazdnyKluc);
      kluc = kluc.ToUpper();
      using (var context = Utils.VytvoritContextPrihlaseny("SELECT Hodnota FROM Nastavenia WHERE Kluc = @Kluc", parentContext)) {
        context.Command.Parameters.AddWithValue("@Kluc", kluc);
        using (var reader = new DataReader(context.Command.ExecuteReader(CommandBehavior.SingleResult))) {
          if (!reader.Read())
            return null;
          return reader.ReadString("Hodnota") ?? string.Empty;
        }
      }
    }

    public static bool ExistujeNastavenie(string kluc, Context parentContext = null) {
      return DajHodnotuNastavenia(kluc, parentContext) != null;
    }

    public static void VymazatNastavenie(string kluc) {
      if (string.IsNullOrEmpty(kluc))
        throw new Exception(Nastavenia.VynimkaPrazdnyKluc);
      kluc = kluc.ToUpper();
      using(var context = Utils.VytvoritContextPrihlaseny("DELETE FROM Nastavenia WHERE Kluc = @Kluc", null)) {
        context.Command.Parameters.AddWithValue("@Kluc", kluc);
        context.Command.ExecuteNonQuery();
      }
    }

    /// <summary>
    /// Inserts or updates a setting, keyed by the upper-cased name. A null value deletes the
    /// setting instead. The value is stored through ToString, so an int 3 is saved as "3". The
    /// existence check and the write share parentContext, which lets SpustitSkript run both inside
    /// its open transaction.
    /// </summary>
    public static void NastavitHodnotuNastavenia(string kluc, object hodnota, Context parentContext = null) {
      if (string.IsNullOrEmpty(kluc))
        throw new Exception();
      kluc = kluc.ToUpper();
      if (hodnota == null) {
        // The delete always opens its own context, even when a parentContext was given.
        VymazatNastavenie(kluc);
        return;
      }
      var existuje = ExistujeNastavenie(kluc, parentContext);
      string sql;
      if (existuje)
        sql = "UPDATE Nastavenia SET Hodnota = @Hodnota WHERE Kluc = @Kluc";
      else
        sql = "INSERT INTO Nastavenia (Kluc, Hodnota) VALUES (@Kluc, @Hodnota)";
      using(Context context = Utils.VytvoritContextPrihlaseny(sql, parentContext)) {
        context.Command.Parameters.AddWithValue("@Hodnota", hodnota.ToString());
        context.Command.Parameters.AddWithValue("@Kluc", kluc);
        context.Command.ExecuteNonQuery();
      }
    }

    /// <summary>
    /// Returns all blobs of one type. A NULL DataID becomes 0, and an empty list is returned when
    /// nothing matches.
    /// </summary>
    public static List<SerializovaneData> NacitatData(TypDat typDat) {
      using (var context = Utils.VytvoritContextPrihlaseny("SELECT DataID, Nazov, Data FROM Data WHERE DataType = @DataType", null)) {
        context.Command.Parameters.AddWithValue("@DataType", (int) typDat);
        using (var reader = new DataReader(context.Command.ExecuteReader())) {
          var data = new List<SerializovaneData>();
          while (reader.Read()) {
            data.Add(new SerializovaneData() {
              DataId = reader.ReadInt32("DataID") ?? 0,
              Nazov = reader.ReadString("Nazov"),
              Data = reader.ReadString("Data")
            });
          }
          return data;
        }
      }
    }

    public static void VlozitData(TypDat typDat, string nazov, string data) {
      // An empty payload is refused with NotSupportedException before any database access.
      if (string.IsNullOrEmpty(data))
        throw new NotSupportedException();
      using (var context = Utils.VytvoritContextPrihlaseny("INSERT INTO Data (DataType, Nazov, Data) VALUES (@DataType, @Nazov, @Data)", null)) {
        context.Command.Parameters.AddWithValue("@DataType", (int) typDat);
        context.Command.Parameters.AddWithValue("@Nazov", nazov);
        context.Command.Parameters.AddWithValue("@Data", data);
        context.Command.ExecuteNonQuery();
      }
    }

    public static void DataVymazat(int dataID) {
      using (var context = Utils.VytvoritContextPrihlaseny("DELETE FROM Data WHERE DataID = @DataID", null)) {
        context.Command.Parameters.AddWithValue("@DataID", dataID);
        context.Command.ExecuteNonQuery();
      }
    }

    public static List<Ucet> NacitatUcty() {
      using (var context = Utils.VytvoritContextPrihlaseny("SELECT UcetID, Nazov, BankaID, CisloUctu FROM Ucet", null)) {
        using (var reader = new DataReader(context.Command.ExecuteReader())) {
          var data = new List<Ucet>();
          while (reader.Read()) {
            // BankaID is read with .Value, so a row with a NULL bank throws instead of being
            // skipped.
            data.Add(new Ucet(reader.ReadString("Nazov"), (Banka) reader.ReadInt32("BankaID").Value, reader.ReadString("CisloUctu")) {
              UcetID = reader.ReadInt32("UcetID"),
            });
          }
          return data;
        }
      }
    }

    /// <summary>
    /// A null UcetID means the account is new: it is inserted and the generated ID is written back
    /// into the object. Any other value updates that row. A null account is ignored.
    /// </summary>
    public static void UcetUlozit(Ucet ucet) {
      if(ucet == null)
        return;
      var insert = ucet.UcetID == null;
      var sql = "INSERT INTO Ucet (Nazov, BankaID, CisloUctu) VALUES (@Nazov, @BankaID, @CisloUctu)";
      if (!insert)
        sql = "UPDATE Ucet SET Nazov = @Nazov, BankaID = @BankaID, CisloUctu = @CisloUctu  WHERE UcetID = @UcetID";
      using (var context = Utils.VytvoritContextPrihlaseny(sql, null)) {
        if (!insert)
          context.Command.Parameters.AddWithValue("@UcetID", ucet.UcetID.Value);
        context.Command.Parameters.AddWithValue("@Nazov", ucet.Nazov);
        context.Command.Parameters.AddWithValue("@BankaID", (int) ucet.Banka);
        context.Command.Parameters.AddWithValue("@CisloUctu", ucet.CisloUctu);
        context.Command.ExecuteNonQuery();
        if(insert)
          ucet.UcetID = Utils.GetLastInsertID("Ucet", context);
      }
    }

    public static List<Obrat> NacitatObraty(int ucetID, FilterObdobie filterObdobie = null, Filter filter = null) {
      var filterObdobieSql = filterObdobie == null ? string.Empty : filterObdobie.ToSql("Mesiac", "Rok");
      var filterSql = filter == null ? string.Empty : filter.DajSql();

      var sqlCommand =
      "SELECT\n" +
      "  *\n" +
      "FROM Obraty\n" +
      "WHERE\n" +
      "  UcetID = @UcetID" + (string.IsNullOrEmpty(filterObdobieSql) ? string.Empty : " AND\n  " + filterObdobieSql) + "\n" +
      (string.IsNullOrEmpty(filterSql) ? string.Empty : " AND\n  (" + filterSql + ")") +
      "\nORDER BY\n" +
      "  Datum";
      using(var context = Utils.VytvoritContextPrihlaseny(sqlCommand, null)) {
        context.Command.Parameters.AddWithValue("@UcetID", ucetID);
        using (var reader = new DataReader(context.Command.ExecuteReader())) {
          var data = new List<Obrat>();
          while (reader.Read()) {
            // Datum and DruhID are read with .Value and must not be NULL. The currency is always
            // Euro, and Ignorovat counts as true only when it equals 1.
            data.Add(new Obrat(
              reader.ReadString("Identifikator"), 
              reader.ReadDateTime("Datum").Value,
              reader.ReadString("Poznamka"),
              (DruhObratu)reader.ReadInt32("DruhID").Value, 
              reader.ReadDouble("Ciastka") ?? 0,
              PenaznaMena.Euro,
              (reader.ReadInt32("Ignorovat") ?? 0) == 1,
              reader.ReadInt32("ObratID")
            ));
          }
          return data;
        }
      }
    }

    /// <summary>
    /// Looks up a transaction ID by its identifier. A null or empty identifier returns null without
    /// querying, as does an identifier with no matching row.
    /// </summary>
    public static int? ObratNajdi(string identifikator) {
      if(!string.IsNullOrEmpty(identifikator))
        using (var context = Utils.VytvoritContextPrihlaseny("SELECT ObratID FROM Obrat WHERE Identifikator = @Identifikator", null)) {
          context.Command.Parameters.AddWithValue("@Identifikator", identifikator);
          using (var reader = new DataReader(context.Command.ExecuteReader(CommandBehavior.SingleResult))) {
            if(reader.Read())
              return reader.ReadInt32("ObratID");
          }
        }
      return null;
    }

    /// <summary>
    /// Upserts by identifier rather than by ObratID: saving a transaction whose identifier already
    /// exists overwrites that row, including its UcetID. An empty identifier never finds a match,
    /// so it always inserts. The Ignorovat flag is not written here; ObratIgnorovat sets it
    /// separately.
    /// </summary>
    public static void ObratUlozit(Obrat obrat, int ucetID) {
      var id = ObratNajdi(obrat.Identifikator);
      var insert = id == null;
      var sql = "INSERT INTO Obrat (Identifikator, Datum, Poznamka, DruhID, Ciastka, UcetID) VALUES (@Identifikator, @Datum, @Poznamka, @DruhID, @Ciastka, @UcetID)";
      if(!insert)
        sql = "UPDATE Obrat SET Identifikator = @Identifikator, Datum = @Datum, Poznamka = @Poznamka, DruhID = @DruhID, Ciastka = @Ciastka, UcetID = @UcetID WHERE ObratID = @ObratID";
      using (var context = Utils.VytvoritContextPrihlaseny(sql, null)) {
        if(!insert)
          context.Command.Parameters.AddWithValue("@ObratID", id.Value);
        context.Command.Parameters.AddWithValue("@Identifikator", obrat.Identifikator);
        context.Command.Parameters.AddWithValue("@Datum", obrat.Datum);
        context.Command.Parameters.AddWithValue("@Poznamka", obrat.Poznamka);
        context.Command.Parameters.AddWithValue("@DruhID", (int) obrat.DruhObratu);
        context.Command.Parameters.AddWithValue("@Ciastka", obrat.Ciastka);
        context.Command.Parameters.AddWithValue("@UcetID", ucetID);
        context.Command.ExecuteNonQuery();
      }
    }

    public static void ObratIgnorovat(int obratID, bool ignorovat) {
      using(var context = Utils.VytvoritContextPrihlaseny("UPDATE Obrat SET Ignorovat = @Ignorovat WHERE ObratID = @ObratID", null)) {
        context.Command.Parameters.AddWithValue("@ObratID", obratID);
        // The flag is stored as 1 or 0, which matches the readers that treat only 1 as true.
        context.Command.Parameters.AddWithValue("@Ignorovat", ignorovat ? 1 : 0);
        context.Command.ExecuteNonQuery();
      }
    }

    public static void ObratVymazat(int obratID) {
      using (var context = Utils.VytvoritContextPrihlaseny("DELETE FROM Obrat WHERE ObratID = @ObratID", null)) {
        context.Command.Parameters.AddWithValue("@ObratID", obratID);
        context.Command.ExecuteNonQuery();
      }
    }

    /// <summary>
    /// Monthly totals restricted to expense rows (JeVydaj = 1), with ignored rows included only
    /// when asked.
    /// </summary>
    public static List<double> MesacnaStatistikaVydavky(int ucetID, int? rok, bool ignorovane) {
      return MesacnaStatistika("JeVydaj = 1", ucetID, rok, ignorovane);
    } 

    /// <summary>
    /// Without conditions this returns an empty list, not twelve zeros, so callers must handle a
    /// short list. It also keeps the ToSql call below from producing an empty "()". Ignored rows
    /// are always excluded here.
    /// </summary>
    public static List<double> MesacnaStatistikaUzivatelska(int ucetID, int? rok, List<MesacnaStatistikaFilterPodmienka> podmienky) {
      if (podmienky == null || podmienky.Count == 0)
        return new List<double>();
      var podmienkySql = podmienky.ToSql("Poznamka", "JeVydaj", "DruhID");
      return MesacnaStatistika(podmienkySql, ucetID, rok, false);
    }

    /// <summary>
    /// Returns exactly twelve totals, January first, with 0 for months that have no rows. The
    /// numeric conditions are concatenated into the SQL text, while the extra filter arrives as an
    /// already built fragment.
    /// </summary>
    static List<double> MesacnaStatistika(string pridavnyFilter, int ucetID, int? rok, bool ignorovane) {
      var podmienky = new List<string>();
      podmienky.Add("UcetID = " + ucetID);
      if (rok != null)
        podmienky.Add("Rok = " + rok.Value);
      if (!ignorovane)
        podmienky.Add("IFNULL(Ignorovat, 0) <> 1");
      podmienky.Add(pridavnyFilter);
      podmienky.RemoveAll(item => string.IsNullOrEmpty(pridavnyFilter));
      var filterSql = string.Join(" AND\n  ", podmienky.ToArray());

      using (var context = Utils.VytvoritContextPrihlaseny("SELECT Mesiac, SUM(Ciastka) AS Ciastka FROM Obraty WHERE " + filterSql + " GROUP BY Mesiac ORDER BY Mesiac", null)) {
        using (var reader = new DataReader(context.Command.ExecuteReader())) {
          var data = new List<double>();
          // Tracks which month the next list slot stands for. The rows come grouped and ordered by
          // Mesiac, so each month appears at most once and in ascending order. For example, rows
          // for month 3 (sum 10) and month 5 (sum 20) produce 0, 0, 10, 0, 20 and then seven
          // trailing zeros.
          var aktualnyMesiac = 1;
          while (reader.Read()) {
            var mesiac = reader.ReadInt32("Mesiac");
            if (mesiac >= 1 && mesiac <= 12) { // to by mali byt stale validne hodnoty, ale pre istotu to este skontrolujem
              var ciastka = reader.ReadDouble("Ciastka", 0).Value;
              while (mesiac != aktualnyMesiac) {
                data.Add(0);
                aktualnyMesiac++;
              }
              data.Add(ciastka);
              aktualnyMesiac++;
            }
          }
          // Pads the months after the last returned row so the list always ends at December.
          while (aktualnyMesiac <= 12) {
            data.Add(0);
            aktualnyMesiac++;
          }
          return data;
        }
      }
    }

    /// <summary>
    /// Maps the current reader row to a filter. Both public loaders share it, so a column added to
    /// Filter needs mapping only here.
    /// </summary>
    static MesacnaStatistikaFilter FilterNacitat(DataReader reader) {
      var filter = new MesacnaStatistikaFilter() {
        FilterID = reader.ReadInt32("FilterID"),
        Popis = reader.ReadString("Popis"),
        Ignorovat = (reader.ReadInt32("Ignorovat") ?? 0) == 1,
        SkupinaFiltrovID = reader.ReadInt32("SkupinaFiltrovID"),
      };
      return filter;
    }

    public static MesacnaStatistikaFilter FilterNacitat(int filterID) {
      using (var context = Utils.VytvoritContextPrihlaseny("SELECT * FROM Filter WHERE FilterID = @FilterID", null)) {
        context.Command.Parameters.AddWithValue("@FilterID", filterID);
        // SingleRow is enough because FilterID identifies one row; null is returned when it does
        // not exist.
        using (var reader = new DataReader(context.Command.ExecuteReader(CommandBehavior.SingleRow))) {
          if (reader.Read())
            return FilterNacitat(reader);
          return null;
        }
      }
    }

    public static List<MesacnaStatistikaFilter> NacitatFiltre() {
      using (var context = Utils.VytvoritContextPrihlaseny("SELECT * FROM Filter ORDER BY Popis", null)) {
        using (var reader = new DataReader(context.Command.ExecuteReader())) {
          var data = new List<MesacnaStatistikaFilter>();
          while (reader.Read())
            data.Add(FilterNacitat(reader));
          return data;
        }
      }
    }

    /// <summary>
    /// Same insert-or-update-by-null-ID pattern as UcetUlozit. Only Popis and the group are saved;
    /// Ignorovat is changed through FilterIgnorovat.
    /// </summary>
    public static void FilterUlozit(MesacnaStatistikaFilter mesacnaStatistikaFilter) {
      if (mesacnaStatistikaFilter == null) return;
      var insert = mesacnaStatistikaFilter.FilterID == null;
      var sql = "INSERT INTO Filter (Popis, SkupinaFiltrovID) VALUES (@Popis, @SkupinaFiltrovID)";
      if (!insert)
        sql = "UPDATE Filter SET Popis = @Popis, SkupinaFiltrovID = @SkupinaFiltrovID WHERE FilterID = @FilterID";
      using (var context = Utils.VytvoritContextPrihlaseny(sql, null)) {
        if (!insert)
          context.Command.Parameters.AddWithValue("@FilterID", mesacnaStatistikaFilter.FilterID);
        context.Command.Parameters.AddWithValue("@Popis", mesacnaStatistikaFilter.Popis);
        context.Command.Parameters.AddWithValue("@SkupinaFiltrovID", mesacnaStatistikaFilter.SkupinaFiltrovID);
        context.Command.ExecuteNonQuery();
        if (insert)
          mesacnaStatistikaFilter.FilterID = Utils.GetLastInsertID("Filter", context);
      }
    }

    public static void FilterIgnorovat(int filterID, bool ignorovat) {
      using (var context = Utils.VytvoritContextPrihlaseny("UPDATE Filter SET Ignorovat = @Ignorovat WHERE FilterID = @FilterID", null)) {
        context.Command.Parameters.AddWithValue("@FilterID", filterID);
        context.Command.Parameters.AddWithValue("@Ignorovat", ignorovat ? 1 : 0);
        context.Command.ExecuteNonQuery();
      }
    }

    public static void FilterVymazat(int filterID) {
      using (var context = Utils.VytvoritContextPrihlaseny("DELETE FROM Filter WHERE FilterID = @FilterID", null)) {
        context.Command.Parameters.AddWithValue("@FilterID", filterID);
        context.Command.ExecuteNonQuery();
      }
    }

    public static List<MesacnaStatistikaFilterPodmienka> NacitatPodmienkyFiltra(int filterID) {
      using (var context = Utils.VytvoritContextPrihlaseny("SELECT * FROM FilterPodmienka WHERE FilterID = @FilterID", null)) {
        context.Command.Parameters.AddWithValue("@FilterID", filterID);
        using (var reader = new DataReader(context.Command.ExecuteReader())) {
          var data = new List<MesacnaStatistikaFilterPodmienka>();
          while (reader.Read()) {
            // A NULL DruhObratuID is mapped to enum value 0, while a NULL FilterID throws.
            var item = new MesacnaStatistikaFilterPodmienka(reader.ReadString("Format"), reader.ReadInt32("FilterID").Value, (DruhObratu) (reader.ReadInt32("DruhObratuID") ?? 0)) {
              FilterPodmienkaID = reader.ReadInt32("FilterPodmienkaID")
            };
            data.Add(item);
          }
          return data;
        }
      }
    }

    /// <summary>
    /// On update the FilterID is not changed, so a condition cannot be moved to another filter. On
    /// insert the owning FilterID is bound and the new ID is written back.
    /// </summary>
    public static void FilterPodmienkaUlozit(MesacnaStatistikaFilterPodmienka data) {
      if (data == null) return;
      var insert = data.FilterPodmienkaID == null;
      var sql = "INSERT INTO FilterPodmienka (Format, FilterID, DruhObratuID) VALUES (@Format, @FilterID, @DruhObratuID)";
      if (!insert)
        sql = "UPDATE FilterPodmienka SET Format = @Format, DruhObratuID = @DruhObratuID WHERE FilterPodmienkaID = @FilterPodmienkaID";
      using (var context = Utils.VytvoritContextPrihlaseny(sql, null)) {
        if (!insert)
          context.Command.Parameters.AddWithValue("@FilterPodmienkaID", data.FilterPodmienkaID);
        else
          context.Command.Parameters.AddWithValue("@FilterID", data.FilterID);
        context.Command.Parameters.AddWithValue("@Format", data.Format);
        context.Command.Parameters.AddWithValue("@DruhObratuID", (int) data.DruhObratu);
        context.Command.ExecuteNonQuery();
        if (insert)
          data.FilterPodmienkaID = Utils.GetLastInsertID("FilterPodmienka", context);
      }
    }

    public static void FilterPodmienkaVymazat(int filterPodmienkaID) {
      using (var context = Utils.VytvoritContextPrihlaseny("DELETE FROM FilterPodmienka WHERE FilterPodmienkaID = @FilterPodmienkaID", null)) {
        context.Command.Parameters.AddWithValue("@FilterPodmienkaID", filterPodmienkaID);
        context.Command.ExecuteNonQuery();
      }
    }

    public static List<SkupinaFiltrovMesacnejStatistiky> NacitatSkupinyFiltrov() {
      using (var context = Utils.VytvoritContextPrihlaseny("SELECT * FROM SkupinaFiltrov", null)) {
        using (var reader = new DataReader(context.Command.ExecuteReader())) {
          var data = new List<SkupinaFiltrovMesacnejStatistiky>();
          while (reader.Read()) {
            var item = new SkupinaFiltrovMesacnejStatistiky(reader.ReadString("Popis")) {
              SkupinaFiltrovID = reader.ReadInt32("SkupinaFiltrovID")
            };
            data.Add(item);
          }
          return data;
        }
      }
    }

    /// <summary>
    /// Same insert-or-update pattern for filter groups. The new ID is read back after the insert.
    /// </summary>
    public static void SkupinyFiltrovUlozit(SkupinaFiltrovMesacnejStatistiky data) {
      if (data == null) return;
      var insert = data.SkupinaFiltrovID == null;
      var sql = "INSERT INTO SkupinaFiltrov (Popis) VALUES (@Popis)";
      if (!insert)
        sql = "UPDATE SkupinaFiltrov SET Popis = @Popis WHERE SkupinaFiltrovID = @SkupinaFiltrovID";
      using (var context = Utils.VytvoritContextPrihlaseny(sql, null)) {
        if (!insert)
          context.Command.Parameters.AddWithValue("@SkupinaFiltrovID", data.SkupinaFiltrovID);
        context.Command.Parameters.AddWithValue("@Popis", data.Popis);
        context.Command.ExecuteNonQuery();
        if (insert)
          data.SkupinaFiltrovID = Utils.GetLastInsertID("SkupinaFiltrov", context);
      }
    }

    public static void SkupinyFiltrovVymazat(int skupinaFiltrovID) {
      using (var context = Utils.VytvoritContextPrihlaseny("DELETE FROM SkupinaFiltrov WHERE SkupinaFiltrovID = @SkupinaFiltrovID", null)) {
        context.Command.Parameters.AddWithValue("@SkupinaFiltrovID", skupinaFiltrovID);
        context.Command.ExecuteNonQuery();
      }
    }

    /// <summary>
    /// Builds the period condition for the given column names. The year is added only if set.
    /// Months are added only when the list is non-empty and does not hold exactly twelve entries,
    /// since twelve means the whole year. For example, months 3 and 4 give "Mesiac IN (3, 4)". With
    /// neither part it returns an empty string, which NacitatObraty then leaves out.
    /// </summary>
    public static string ToSql(this FilterObdobie filter, string nazovStlpcaMesiac, string nazovStlpcaRok) {
      var podmienky = new List<string>();
      if (filter.Rok != null)
        podmienky.Add(string.Format("{0} = {1}", nazovStlpcaRok, filter.Rok.Value));
      if (filter.Mesiace != null && filter.Mesiace.Length > 0 && filter.Mesiace.Length != 12)
        podmienky.Add(string.Format("{0} IN ({1})", nazovStlpcaMesiac, string.Join(", ", filter.Mesiace.Select(mesiac => mesiac.ToString()).ToArray())));
      return string.Join(" AND\n", podmienky.ToArray());
    }

    /// <summary>
    /// Turns one condition into an AND group in parentheses: a case-insensitive substring match on
    /// the text column, plus optional expense and transaction-type tests. Single quotes are doubled
    /// before splicing, so a'b becomes a''b. A null Format matches any non-NULL text. Irelevantne
    /// and Neznamy add no type test.
    /// </summary>
    static string ToSql(this MesacnaStatistikaFilterPodmienka podmienka, string nazovStlpcaPopis, string nazovStlpcaJeVydaj, string nazovStlpcaDruhObratu) {
      var podmienky = new List<string>();
      podmienky.Add(string.Format("{0} LIKE '%{1}%' COLLATE NOCASE", nazovStlpcaPopis, (podmienka.Format ?? string.Empty).Replace("'", "''")));
      if (podmienka.JeVydaj)
        podmienky.Add(string.Format("{0} = 1", nazovStlpcaJeVydaj));
      if (podmienka.DruhObratu != DruhObratu.Irelevantne && podmienka.DruhObratu != DruhObratu.Neznamy)
        podmienky.Add(string.Format("{0} = {1}", nazovStlpcaDruhObratu, (int) podmienka.DruhObratu));
      return "(" + string.Join(" AND\n", podmienky.ToArray()) + ")";
    }

    /// <summary>
    /// Combines the per-condition groups with OR inside one outer pair of parentheses. For example,
    /// two conditions give "((A AND B) OR (C))". An empty list would give "()", which is why
    /// MesacnaStatistikaUzivatelska returns early when it has no conditions.
    /// </summary>
    public static string ToSql(this List<MesacnaStatistikaFilterPodmienka> podmienky, string nazovStlpcaPopis, string nazovStlpcaJeVydaj, string nazovStlpcaDruhObratu) {
      var sql = podmienky.Select(podmienka => podmienka.ToSql(nazovStlpcaPopis, nazovStlpcaJeVydaj, nazovStlpcaDruhObratu));
      return "(" + string.Join(" OR ", sql.ToArray()) + ")";
    }
  }
}
