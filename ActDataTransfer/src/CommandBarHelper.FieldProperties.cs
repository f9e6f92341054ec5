/*
 * Stores a text and an enabled flag for each field and record type as properties read and written
 * by queries against the field's table and column, and keeps the options read back in the shared
 * Cache. LoadState reads through that cache, and StoreState writes both properties; it replaces
 * the cache entry only when the text property was written. Texts too long to store go to a file
 * beside the executing assembly, and a prefixed path is stored in their place. EditField,
 * ApplyRecordValues and RefreshRecordFull apply stored texts as field values, calling
 * SaveCurrentView before and RefreshCurrentView after. FormatErrorMessage rewrites exception
 * messages using display names, and two helpers wrap the file dialogs.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.ComponentModel;
using Act.Framework;
using Act.Framework.MutableEntities;
using App.Localization;

namespace Act.DataTransfer
{
	public partial class CommandBarHelper
	{
		/// <summary>
		/// Returns the cached PromptOption when there is one; otherwise it reads the text and
		/// enabled properties for this record type, builds the option and caches it. The cache is
		/// keyed by field alone, so a later call with another recordType returns the option cached
		/// by the first call.
		/// </summary>
		public static PromptOption LoadState(MutableEntityFieldDescriptor field, RecordType recordType)
		{
			if(field==null)throw new Exception(string.Intern(StringDecoder.DecodeString("",812898855)));
			if(Cache[field] != null)return (PromptOption) Cache[field]; 
			else
			{
				string storedText = GetFieldProperty(field,
					string.Concat(string.Intern(StringDecoder.DecodeString("",585553972)), recordType.ToString()));
				string storedEnabled = GetFieldProperty(field, 
					string.Concat(string.Intern(StringDecoder.DecodeString("",1048436179)), recordType.ToString()));
				// The option is enabled unless the stored flag value starts with the given prefix.
				bool isEnabled = ! storedEnabled.StartsWith(string.Intern(StringDecoder.DecodeString("",1177896501)));
				PromptOption option = new PromptOption(
					StringHelper.Decode(storedText), isEnabled);
				try
				{
					// Texts starting with the given prefix are read as file references: everything
					// after the first seven characters is opened as a path, and the file's
					// contents replace the text.
					if(option.Text != null)
						if(option.Text.StartsWith(string.Intern(StringDecoder.DecodeString("",481241836))))
						{
							using(StreamReader reader = new System.IO.StreamReader(option.Text.Substring(7)))
							{
								option.Text = reader.ReadToEnd();
								reader.Close();
							}
						}
				}
				catch (Exception ex)
				{
					// A read failure is only shown, so the option keeps the reference text and is
					// still cached below.
					ShowInfo(ex.Message);
				}
				Cache[field] = option;
				return option;
			}
			
		}
		/// <summary>
		/// Builds two statements from the property name, value, table and column. A failure of the
		/// first is reported only when its message lacks the given text, so that one expected
		/// failure passes silently. A failure of the second is shown and returns false.
		/// </summary>
		public static bool SetFieldProperty(MutableEntityFieldDescriptor field, 
			string propertyName, string value)
		{
			string addColumnSql = string.Format(string.Intern(StringDecoder.DecodeString("",526936375)) + propertyName + string.Intern(StringDecoder.DecodeString("",1882723435)), value, GetTableName(field), GetColumnName(field));
			string updateSql = string.Format(string.Intern(StringDecoder.DecodeString("",395574451)) + propertyName + string.Intern(StringDecoder.DecodeString("",37043160)), value, GetTableName(field), GetColumnName(field));
			try
			{
				// A failure here never stops the second statement from running.
				ExecuteNonQuery(addColumnSql);
			}
			catch(Exception ex)
			{
				if(ex.Message.IndexOf(string.Intern(StringDecoder.DecodeString("",841657917))) == -1)
				{
					ShowInfoDialog(ex.ToString());
				}
			}
			try
			{
				ExecuteNonQuery(updateSql);
			}
			catch(Exception ex)
			{
				ShowInfoDialog(ex.ToString());
				return false;
			}
			return true;
		}
		/// <summary>
		/// Returns true when the property for this record type is non-empty after trimming. A
		/// missing result and a blank value both count as no entry.
		/// </summary>
		public static bool HasEntry(MutableEntityFieldDescriptor field, RecordType recordType)
		{
			return "" != GetFieldProperty(field, 
				string.Concat(string.Intern(StringDecoder.DecodeString("",1308308266)), recordType.ToString()));
		}
		/// <summary>
		/// Runs the scalar query under readLock so that concurrent reads are serialized. A null
		/// result gives an empty string, and so does DBNull, whose ToString is empty.
		/// </summary>
		public static string GetFieldProperty(MutableEntityFieldDescriptor field, string propertyName)
		{
			lock(readLock)
			{
				string query = string.Format(string.Intern(
					StringDecoder.DecodeString("",998157057)) + propertyName + string.Intern(StringDecoder.DecodeString("",869284488)),
					GetTableName(field), GetColumnName(field));
				object result = ExecuteScalar(query);
				if(result!=null)
				{
					return result.ToString().Trim();
				}
				return "";
			}
		}
		/// <summary>
		/// Optionally applies the text as a field value, then writes the text and enabled
		/// properties for this record type and refreshes the view. Texts of up to 6000 characters
		/// get a fixed replacement, while longer ones go through StringHelper.Encode, which
		/// receives option.Text by ref.
		/// </summary>
		public static void StoreState(MutableEntityFieldDescriptor field, PromptOption 
			option, RecordType recordType, bool saveValue, SaveTarget target)
		{
			bool stored;
			string storedText;
			if(saveValue && option.IsEnabled)
			{
				SaveFieldValue(field, option.Text, recordType, 
					target);
			}
			if(option.Text.Length <= 6000)
				storedText = option.Text
					.Replace(string.Intern(StringDecoder.DecodeString("",1540634690)), 
						string.Intern(StringDecoder.DecodeString("",571506627)));
			else
				storedText = StringHelper.Encode(ref option.Text);
			// For example, a 6500-character text is encoded, and if the encoded form has 7400 or
			// more characters, the raw text is written to a file and the property holds the
			// prefixed path instead.
			if(storedText.Length >= 7400)
			{
				try
				{
					// The file name comes from the display name and record type, the file sits in
					// the executing assembly's directory, and each store overwrites it. If writing
					// fails, the message is shown and the long text is stored unchanged.
					string fileName = string.Concat(field.DisplayName, 
						string.Intern(StringDecoder.DecodeString("",952747861)), recordType.ToString(), 
						string.Intern(StringDecoder.DecodeString("",1634663167)));
					string filePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
					filePath = string.Concat(filePath, string.Intern(StringDecoder.DecodeString("",2042923969)), fileName);
					using(StreamWriter writer = new StreamWriter(filePath, false))
					{
						writer.Write(option.Text);
						writer.Close();
					}
					storedText = string.Concat(
						string.Intern(StringDecoder.DecodeString("",178659042)), filePath);
				}
				catch (Exception ex)
				{
					ShowInfo(ex.Message);
				}
			}
			stored = SetFieldProperty(field, 
				string.Concat(string.Intern(StringDecoder.DecodeString("",37129276)), 
					recordType.ToString()), storedText);
			// Only a successful text write updates the cache, so a failed write leaves the old
			// cached option in place. The enabled flag is written in either case, and its result
			// is ignored.
			if(stored)Cache[field] = option;
			SetFieldProperty(field, 
				string.Concat(string.Intern(StringDecoder.DecodeString("",1074034771)),
					recordType.ToString()), 
				option.IsEnabled.ToString());
			RefreshCurrentView();
		}
		/// <summary>
		/// Lets the user pick a save target in RecordTypeDialog and then applies the field's stored
		/// text. A missing or empty text only shows a message.
		/// </summary>
		public static void EditField(MutableEntityFieldDescriptor field, RecordType recordType)
		{
			Cursor.Current = Cursors.WaitCursor;
			SaveCurrentView();
			string text = LoadState(field, recordType).Text;
			if(text==null || text.Length <= 0)
				ShowInfo(string.Intern(StringDecoder.DecodeString("",419010747)) + 
					field.DisplayName + string.Intern(StringDecoder.DecodeString("",1704868031)));
			else
			{
				RecordTypeDialog dialog = new RecordTypeDialog(recordType, 
					SaveTarget.Default2);
				if(dialog.ShowDialog() == DialogResult.OK)
				{

					try
					{
						SaveFieldValue(field, text, recordType, 
							dialog.GetSelectedView());
					}
					catch(Exception ex)
					{
						ShowInfo(ex.Message);
					}
					// cachedValue stays null when LoadCachedValue throws, so FormatErrorMessage
					// falls back to its null type name. The field value on the current entity is
					// then set to null.
					object cachedValue = null;
					try
					{
						cachedValue = LoadCachedValue(text, recordType);
					}
					catch (Exception ex)
					{
						ShowTitledInfo(FormatErrorMessage(ex.Message, cachedValue, recordType),
							string.Intern(StringDecoder.DecodeString("",1805541449)) + field.DisplayName + string.Intern(StringDecoder.DecodeString("",1370384625)));
						SetFieldValue(field, 
							GetCurrentEntity(recordType), null);
					}
					RefreshCurrentView();
				}
			}
			Cursor.Current = Cursors.Default;
		}
		/// <summary>
		/// Under dialogLock, applies the stored text of each field of the record type. Disabled
		/// fields are skipped unless force is set, null or empty texts are skipped, and a failing
		/// field is ignored so that the remaining fields are still applied.
		/// </summary>
		public static void ApplyRecordValues(RecordType recordType, SaveTarget target, bool force)
		{
			lock(dialogLock)
			{
				foreach (MutableEntityFieldDescriptor field in GetFieldDescriptors(recordType))
				{
					PromptOption option = LoadState(field, recordType);
					string text;
					if(option.IsEnabled || force)
					{
						text = option.Text;
						if(text != null)
						{
							if(text.Length > 0)
								try
								{
									SaveFieldValue(field, text, recordType,
										target);
								}
								catch{}
						}
					}
				}
			}
		}
		/// <summary>
		/// Uses SaveTarget.Default2 without force.
		/// </summary>
		public static void RefreshRecord(RecordType recordType, bool refreshView)
		{
			RefreshRecordFull(recordType, SaveTarget.Default2, false, refreshView);
		}
		public static void RefreshRecordFull(RecordType recordType, SaveTarget target, 
			bool force, bool refreshView)
		{
			Cursor.Current = Cursors.WaitCursor;
			SaveCurrentView();
			ApplyRecordValues(recordType, target, force);
			if(refreshView)
			{
				RefreshCurrentView();
			}
			Cursor.Current = Cursors.Default;
		}
		/// <summary>
		/// Rewrites an error message through a fixed sequence of replacements. The inner block runs
		/// only when the message contains a given marker, and it appends the runtime type name of
		/// value, or a fallback name when value is null. After that, each field's full name, both
		/// as-is and with dots turned into spaces, is replaced with a form built from the display
		/// name. Table and column names are replaced only after all full names have been handled.
		/// </summary>
		public static string FormatErrorMessage(string message, object value, RecordType recordType)
		{
			message = message.Replace(
				string.Intern(StringDecoder.DecodeString("",2135319979)),
				string.Intern(StringDecoder.DecodeString("",256838694)));
			message = message.Replace(
				string.Intern(StringDecoder.DecodeString("",1725508422)),
				string.Intern(StringDecoder.DecodeString("",1349587785)));
			message = message.Replace(
				string.Intern(StringDecoder.DecodeString("",866275150)),
				string.Intern(StringDecoder.DecodeString("",964047721)));
			message = message.Replace(
				string.Intern(StringDecoder.DecodeString("",1896148815)), "");
			string typeName = (value == null 
				? string.Intern(StringDecoder.DecodeString("",1358997795)) 
				: value.GetType().ToString());
			if(message.IndexOf(
				string.Intern(StringDecoder.DecodeString("",1325090930))) >= 0)
			{
				message = string.Concat(message, 
					string.Intern(StringDecoder.DecodeString("",883647837)), typeName,
					string.Intern(StringDecoder.DecodeString("",1096248327)));
				message = message.Replace(
					string.Intern(StringDecoder.DecodeString("",1697782564)),
					string.Intern(StringDecoder.DecodeString("",393888108)));
				message = message.Replace(
					string.Intern(StringDecoder.DecodeString("",1028169588)), "");
				message = message.Replace(
					string.Intern(StringDecoder.DecodeString("",1760419774)),
					string.Intern(StringDecoder.DecodeString("",2054285977)));
				message = message.Replace(
					string.Intern(StringDecoder.DecodeString("",484532593)),
					string.Intern(StringDecoder.DecodeString("",1419118163)));
				message = message.Replace(
					string.Intern(StringDecoder.DecodeString("",88715643)),
					string.Intern(StringDecoder.DecodeString("",962515404)));
				message = message.Replace(
					string.Intern(StringDecoder.DecodeString("",1617648849)),
					string.Intern(StringDecoder.DecodeString("",1871708239)));
				message = message.Replace(
					string.Intern(StringDecoder.DecodeString("",1625189022)),
					string.Intern(StringDecoder.DecodeString("",1079419103)));
			}
			foreach (MutableEntityFieldDescriptor field in GetFieldDescriptors(recordType))
			{
				message = message.Replace(GetFullFieldName(field), 
					string.Concat(
					string.Intern(StringDecoder.DecodeString("",1236254702)),
					field.DisplayName, string.Intern(StringDecoder.DecodeString("",1770270743))));
				message = message.Replace(GetFullFieldName(field).Replace('.', ' '), 
					string.Concat(
					string.Intern(StringDecoder.DecodeString("",704582112)),
					field.DisplayName, string.Intern(StringDecoder.DecodeString("",871885926))));
			}
			foreach (MutableEntityFieldDescriptor field in GetFieldDescriptors(recordType))
			{
				message = message.Replace(GetTableName(field), 
					string.Concat(string.Intern(StringDecoder.DecodeString("",1517376085)),
					recordType.ToString(), 
					string.Intern(StringDecoder.DecodeString("",1927253723))));
				message = message.Replace(GetColumnName(field), 
					string.Concat(string.Intern(StringDecoder.DecodeString("",2020038866)),
					field.DisplayName, 
					string.Intern(StringDecoder.DecodeString("",410385246))));
			}
			return message;
		}

		/// <summary>
		/// Returns the chosen path, or null when the dialog is cancelled. A null initialDirectory
		/// keeps the dialog's default folder.
		/// </summary>
		public static string ShowOpenFileDialog(
			string title, string filter, string initialDirectory)
		{
			using(OpenFileDialog dialog = new OpenFileDialog())
			{
				dialog.DereferenceLinks = true;
				dialog.RestoreDirectory = true;
				dialog.Title = title;
				dialog.Filter = filter;

				if(initialDirectory != null)
				{
					dialog.InitialDirectory = initialDirectory;
				}
				if(dialog.ShowDialog() == DialogResult.OK)
					return dialog.FileName;
				return null;
			}
		}
		/// <summary>
		/// Works like the open dialog but suggests fileName. The dialog is created before the using
		/// block, yet the using block still disposes it on both return paths.
		/// </summary>
		public static string ShowSaveFileDialog(string title, string filter, string fileName)
		{
			SaveFileDialog dialog = new SaveFileDialog();
			dialog.RestoreDirectory = true;
			dialog.Title = title;
			dialog.Filter = filter;
			if(fileName != null)
			{
				dialog.FileName = fileName;
			}
			using(dialog)
				if(dialog.ShowDialog() == DialogResult.OK)
					return dialog.FileName;
			return null;
		}
	}
}
