using PP54LayoutEditor.DataType;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace PP54LayoutEditor.Parser
{
	/// <summary>
	/// Layout data class with all fields
	/// </summary>
	public class PP54LayoutData
	{
		public SeparatorTypeEnum SeparatorType { get; set; }

		public string Number { get; set; }

		public string Version { get; set; }

		public List<PP54Rectangle> Data { get; set; }

		/// <summary>
		/// Return separator character based on separator enumeration
		/// </summary>
		/// <returns></returns>
		private string GetSeparator()
		{
			string separator = string.Empty;
			switch (this.SeparatorType)
			{
				case SeparatorTypeEnum.Hash:
					separator = "#";
					break;
				case SeparatorTypeEnum.At:
					separator = "@";
					break;
				// Any separator type other than Hash or At writes "|".
				default:
					separator = "|";
					break;
			}
			return separator;
		}

		/// <summary>
		/// Add a field in layout data
		/// </summary>
		/// <param name="pp54Rectangle"></param>
		public void AddElement(PP54Rectangle pp54Rectangle)
		{
			if (this.Data == null)
			{
				this.Data = new List<PP54Rectangle>();
			}
			this.Data.Add(pp54Rectangle);
		}

		/// <summary>
		/// Create printer text file with layout data
		/// </summary>
		/// <returns></returns>
		public string CreatePrinterTextFile()
		{
			StringBuilder strBuilderText = new StringBuilder();
			// Header is number, then version, then the separator, with nothing between. Example:
			// "01", "02" and At give "0102@".
			strBuilderText.Append(this.Number).Append(this.Version).Append(this.GetSeparator());

			if (this.Data != null)
			{
				for (int count = 0; count < this.Data.Count; count++)
				{
					strBuilderText.Append(this.Data[count].ToString());
				}
			}
			return strBuilderText.ToString();
		}

		/// <summary>
		/// Parser from file to Layout data structure 
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public bool ParseFromPrinterTextFile(string value)
		{
			// Only files whose fifth character is '@' (dot) or '#' (mm) are accepted. A string
			// shorter than five characters has no header and is not recognised.
			if (value.Length < 5)
			{
				return false;
			}
			if (value[4].Equals('@'))
			{
				this.SeparatorType = SeparatorTypeEnum.At;
			}
			else if (value[4].Equals('#'))
			{
				this.SeparatorType = SeparatorTypeEnum.Hash;
			}
			else {
				return false;
			}

			// The separator position is found before line breaks are removed, so a line break
			// inside the first four characters would shift the header cut.
			int posSeparator = value.IndexOf(this.GetSeparator());
			value = value.Replace(Environment.NewLine, "");

			string headerString = value.Substring(0, posSeparator + 1);
			string rectString = value.Substring(posSeparator + 1);

			// Number and version are taken as two characters each, matching the four-character
			// header that CreatePrinterTextFile writes.
			this.Number= headerString.Substring(0, 2);
			this.Version= headerString.Substring(2, 2);
			
			string[] rectStringN = rectString.Split(this.GetSeparator()[0]);
			
			foreach (string strDataRec in rectStringN)
			{
				// Empty pieces come from a trailing separator or two in a row and are skipped, so
				// they add no field.
				if (strDataRec != "")
				{
					// A record shorter than its fixed part (17 characters for Hash, 18 for At) is
					// not recognised.
					if (strDataRec.Length < (this.SeparatorType == SeparatorTypeEnum.Hash ? 17 : 18))
					{
						return false;
					}
					PP54Rectangle recData = new PP54Rectangle(strDataRec, this.SeparatorType);
					this.AddElement(recData);
				}
			}
			return true;
		}
	}
}
