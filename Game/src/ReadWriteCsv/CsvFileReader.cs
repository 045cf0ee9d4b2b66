using System;
using System.IO;
using System.Text;

namespace ReadWriteCsv
{
	/// <summary>
	/// Reads CSV records from a stream, one CsvRow a call. Fields are separated by commas; a field
	/// that starts with a double quote runs to the closing quote, may hold commas and line breaks,
	/// and writes a quote as "". Blank lines between records are skipped. UTF-8 unless the stream
	/// starts with another byte order mark.
	/// </summary>
	public class CsvFileReader : StreamReader
	{
		private const char Separator = ',';
		private const char Quote = '"';

		public CsvFileReader(Stream stream)
			: base(stream, Encoding.UTF8, true)
		{
		}

		public CsvFileReader(string path)
			: base(path, Encoding.UTF8, true)
		{
		}

		/// <summary>
		/// Fills row with the fields of the next record and sets row.LineText to the record's raw
		/// text (all its lines, joined with '\n'). Returns false, leaving row as it was, when no
		/// record is left. For example the line <c>a,"b,""c""",</c> gives "a", "b,\"c\"" and "".
		/// </summary>
		public bool ReadRow(CsvRow row)
		{
			string line = ReadLine();

			while (line != null && line.Length == 0)
			{
				line = ReadLine();
			}

			if (line == null)
			{
				return false;
			}

			StringBuilder lineText = new StringBuilder(line);
			StringBuilder field = new StringBuilder();
			row.Clear();

			int pos = 0;

			while (true)
			{
				field.Length = 0;

				if (pos < line.Length && line[pos] == Quote)
				{
					// Quoted field: read to the closing quote, across line breaks if needed.
					pos++;

					while (true)
					{
						if (pos >= line.Length)
						{
							string next = ReadLine();

							if (next == null)
							{
								// Unclosed quote at the end of the data: keep what was read.
								break;
							}

							field.Append('\n');
							lineText.Append('\n').Append(next);
							line = next;
							pos = 0;
							continue;
						}

						char c = line[pos];

						if (c == Quote)
						{
							if (pos + 1 < line.Length && line[pos + 1] == Quote)
							{
								field.Append(Quote);
								pos += 2;
								continue;
							}

							pos++;
							break;
						}

						field.Append(c);
						pos++;
					}

					// Text between the closing quote and the next separator is kept as written.
					while (pos < line.Length && line[pos] != Separator)
					{
						field.Append(line[pos]);
						pos++;
					}
				}
				else
				{
					int end = line.IndexOf(Separator, pos);

					if (end < 0)
					{
						end = line.Length;
					}

					field.Append(line, pos, end - pos);
					pos = end;
				}

				row.Add(field.ToString());

				if (pos < line.Length && line[pos] == Separator)
				{
					pos++;
					continue;
				}

				break;
			}

			row.LineText = lineText.ToString();

			return true;
		}
	}
}
