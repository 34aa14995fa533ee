using System.Collections.Generic;
using System.Text;

/// <summary>
/// Splits CSV text into rows of fields. Fields may be quoted ("a, b"), with "" standing for a
/// quote inside a quoted field; rows end at \n, \r\n or \r. Blank lines are skipped.
/// </summary>
public static class CsvParser2
{
    public static string[][] Parse(string text)
    {
        List<string[]> rows = new List<string[]>();
        if (string.IsNullOrEmpty(text))
        {
            return rows.ToArray();
        }

        List<string> fields = new List<string>();
        StringBuilder field = new StringBuilder();
        bool inQuotes = false;
        bool rowHasContent = false;
        int i = 0;
        while (i < text.Length)
        {
            char c = text[i];
            if (inQuotes)
            {
                if (c == '"')
                {
                    if (i + 1 < text.Length && text[i + 1] == '"')
                    {
                        field.Append('"');
                        i++;
                    }
                    else
                    {
                        inQuotes = false;
                    }
                }
                else
                {
                    field.Append(c);
                }
            }
            else if (c == '"')
            {
                inQuotes = true;
                rowHasContent = true;
            }
            else if (c == ',')
            {
                fields.Add(field.ToString());
                field.Length = 0;
                rowHasContent = true;
            }
            else if (c == '\r' || c == '\n')
            {
                if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
                {
                    i++;
                }
                EndRow(rows, fields, field, rowHasContent);
                rowHasContent = false;
            }
            else
            {
                field.Append(c);
                rowHasContent = true;
            }
            i++;
        }
        EndRow(rows, fields, field, rowHasContent);
        return rows.ToArray();
    }

    private static void EndRow(List<string[]> rows, List<string> fields, StringBuilder field, bool rowHasContent)
    {
        if (rowHasContent)
        {
            fields.Add(field.ToString());
            rows.Add(fields.ToArray());
        }
        fields.Clear();
        field.Length = 0;
    }
}
