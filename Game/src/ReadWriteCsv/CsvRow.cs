/*
 * A row of CSV cells plus its raw line text; Clone copies both into a new row.
 */
using System;
using System.Collections.Generic;

namespace ReadWriteCsv
{
	public class CsvRow : List<String>
	{
		public String LineText
		{
			get;
			set;
		}

		public CsvRow Clone()
		{
			CsvRow clone = new CsvRow();
			clone.LineText = this.LineText;
			clone.AddRange(this);

			return clone;
		}
	}
}
