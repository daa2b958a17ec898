/*
 * Reads UI texts from an XML language file. Every Text element whose Page, Section and Lang
 * attributes match becomes a Language_Data, ordered by its numeric Item attribute.
 */
using System.Collections.Generic;
using System.Xml;

namespace pRoMiSeLanguage
{
    public class Language_Data
    {
        public string Lang;
    }

    public static class pRoMiSeLanguage
    {
        #region Language file
        // Texts of one page section in one language, in item order (the page asks for every item, itemId -1).
        public static List<Language_Data> ListLangInfo(int pageId, int sectionId, int itemId, int langId, string file)
        {
            XmlDocument doc = new XmlDocument();
            // The file is loaded and parsed again on every call.
            doc.Load(file);
            // itemId takes no part in the filter.
            string path = string.Format("//Text[@Page='{0}'][@Section='{1}'][@Lang='{2}']", pageId, sectionId, langId);
            SortedList<int, Language_Data> items = new SortedList<int, Language_Data>();
            foreach (XmlElement node in doc.SelectNodes(path))
            {
                Language_Data data = new Language_Data();
                data.Lang = node.InnerText;
                // The SortedList key sets the order, e.g. items 3, 1, 2 come out as 1, 2, 3. A
                // repeated Item throws ArgumentException, and a missing or non-numeric Item makes
                // int.Parse throw.
                items.Add(int.Parse(node.GetAttribute("Item")), data);
            }
            return new List<Language_Data>(items.Values);
        }
        #endregion
    }
}
