/*
 * Parses item rows from table text into Story_Item objects. The first line is skipped. Each later
 * row is lowercased and cut in turn into an identifier, a note and a start flag with
 * Story_StringReadingHelper.
 */
using System.Collections.Generic;
using System.IO;

public class Story_ItemReader
{
    public static List<Story_Item> GetAllItemsFromText(string text)
    {
        List<Story_Item> items = new List<Story_Item>();
        StringReader reader = new StringReader(text);
        string line = string.Empty;

        using (reader)
        {
            //first line ist nur information über die äußeren Dimensionen der Tabelle
            reader.ReadLine();
            do
            {
                // At the end of the text, line becomes null, and continue jumps to the while
                // check, which ends the loop. Blank lines, and rows whose identifier is empty once
                // blanks are removed, also continue without adding an item.
                line = reader.ReadLine();
                if (string.IsNullOrEmpty(line))
                {
                    continue;
                }
                line = line.ToLower();
                string ident = Story_StringReadingHelper.CutOffSubstring(ref line);
                ident = Story_StringReadingHelper.ExceptBlanks(ident);
                if (string.IsNullOrEmpty(ident))
                {
                    continue;
                }


                Story_Item item = new Story_Item();
                item.identifier = ident;

                item.note = Story_StringReadingHelper.CutOffSubstring(ref line);

                string isStart = Story_StringReadingHelper.CutOffSubstring(ref line);
                isStart = Story_StringReadingHelper.ExceptBlanks(isStart);
                // Any non-blank text in the third cell marks a start item, so both x and no give
                // true.
                item.isStartItem = string.IsNullOrEmpty(isStart) ? false : true;

                items.Add(item);
            } while (line != null);
        }
        return items;
    }
}
