/*
 * Reads and writes host records through two paths: the host framework's field descriptors and
 * entity fields, and direct commands on a database connection built from the session's connection
 * string. Field names are resolved to descriptors through FindFieldDescriptor, then to table and
 * column names through GetTableName and GetColumnName, which swap some columns for fixed names.
 * Initialize must run first, because the other methods reach the host only through the stored
 * Application. Commands share one cached connection guarded by connectionLock, and ExecuteNonQuery
 * and ExecuteScalar run one at a time under CommandLock.
 */
namespace Act.DataTransfer
{
	#region Using directives

	using System;
	using System.IO;
	using Act.Data;
	using Act.Shared;
	using System.ComponentModel;
	using System.Collections;
	using System.Data;
	using System.Data.SqlClient;
	using System.Collections.Generic;
	using Act.Framework;
	using Act.Framework.Contacts;
	using Act.Framework.Entities;
	using Act.Framework.Companies;
	using Act.Framework.Lookups;
	using Act.Framework.ComponentModel;
	using System.Text.RegularExpressions;
	using Act.Shared.Collections;
	using System.Windows.Forms;
	using Act.Framework.PickLists;
	using Act.Framework.Groups;
	using Act.Framework.MutableEntities;
	using Act.UI;
	using System.Threading;
	using Act.Data.ActDb;
	using Act.Framework;
	using System.Security.Permissions;
	using App.Localization;
	#endregion

	public partial class CommandBarHelper
	{
		private const String baseUrl = "http://www.vendor.example";
		/// <summary>
		/// Upper-case copy of Words, filled by Initialize and null before it.
		/// </summary>
		public static String[] ReservedWords;

	    /// <summary>
	    /// The pattern is a fixed prefix, then each word wrapped in fixed text, then a fixed
	    /// suffix; Multiline lets anchors match at each line.
	    /// </summary>
	    private static Regex BuildMatchPattern()
		{
			string pattern = string.Intern(StringDecoder.DecodeString("", 1274676063));
			foreach (string word in Words)
				pattern += string.Intern(StringDecoder.DecodeString("", 1169381202)) + word + string.Intern(StringDecoder.DecodeString("", 1915698160));
			pattern += string.Intern(StringDecoder.DecodeString("", 940414015));
			return new Regex(pattern, RegexOptions.Compiled | RegexOptions.Multiline);
		}


		public static void Initialize(ActApplication application)
		{
			Application = application;
			// Dropping the cached connection makes the next GetCachedConnection open a fresh one
			// for this application.
			CommandBarHelper.Cache.Clear();
			CommandBarHelper.cachedConnection = null;
			ArrayList upperWords = new ArrayList();
			foreach (string word in Words)
				upperWords.Add(word.ToUpper());
			ReservedWords = (String[])upperWords.ToArray(typeof(String));
		}

		public static void Shutdown()
		{
			// Takes the same lock as GetCachedConnection, so the connection is not closed while
			// another thread is opening it.
			lock (connectionLock)
				if (cachedConnection != null) cachedConnection.Close();
		}


		#region Debug Methods for UATs and Prod issues

		public static void LogError(String message)
		{
			try
			{
				System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace();
				// The stack trace is taken here, so it shows the caller's path; any failure while
				// showing the dialog is swallowed.
				CommandBarHelper.ShowInfoDialog(message + string.Intern(StringDecoder.DecodeString("", 153124941)) + stackTrace.ToString());
			}
			catch
			{
			}
		}

		public static void LogDebug(String message)
		{
		}

		#endregion


		#region Lookup Methods

		public static object GetContactValue(Contact contact, string fieldName)
		{
			return GetRecordValue(contact.ID, fieldName);
		}

		public static object GetRecordValue(Guid recordId, string fieldName)
		{
			// One field name is swapped for another before the lookup, and descriptors always come
			// from the Contact record type.
			if (fieldName == string.Intern(StringDecoder.DecodeString("", 745564076)))
				fieldName = string.Intern(StringDecoder.DecodeString("", 107522046));
			MutableEntityFieldDescriptor descriptor = GetFieldDescriptor(fieldName, RecordType.Contact);
			string query = string.Intern(StringDecoder.DecodeString("", 1075897878)) + descriptor.ColumnName + string.Intern(StringDecoder.DecodeString("", 1058026111));
			string tableName = GetTableName(descriptor);
			// Runs at most twice: the first pass adds a clause naming the field's table when it
			// differs from the fixed one, then sets tableName to that fixed name, so the second
			// pass adds the record ID and executes.
			while (true)
			{
				if (tableName != string.Intern(StringDecoder.DecodeString("", 1402987436)))
				{
					query = query + string.Intern(StringDecoder.DecodeString("", 1990689230)) + tableName + string.Intern(StringDecoder.DecodeString("", 1776726634)) + tableName + string.Intern(StringDecoder.DecodeString("", 73746849));
					tableName = string.Intern(StringDecoder.DecodeString("", 1402987436));
				}
				else
				{
					query = query + string.Intern(StringDecoder.DecodeString("", 1771808391)) + recordId.ToString() + string.Intern(StringDecoder.DecodeString("", 1644434847));
					return CommandBarHelper.ExecuteScalar(query);
				}
			}
		}

		/// <summary>
		/// Three passes in order: display name, then raw table and column joined by a separator,
		/// then the mapped names from GetTableName and GetColumnName. A display-name match wins
		/// even when a later pass would also match.
		/// </summary>
		public static MutableEntityFieldDescriptor FindFieldDescriptor(string fieldName, MutableEntityFieldDescriptor[] descriptors)
		{
			foreach (MutableEntityFieldDescriptor descriptor in descriptors)
				if (descriptor.DisplayName == fieldName)
					return descriptor;
			foreach (MutableEntityFieldDescriptor descriptor in descriptors)
				if (descriptor.TableName + string.Intern(StringDecoder.DecodeString("", 14529368)) + descriptor.ColumnName == fieldName)
					return descriptor;
			foreach (MutableEntityFieldDescriptor descriptor in descriptors)
				if (CommandBarHelper.GetTableName(descriptor) + string.Intern(StringDecoder.DecodeString("", 880038981)) + CommandBarHelper.GetColumnName(descriptor) == fieldName)
					return descriptor;
			return null;
		}

		public static MutableEntityFieldDescriptor GetFieldDescriptor(string fieldName, RecordType recordType)
		{
			MutableEntityFieldDescriptor descriptor = CommandBarHelper.FindFieldDescriptor(fieldName, CommandBarHelper.GetFieldDescriptors(recordType));
			// Callers such as SaveEntityField rely on this exception, so an unknown field stops
			// the save instead of writing nothing.
			if (descriptor == null)
				throw new Exception(recordType.ToString() + string.Intern(StringDecoder.DecodeString("", 212352710)) + fieldName + string.Intern(StringDecoder.DecodeString("", 1367644468)));
			return descriptor;
		}

		public static string GetFullFieldName(MutableEntityFieldDescriptor descriptor)
		{
			return CommandBarHelper.GetTableName(descriptor) + string.Intern(StringDecoder.DecodeString("", 413027189)) + CommandBarHelper.GetColumnName(descriptor);
		}

		public static string GetFullFieldName(string fieldName, RecordType recordType)
		{
			MutableEntityFieldDescriptor descriptor = GetFieldDescriptor(fieldName, recordType);
			return GetFullFieldName(descriptor);
		}

		public static string GetTableName(string fieldName, RecordType recordType)
		{
			MutableEntityFieldDescriptor descriptor = GetFieldDescriptor(fieldName, recordType);
			return GetTableName(descriptor);
		}

		public static string GetDisplayName(string fieldName, RecordType recordType)
		{
			MutableEntityFieldDescriptor descriptor = GetFieldDescriptor(fieldName, recordType);
			return descriptor.DisplayName;
		}

		/// <summary>
		/// A blank display name keeps the raw table; three known columns map to fixed tables;
		/// otherwise a named value is searched up to 10 levels inside the descriptor, and the raw
		/// table is used when it is missing or blank.
		/// </summary>
		public static string GetTableName(MutableEntityFieldDescriptor descriptor)
		{
			if (descriptor.DisplayName == null || descriptor.DisplayName.Trim().Length == 0)
				return descriptor.TableName;
			if (descriptor.ColumnName == string.Intern(StringDecoder.DecodeString("", 548564668)))
				return string.Intern(StringDecoder.DecodeString("", 689436303));
			if (descriptor.ColumnName == string.Intern(StringDecoder.DecodeString("", 117713338)))
				return string.Intern(StringDecoder.DecodeString("", 2127674956));
			if (descriptor.ColumnName == string.Intern(StringDecoder.DecodeString("", 257922151)))
				return string.Intern(StringDecoder.DecodeString("", 1780253382));
			object value = FindFieldValue(descriptor, string.Intern(StringDecoder.DecodeString("", 1180302037)), 10);
			if (value == null || (value as string).Trim().Length == 0)
				value = descriptor.TableName;
			return (string)value;
		}

		/// <summary>
		/// Unlike GetTableName, the three fixed column mappings are checked before the display-name
		/// test, so they apply even to descriptors with a blank display name.
		/// </summary>
		public static string GetColumnName(MutableEntityFieldDescriptor descriptor)
		{
			if (descriptor.ColumnName == string.Intern(StringDecoder.DecodeString("", 2057867702)))
				return string.Intern(StringDecoder.DecodeString("", 1650457487));
			if (descriptor.ColumnName == string.Intern(StringDecoder.DecodeString("", 1239435073)))
				return string.Intern(StringDecoder.DecodeString("", 1708452117));
			if (descriptor.ColumnName == string.Intern(StringDecoder.DecodeString("", 1347008041)))
				return string.Intern(StringDecoder.DecodeString("", 652895444));
			if (descriptor.DisplayName == null || descriptor.DisplayName.Trim().Length == 0)
				return descriptor.ColumnName;
			object value = FindFieldValue(descriptor, string.Intern(StringDecoder.DecodeString("", 1931856909)), 10);
			if (value == null || (value as string).Trim().Length == 0)
				value = descriptor.ColumnName;
			return (string)value;
		}

		public static string GetColumnName(string fieldName, RecordType recordType)
		{
			MutableEntityFieldDescriptor descriptor = GetFieldDescriptor(fieldName, recordType);
			return GetColumnName(descriptor);
		}

		#endregion


		#region ActFramework Methods

		public static MutableEntityFieldDescriptor[] GetFieldDescriptors(RecordType recordType)
		{
			// Group and Opportunity share the group descriptors; any other record type gives null.
			lock (cacheLock)
			{
                switch (recordType)
                {
                    case RecordType.Contact:
                        return Application.ActFramework.Contacts.GetContactFieldDescriptors();
                    case RecordType.Company:
                        return Application.ActFramework.Companies.GetCompanyFieldDescriptors();
                    case RecordType.Group:
                    case RecordType.Opportunity:
                        return Application.ActFramework.Groups.GetGroupFieldDescriptors();
                    default:
                        return null;
                }
			}
		}

		#endregion ActFramework Methods


		#region Database Methods

		public static ActDbConnection GetConnection()
		{
			// The assert lets the reflective read of the session manager's private field go ahead
			// under partial trust.
			ReflectionPermission permission = new ReflectionPermission(ReflectionPermissionFlag.AllFlags);
			permission.Assert();
			CommandLoader loader = (CommandLoader)GetFieldValue(Application.ActFramework.SessionManager, typeof(CommandLoader));
			// A new connection on each call; the caller opens and closes it, as ExecuteCommand
			// does.
			return new ActDbConnection(loader.ConnectionString);
		}

		public static void ExecuteCommand(string commandText, string databaseName)
		{
			ActDbConnection connection = GetConnection();
			connection.Open();
			try
			{
				// A null databaseName keeps the connection's default database.
				if (databaseName != null)
					connection.ChangeDatabase(databaseName);
				using (ActDbCommand command = new ActDbCommand(commandText, connection))
				{
					command.CommandType = CommandType.Text;
					command.ExecuteNonQuery();
				}
			}
			finally
			{
				// Closing in finally releases the connection even when the command throws.
				connection.Close();
			}
		}


		public static ActDbConnection GetCachedConnection()
		{
			lock (connectionLock)
			{
				if (cachedConnection == null)
				{
					ReflectionPermission permission = new ReflectionPermission(ReflectionPermissionFlag.AllFlags);
					permission.Assert();
					CommandLoader loader = (CommandLoader)GetFieldValue(Application.ActFramework.SessionManager, typeof(CommandLoader));
					ConnectionPassword = loader.Password;
					cachedConnection = new ActDbConnection(loader.ConnectionString);
					cachedConnection.Open();
				}
				// A cached connection that is no longer open is replaced with a new one rather
				// than reopened.
				if (cachedConnection.State != ConnectionState.Open)
				{
					ReflectionPermission permission = new ReflectionPermission(ReflectionPermissionFlag.AllFlags);
					permission.Assert();
					CommandLoader loader = (CommandLoader)GetFieldValue(Application.ActFramework.SessionManager, typeof(CommandLoader));
					ConnectionPassword = loader.Password;
					cachedConnection = new ActDbConnection(loader.ConnectionString);
					cachedConnection.Open();
				}
				return cachedConnection;
			}
		}

		public static ActDbCommand CreateCommand(string commandText)
		{
			ActDbCommand command = new ActDbCommand(commandText, GetCachedConnection());
			command.CommandType = CommandType.Text;
			// 3600*10 gives 36000 seconds, so a command may run for ten hours before timing out.
			command.CommandTimeout = 3600*10;
			return command;
		}

		public static int ExecuteNonQuery(string commandText)
		{
			// All commands share the one cached connection, so they run one at a time under this
			// lock.
			lock (CommandLock)
				using (ActDbCommand command = CreateCommand(commandText))
					return command.ExecuteNonQuery();
		}

		public static int ExecuteNonQuery(ActDbCommand command)
		{
			lock (CommandLock)
				return command.ExecuteNonQuery();
		}

		public static object ExecuteScalar(string commandText)
		{
			lock (CommandLock)
				using (ActDbCommand command = CreateCommand(commandText))
					return command.ExecuteScalar();
		}

		public static IDataReader ExecuteReader(string commandText)
		{
			// Unlike the other execute methods this takes no CommandLock and does not dispose the
			// command; the reader holds the shared connection until the caller disposes it.
			return CreateCommand(commandText).ExecuteReader(CommandBehavior.SingleResult);
		}

		#endregion Database Methods


		#region Macrolevel data retrieving methods

		public static Contact FindContact(string contactName)
		{
			// A null name throws, while a blank one just returns null.
			if (contactName == null) throw new Exception(string.Intern(StringDecoder.DecodeString("", 104660086)));
			if (contactName.Trim().Length == 0) return null;
			ActApplication application = Application;
			CriteriaColumn criteriaColumn = application.ActFramework.Lookups.GetCriteriaColumn(string.Intern(StringDecoder.DecodeString("", 1677807939)), true);
			// The lookup uses an equal-to match on the trimmed name, and only the first matching
			// contact is returned.
			ContactLookup lookup = application.ActFramework.Lookups.LookupContactsReplace(contactName.Trim(), OperatorEnum.EqualTo, criteriaColumn, true, true);
			ContactList contacts = lookup.GetContacts(null);
			if (contacts.Count > 0)
				return contacts[0];
			return null;
		}

		#endregion Macrolevel data retrieving methods


		#region Common I/O Methods

		public static void CopyStream(Stream source, Stream destination)
		{
			byte[] buffer = new byte[4096 * 2];
			int bytesRead;
			// Copies in 8192-byte blocks until Read returns 0; neither stream is flushed or
			// closed.
			while ((bytesRead = source.Read(buffer, 0, 4096 * 2)) != 0)
				destination.Write(buffer, 0, bytesRead);
		}

		#endregion Common I/O Methods


		#region ThisContact Data Access and Update Methods

		public static object GetFieldValue(Contact contact, string fieldName)
		{
			MutableEntityFieldDescriptor descriptor = GetFieldDescriptor(fieldName, RecordType.Contact);
			// This overload always throws when the value is missing.
			return GetFieldValue(contact, descriptor, true);
		}

		public static object GetFieldValue(Contact contact, string fieldName, bool throwIfMissing)
		{
			MutableEntityFieldDescriptor descriptor = GetFieldDescriptor(fieldName, RecordType.Contact);
			return GetFieldValue(contact, descriptor, throwIfMissing);
		}

		public static object GetFieldValue(Contact contact, MutableEntityFieldDescriptor descriptor, bool throwIfMissing)
		{
			// The field key uses the mapped table and column names from GetFullFieldName.
			object value = contact.Fields[GetFullFieldName(descriptor), true];
			if (value == null && throwIfMissing)
				throw new Exception(descriptor.Name + string.Intern(StringDecoder.DecodeString("", 573498095)));
			return value;
		}

		public static object GetFieldValue(MutableEntity entity, string fieldName)
		{
			MutableEntityFieldDescriptor descriptor = GetFieldDescriptor(fieldName, GetRecordType(entity));
			// Unlike the Contact overloads, this key uses the descriptor's raw table and column,
			// not the mapped names.
			string fullName = descriptor.TableName + string.Intern(StringDecoder.DecodeString("", 572704748)) + descriptor.ColumnName;
			return entity.Fields[fullName, true];
		}

		#endregion ThisContact Data Access and Update Methods


		#region Pick List Access Methods

		public static PickList GetPickList(string pickListName)
		{
			PickList pickList = Application.ActFramework.PickLists.GetPickList(pickListName);
			if (pickList == null)
				throw new Exception(string.Intern(StringDecoder.DecodeString("", 2053240440)) + pickListName + string.Intern(StringDecoder.DecodeString("", 1522123034)));
			return pickList;
		}

		#endregion Pick List Access Methods


		#region Text Manipulation Methods

		public static string ToTitleCase(String text)
		{
			// Casing follows the current thread's culture, so results can differ between machines.
			System.Globalization.TextInfo textInfo = System.Threading.Thread.CurrentThread.CurrentCulture.TextInfo;
			return textInfo.ToTitleCase(text);
		}


		#endregion Text Manipulation Methods


		#region Date Time Methods

		public static bool IsBetween(object value, DateTime start, DateTime end)
		{
			try
			{
				// Both bounds are excluded, so a value equal to start or end gives false; a null
				// or non-DateTime value fails the cast and also gives false.
				if (start < ((DateTime)value) && ((DateTime)value) < end)
					return true;
				else
					return false;
			}
			catch { return false; }
		}


		#endregion Date Time Methods

		public static DbType GetDbType(Object value)
		{
			// A null value throws here, which is why ExecuteCommand handles null before calling
			// this.
			Type valueType = value.GetType();

			if (valueType == typeof(String))
				return DbType.String;
			if (valueType == typeof(Guid))
				return DbType.Guid;
			// Int16 values are widened to Int32, so both share one parameter type.
			if (valueType == typeof(int) || valueType == typeof(Int16))
				return DbType.Int32;
			if (valueType == typeof(bool))
				return DbType.Boolean;
			if (valueType == typeof(DateTime))
				return DbType.Date;
			if (valueType == typeof(Decimal))
				return DbType.Decimal;
			if (valueType == typeof(Double))
				return DbType.Double;
			if (valueType == typeof(Single))
				return DbType.Single;
			if (valueType == typeof(byte[]))
				return DbType.Binary;
			if (valueType == typeof(Char))
				return DbType.AnsiString;
			// Every other type, such as long or byte, falls back to String.
			return DbType.String;
		}
	}
}
