using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Controls.Primitives;

namespace EvidenciaUctov.Utils
{
    public static class EnumUtils
    {
        /// <summary>
        /// Vráti prvý atribút zadaného enum typu
        /// </summary>
        public static T GetFirstAttribute<T>(System.Enum value) where T : class
        {
            if (value == null)
            {
                return null;
            }
            // Looks up the enum member by its name; a value that matches no named member, such as
            // an undefined number, has no field here.
            T[] attribArray = (T[])value.GetType().GetField(value.ToString()).GetCustomAttributes(typeof(T), false);
            if ((attribArray == null) || (attribArray.Length == 0))
            {
                return null;
            }
            return attribArray[0];
        }

        /// <summary>
        /// Vráti prvý atribút 'Description' v poradi definicie danej premennej enum
        /// </summary>
        public static string Description(this System.Enum enumValue)
        {
            DescriptionAttribute descript = GetFirstAttribute<DescriptionAttribute>(enumValue);
            if (descript != null)
            {
                return descript.Description;
            }
            // Members without a Description attribute fall back to their identifier name.
            return enumValue.ToString();
        }

        /// <summary>
        /// Vráti zoznam všetkých hodnot zadaného typu enum s podporou vynechania určitých hodnôt a konverzie na text
        /// </summary>
        public static IEnumerable<T> GetEnumList<T>(params T[] vynechat) where T : struct
        {
            // Values come in the order Enum.GetValues returns them, so drop-down order follows the
            // underlying numeric values.
            List<T> typomList = new List<T>(from T typom in Enum.GetValues(typeof(T)) select typom);
            // Filtering is deferred, so the exclusion list is checked when the result is
            // enumerated; an empty list keeps every value.
            return from T typom in typomList where (vynechat.Contains(typom) == false) select typom;
        }

        /// <summary>
        /// Vráti zoznam zadaného typu enum ako KeyValuePair zoznam s podporou vynechania určitých hodnôt, vhodné pre prepojenie na komponent ComboBox
        /// </summary>
        public static IEnumerable<KeyValuePair<string, T>> GetEnumDictionaryList<T>(params T[] vynechat) where T : struct
        {
            // The key is the display text and the value the enum member; the dialog binds
            // DisplayMemberPath to Key.
            return from item in GetEnumList(vynechat) select new KeyValuePair<string, T>((item as Enum).Description(), item);
        }

        /// <summary>
        /// Vráti zoznam z prvkov z dodaného zoznamu ako KeyValuePair zoznam, vhodné pre prepojenie na komponent ComboBox
        /// </summary>
        public static IEnumerable<KeyValuePair<string, T>> GetEnumDictionaryListFromArray<T>(T[] zoznam) where T : struct
        {
            return from item in zoznam select new KeyValuePair<string, T>((item as Enum).Description(), item);
        }

        /// <summary>
        /// Selektuje dodanú hodnotu v komponente Selector, ktorý je naplnený pomocou 'KeyValuePair' typom
        /// </summary>
        public static void SetEnumDictionaryListValue<T>(this Selector control, T value) where T : struct
        {
            // ItemsSource must be a sequence of KeyValuePair<string, T> of the same T, otherwise
            // the cast throws.
            IEnumerable<KeyValuePair<string, T>> dataContext = (IEnumerable<KeyValuePair<string, T>>)control.ItemsSource;
            // The selected value is set to the matching pair itself; with no match, SelectedValue
            // is set to a default pair with a null key.
            control.SelectedValue = (from item in dataContext where item.Value.Equals(value) select item).FirstOrDefault();
        }

        public static T GetEnumValue<T>(this object value) where T : struct
        {
            // The value must be a boxed KeyValuePair<string, T>; null or any other type throws on
            // unboxing.
            return ((KeyValuePair<string, T>)value).Value;
        }
    }
}
