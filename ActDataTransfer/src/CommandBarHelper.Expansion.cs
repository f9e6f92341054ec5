/*
 * Turns a calculated-field expression into SQL text: Expand picks a table prefix by record type,
 * rewrites each "#" field token in the expression into an aliased column reference, and appends
 * one fragment per distinct field to a growing SQL string. For some tables it also appends a value
 * from GetFieldFormat, GetFieldSetting or GetFieldDataType for that field. GetFieldFormat maps a
 * field name to one of four formats by its position in a cached name table, or falls back to a
 * token lookup.
 */
using System;
using System.Text.RegularExpressions;
using Act.Framework;
using Act.Framework.Database;
using Act.Framework.MutableEntities;
using App.Localization;

namespace Act.DataTransfer {
	public partial class CommandBarHelper {
		/// <summary>
		/// Built on the first GetFieldFormat call and kept for the process; the position of each
		/// entry selects its format group.
		/// </summary>
		private static string[] _fieldFormatNames;

		/// <summary>
		/// Both ref arguments are written: prefix always gets the record type's prefix (before the
		/// empty-expression return), and translatableExpression comes back with field tokens
		/// replaced by column expressions.
		/// </summary>
		public static string Expand(ref string translatableExpression, RecordType recordType,
			ref string prefix, ExpansionCallback callback) {

			// Company and Opportunity share one prefix; any other record type throws before
			// anything is built.
			if (recordType == RecordType.Contact)
				prefix = StringDecoder.DecodeString("", 570857540);

			else if (recordType == RecordType.Group)
				prefix = StringDecoder.DecodeString("", 1652636779);

			else if ((recordType == RecordType.Company) || (recordType == RecordType.Opportunity))
				prefix = StringDecoder.DecodeString("", 1229270762);
			else
				throw new Exception("An unsupported record type has been introduced into Calculated Fields General Code.");

			string sqlString = StringDecoder.DecodeString("", 1259909249) + prefix;

			// A blank or whitespace-only expression yields just the base SQL and leaves the
			// expression unchanged.
			if (translatableExpression.Trim().Length == 0)
				return sqlString;

			translatableExpression = tokenPattern.Replace(translatableExpression, new MatchEvaluator(NormalizeMatch));

			// Counts every "#" token, including repeats that are skipped below, so alias numbers
			// can have gaps; a third field gets an alias ending in "3".
			int fieldCount = 0;
			foreach (Match match in tokenPattern.Matches(translatableExpression))
			{
				if (!match.Value.StartsWith("#"))
					continue;

				// Drops the leading "#" and the final character of the token, then trims the name
				// between them.
				String fieldName = match.Value.Substring(1, match.Value.Length - 2).Trim();
				MutableEntityFieldDescriptor fieldDescriptor = GetFieldDescriptor(fieldName, recordType);
				fieldCount++;
				string fieldAlias = StringDecoder.DecodeString("", 1766019825) + fieldCount.ToString();
				String replaceWith = fieldAlias + StringDecoder.DecodeString("", 327965603) + GetColumnName(fieldDescriptor);
				// Numeric and date fields are wrapped in conversion functions; every other type
				// keeps the plain aliased column.
				switch (fieldDescriptor.ACTFieldType)
				{
					case FieldDataType.Currency:
					case FieldDataType.Number:
					case FieldDataType.Integer:
						replaceWith = "dbo.baStringToMoney(" + replaceWith + ")";
						break;
					case FieldDataType.Date:
						replaceWith = "dbo.baStringToDate(" + replaceWith + ")";
						break;
				}

				// String.Replace below swaps out every occurrence, so a repeated token is gone by
				// its second match and is skipped here; each field thus gets one callback and one
				// SQL fragment.
				if (translatableExpression.IndexOf(match.Value) == -1)
					continue;

				translatableExpression = translatableExpression.Replace(match.Value, replaceWith);
				if (null != callback)
					callback(fieldName, recordType);

				String tableName = GetTableName(fieldDescriptor);
				String sqlPrefix = prefix + StringDecoder.DecodeString("", 1782217290);
				String sqlSuffix = prefix + StringDecoder.DecodeString("", 1225677038);
				// These three columns replace the default prefix-based join pieces with fixed
				// expressions; the later checks win if a name matched more than one.
				if (fieldDescriptor.ColumnName == "ap_vend_key")
				{
					sqlPrefix = "ap_vend_key";
					sqlSuffix = "";
				}

				if (fieldDescriptor.ColumnName == "CHK_VEND_PAY_DATE")
				{
					sqlPrefix = "dbo.baFnMaxPaidInvDate(chk_cursor_key)";
					sqlSuffix = StringDecoder.DecodeString("", 1813334356);
				}

				if (fieldDescriptor.ColumnName == StringDecoder.DecodeString("", 1976826225))
				{
					sqlPrefix = StringDecoder.DecodeString("", 407188360);
					sqlSuffix = StringDecoder.DecodeString("", 1888499892);
				}

				sqlString = sqlString + string.Format(StringDecoder.DecodeString("", 2012011409), tableName, fieldAlias,
					StringDecoder.DecodeString("", 667881455) + prefix, sqlPrefix, sqlSuffix);

				// Table names are compared trimmed and upper-cased, so case and padding
				// differences still match.
				string tableKey = tableName.Trim().ToUpper();
				if (tableKey == StringDecoder.DecodeString("", 1531027613))
				{
					sqlString = sqlString + StringDecoder.DecodeString("", 837785104) + fieldAlias
						+ StringDecoder.DecodeString("", 747947352) + GetFieldFormat(fieldName)
						+ StringDecoder.DecodeString("", 1509671975);
				}
				else if (tableKey == StringDecoder.DecodeString("", 341538604))
				{
					sqlString = sqlString + StringDecoder.DecodeString("", 1042956966) + fieldAlias
						+ StringDecoder.DecodeString("", 1699896285) + GetFieldSetting(fieldName)
						+ StringDecoder.DecodeString("", 435242612);
				}
				else if (tableKey == StringDecoder.DecodeString("", 646575851))
				{
					sqlString = sqlString + StringDecoder.DecodeString("", 986806894) + fieldAlias
						+ StringDecoder.DecodeString("", 1774505395) + GetFieldDataType(fieldName)
						+ StringDecoder.DecodeString("", 124473252);
				}
			}

			return sqlString;
		}

		/// <summary>
		/// The trimmed name is lowercased before lookup, so only table entries written in lowercase
		/// can ever match.
		/// </summary>
		public static string GetFieldFormat(string fieldName) {
			if (_fieldFormatNames == null)
			{
				_fieldFormatNames = new string[] {
					StringDecoder.DecodeString("", 2076871722),
					StringDecoder.DecodeString("", 1290323778),
					StringDecoder.DecodeString("", 405815784),
					StringDecoder.DecodeString("", 695489876),
					StringDecoder.DecodeString("", 1066758966),
					StringDecoder.DecodeString("", 2071077476),
					StringDecoder.DecodeString("", 1840041277),
					StringDecoder.DecodeString("", 1593560361),
					StringDecoder.DecodeString("", 1839994880),
					StringDecoder.DecodeString("", 500463068),
					StringDecoder.DecodeString("", 15231429),
					StringDecoder.DecodeString("", 1569412948),
					StringDecoder.DecodeString("", 547849057),
					StringDecoder.DecodeString("", 1419988605),
					StringDecoder.DecodeString("", 1752095268),
					StringDecoder.DecodeString("", 1237344531),
					StringDecoder.DecodeString("", 474219247),
					StringDecoder.DecodeString("", 1953416758),
					StringDecoder.DecodeString("", 1113213709),
					StringDecoder.DecodeString("", 1891135797),
					StringDecoder.DecodeString("", 509819501),
					StringDecoder.DecodeString("", 947117777),
					StringDecoder.DecodeString("", 1124511964),
					StringDecoder.DecodeString("", 1326190928),
					StringDecoder.DecodeString("", 329564723),
					StringDecoder.DecodeString("", 1875035788),
					StringDecoder.DecodeString("", 1204142664),
					StringDecoder.DecodeString("", 1643020688)
				};
			}

			string fieldFormat;
			int formatIndex = Array.IndexOf(_fieldFormatNames, fieldName.Trim().ToLower());
			// The 28 entries form four groups: positions 0–6, 7–13, 14–20 and 21–27; position 9,
			// for example, takes the second format.
			if (formatIndex >= 0 && formatIndex <= 6)
				fieldFormat = StringDecoder.DecodeString("", 1524570327);
			else if (formatIndex >= 7 && formatIndex <= 13)
				fieldFormat = StringDecoder.DecodeString("", 1534150249);
			else if (formatIndex >= 14 && formatIndex <= 20)
				fieldFormat = StringDecoder.DecodeString("", 430610240);
			else if (formatIndex >= 21)
				fieldFormat = StringDecoder.DecodeString("", 174879389);
			else
			{
				// Names missing from the table (position -1) are looked up as a token value; any
				// exception from that lookup yields a fixed default format instead of propagating.
				try
				{
					fieldFormat = GetTokenValue(fieldName, StringDecoder.DecodeString("", 1357623953));
				}
				catch
				{
					fieldFormat = StringDecoder.DecodeString("", 1365961014);
				}
			}

			return fieldFormat;
		}
	}
}
