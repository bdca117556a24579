using System.Collections.Generic;
using System.Text;

public static class CSVReader
{
	/// <summary>
	/// The fields of CSV text in order. A comma or a line break ends a field and empty fields are kept;
	/// a quoted field may hold commas, line breaks and doubled quotes.
	/// </summary>
	public static string[] SplitCsvLine (string p_text) {
		List<string> fields = new List<string>();
		StringBuilder field = new StringBuilder();
		bool quoted = false;
		bool endedLine = true;
		for (int i = 0; i < p_text.Length; i++) {
			char c = p_text[i];
			endedLine = false;
			if (quoted) {
				if (c != '"')
					field.Append(c);
				else if (i + 1 < p_text.Length && p_text[i + 1] == '"')
					field.Append(p_text[++i]);
				else
					quoted = false;
			}
			else if (c == '"') {
				quoted = true;
			}
			else if (c == ',' || c == '\n' || c == '\r') {
				if (c == '\r' && i + 1 < p_text.Length && p_text[i + 1] == '\n')
					i++;
				fields.Add(field.ToString());
				field.Length = 0;
				endedLine = c != ',';
			}
			else {
				field.Append(c);
			}
		}
		if (!endedLine)
			fields.Add(field.ToString());
		return fields.ToArray();
	}
}
