// Stand-in for Microsoft Excel's COM interop (Excel is a host program reached by COM, and there
// is no COM here): only the members the program calls. SaveAs writes the cells to a real .xlsx
// workbook, replacing an existing file; fonts, widths and number formats are accepted and not written.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security;
using System.Text;

namespace Microsoft.Office.Interop.Excel
{
	public enum XlFileFormat
	{
		xlOpenXMLWorkbook = 51
	}

	public enum XlSaveAsAccessMode
	{
		xlNoChange = 1
	}

	public enum XlSaveConflictResolution
	{
		xlUserResolution = 1
	}

	public class Application
	{
		public Application()
		{
			Workbooks = new Workbooks();
		}

		public Workbooks Workbooks { get; private set; }
		public bool Visible { get; set; }

		/// <summary>
		/// Does nothing in this stub; Excel's Quit closes the Excel application.
		/// </summary>
		public void Quit()
		{
		}
	}

	public class Workbooks
	{
		/// <summary>
		/// The template is ignored here; Excel builds the new workbook from it.
		/// </summary>
		public Workbook Add(object template)
		{
			return new Workbook();
		}
	}

	public interface _Workbook
	{
		void Close(object saveChanges, object fileName, object routeWorkbook);
	}

	public class Workbook : _Workbook
	{
		private readonly Worksheet sheet = new Worksheet();

		public object ActiveSheet
		{
			get { return sheet; }
		}

		public bool Saved { get; set; }

		public void SaveAs(object fileName, object fileFormat, object password, object writeResPassword, object readOnlyRecommended, object createBackup, XlSaveAsAccessMode accessMode, object conflictResolution, object addToMru, object textCodepage, object textVisualLayout, object local)
		{
			using (ZipArchive zip = new ZipArchive(File.Create(fileName.ToString()), ZipArchiveMode.Create))
			{
				Write(zip, "[Content_Types].xml", "<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/><Override PartName=\"/xl/workbook.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml\"/><Override PartName=\"/xl/worksheets/sheet1.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml\"/></Types>");
				Write(zip, "_rels/.rels", "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument\" Target=\"xl/workbook.xml\"/></Relationships>");
				Write(zip, "xl/workbook.xml", "<workbook xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\" xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\"><sheets><sheet name=\"" + SecurityElement.Escape(sheet.Name) + "\" sheetId=\"1\" r:id=\"rId1\"/></sheets></workbook>");
				Write(zip, "xl/_rels/workbook.xml.rels", "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/worksheet\" Target=\"worksheets/sheet1.xml\"/></Relationships>");
				Write(zip, "xl/worksheets/sheet1.xml", sheet.ToXml());
			}
		}

		/// <summary>
		/// Does nothing in this stub, whatever saveChanges says; Excel closes the workbook and
		/// saves it first when asked.
		/// </summary>
		public void Close(object saveChanges, object fileName, object routeWorkbook)
		{
		}

		private static void Write(ZipArchive zip, string name, string xml)
		{
			using (StreamWriter writer = new StreamWriter(zip.CreateEntry(name).Open(), new UTF8Encoding(false)))
			{
				writer.Write("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>" + xml);
			}
		}
	}

	public class Worksheet
	{
		internal readonly SortedDictionary<int, SortedDictionary<int, object>> Values = new SortedDictionary<int, SortedDictionary<int, object>>();

		public Worksheet()
		{
			Name = "Sheet1";
			Cells = new Microsoft.Office.Interop.Excel.Range(this);
		}

		public string Name { get; set; }
		public Microsoft.Office.Interop.Excel.Range Cells { get; private set; }

		public Microsoft.Office.Interop.Excel.Range Rows
		{
			get { return Cells; }
		}

		public RangeAccessor Range
		{
			get { return new RangeAccessor(Cells); }
		}

		internal string ToXml()
		{
			StringBuilder xml = new StringBuilder("<worksheet xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\"><sheetData>");
			foreach (KeyValuePair<int, SortedDictionary<int, object>> row in Values)
			{
				xml.Append("<row r=\"" + row.Key + "\">");
				foreach (KeyValuePair<int, object> cell in row.Value)
				{
					string reference = ColumnName(cell.Key) + row.Key;
					// Other types, decimal and DateTime included, are written as text, where Excel
					// would store a number or a date.
					if (cell.Value is int || cell.Value is long || cell.Value is double)
					{
						xml.Append("<c r=\"" + reference + "\"><v>" + Convert.ToString(cell.Value, CultureInfo.InvariantCulture) + "</v></c>");
					}
					else
					{
						xml.Append("<c r=\"" + reference + "\" t=\"inlineStr\"><is><t xml:space=\"preserve\">" + SecurityElement.Escape(Convert.ToString(cell.Value)) + "</t></is></c>");
					}
				}
				xml.Append("</row>");
			}
			return xml.Append("</sheetData></worksheet>").ToString();
		}

		private static string ColumnName(int column)
		{
			string name = "";
			for (; column > 0; column = (column - 1) / 26)
			{
				name = (char)('A' + (column - 1) % 26) + name;
			}
			return name;
		}
	}

	public class Range
	{
		private readonly Worksheet sheet;

		internal Range(Worksheet sheet)
		{
			this.sheet = sheet;
			Font = new Font();
		}

		public object NumberFormat { get; set; }
		public object ColumnWidth { get; set; }
		public Font Font { get; private set; }

		public Range EntireColumn
		{
			get { return this; }
		}

		public object this[object row, object column]
		{
			// Reading gives the whole Cells range for any row and column, unlike Excel, which
			// gives that one cell.
			get { return this; }
			set
			{
				int r = Convert.ToInt32(row);
				if (!sheet.Values.ContainsKey(r))
				{
					sheet.Values[r] = new SortedDictionary<int, object>();
				}
				sheet.Values[r][Convert.ToInt32(column)] = value;
			}
		}
	}

	public class RangeAccessor
	{
		private readonly Range range;

		internal RangeAccessor(Range range)
		{
			this.range = range;
		}

		public Range this[object cell1, object cell2]
		{
			// Gives the whole Cells range whatever the corners, unlike Excel, which gives the
			// block between them.
			get { return range; }
		}
	}

	public class Font
	{
		public object Bold { get; set; }
	}
}
