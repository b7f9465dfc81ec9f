using System.Collections.Generic;
using System.Text;

/// <summary>
/// Splits CSV text into a dictionary: the first column of each row is the key, the other
/// columns are its values.
/// </summary>
public static class CSVReader
{
    /// <summary>
    /// Rows before _startIndex are skipped. Keys are upper-cased unless _keepKeyCase. Fields may be
    /// quoted with double quotes, which keeps separators and line breaks inside them; "" is a
    /// quote. A separator of '\0' means ','. Empty rows are skipped; a repeated key keeps its last
    /// row.
    /// </summary>
    public static Dictionary<string, string[]> SplitCsvDictionary(string _csv, int _startIndex, bool _keepKeyCase, char _separator)
    {
        if (_separator == '\0')
        {
            _separator = ',';
        }

        Dictionary<string, string[]> result = new Dictionary<string, string[]>();
        List<string[]> rows = SplitRows(_csv, _separator);
        for (int i = _startIndex; i < rows.Count; i++)
        {
            string[] row = rows[i];
            if (row.Length == 0 || string.IsNullOrEmpty(row[0]))
            {
                continue;
            }

            string key = _keepKeyCase ? row[0] : row[0].ToUpper();
            string[] values = new string[row.Length - 1];
            for (int j = 1; j < row.Length; j++)
            {
                values[j - 1] = row[j];
            }
            result[key] = values;
        }
        return result;
    }

    private static List<string[]> SplitRows(string _csv, char _separator)
    {
        List<string[]> rows = new List<string[]>();
        List<string> fields = new List<string>();
        StringBuilder field = new StringBuilder();
        bool quoted = false;

        for (int i = 0; i < _csv.Length; i++)
        {
            char c = _csv[i];
            if (quoted)
            {
                if (c == '"' && i + 1 < _csv.Length && _csv[i + 1] == '"')
                {
                    field.Append('"');
                    i++;
                }
                else if (c == '"')
                {
                    quoted = false;
                }
                else
                {
                    field.Append(c);
                }
            }
            else if (c == '"')
            {
                quoted = true;
            }
            else if (c == _separator)
            {
                fields.Add(field.ToString());
                field.Length = 0;
            }
            else if (c == '\n')
            {
                fields.Add(field.ToString());
                field.Length = 0;
                rows.Add(fields.ToArray());
                fields.Clear();
            }
            else if (c != '\r')
            {
                field.Append(c);
            }
        }

        if (field.Length > 0 || fields.Count > 0)
        {
            fields.Add(field.ToString());
            rows.Add(fields.ToArray());
        }
        return rows;
    }
}
