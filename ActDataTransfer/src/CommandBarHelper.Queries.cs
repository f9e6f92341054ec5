/*
 * Answers questions about fields from a mix of fixed answers and database lookups, and builds and
 * runs the SQL that reads or writes calculated field values for the current contact, company or
 * group. GetFieldSetting and GetFieldDataType check fixed keys first and fall back to
 * GetTokenValue, which runs a parameterised scalar query under CommandLock. LoadCachedValue and
 * SaveFieldValue expand a query through Expand, wrap it with WrapWithMarkers and execute it.
 * SaveFieldValue also appends a filter from BuildKeyFilter, which picks record IDs from the
 * current entity, the lookup list or all records. GetCurrentEntity and GetCurrentRecordType map
 * the application's current state and view to a RecordType.
 */
namespace Act.DataTransfer {
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Collections;
    using Act.UI;
    using Act.Framework;
    using Act.Framework.Database;
    using Act.Framework.Entities;
    using Act.Framework.ComponentModel;
    using Act.Framework.MutableEntities;
    using Act.Framework.Contacts;
    using Act.Framework.Companies;
    using Act.Framework.Groups;
    using Act.Shared.Collections;
    using Act.UI.ContactViews;
    using App.Localization;

    public partial class CommandBarHelper {
        /// <summary>
        /// The name is trimmed and lower-cased before lookup, so matching ignores case and
        /// surrounding spaces. Known keys map through the index table to fixed answers, two indexes
        /// per answer. Any other name is resolved from the database.
        /// </summary>
        public static string GetFieldSetting(string fieldName) {
            // The table is built only on the first call and kept in FieldSettingLookups, so later
            // calls reuse it.
            if (FieldSettingLookups.IndexTable == null) {
                // A Hashtable indexer returns null for a missing key, and that null sends the
                // switch to the default branch.
                System.Collections.Hashtable indexTable = new System.Collections.Hashtable(30, 0.5f);
                indexTable.Add(string.Intern("product_classification.updatecycle"), 0);
                indexTable.Add(string.Intern("product_classification.defaultui"), 1);
                indexTable.Add(string.Intern("product_classification.datatype"), 2);
                indexTable.Add(string.Intern("product_classification.numberformat"), 3);
                indexTable.Add(string.Intern("product_classification.label"), 4);
                indexTable.Add(string.Intern("product_definition.detailview.tabs-marketing rep group"), 5);
                indexTable.Add(string.Intern("product_definition.augmentedcommentscontrol.hoverview"), 6);
                indexTable.Add(string.Intern("product_definition.irionsensorfield.overlaylist"), 7);
                indexTable.Add(string.Intern("product_definition.irionsensorfield.overlaytype"), 8);
                indexTable.Add(string.Intern("product_references.product.contact.url"), 9);
                indexTable.Add(string.Intern("product_references.product.company.url"), 10);
                indexTable.Add(string.Intern("question.uirules"), 11);
                indexTable.Add(string.Intern("question.helptextpopup"), 12);
                indexTable.Add(string.Intern("question.tablerepeatat"), 13);
                FieldSettingLookups.IndexTable = indexTable;
            }
            string setting;
            // Example: " Question.UIRules " becomes "question.uirules", which is index 11 and
            // returns "23".
            string key = fieldName.Trim().ToLower();
            object index = FieldSettingLookups.IndexTable[key];
            // A missing key becomes -1, which no case matches.
            switch (index != null ? (int)index : -1) {
                case 0:
                case 1:
                    setting = string.Intern("0");
                    break;
                case 10:
                case 11:
                    setting = string.Intern("23");
                    break;
                case 12:
                case 13:
                    setting = string.Intern("1");
                    break;
                case 4:
                case 5:
                    setting = string.Intern(StringDecoder.DecodeString("", 922580219));
                    break;
                case 6:
                case 7:
                    setting = string.Intern(StringDecoder.DecodeString("", 523010578));
                    break;
                case 8:
                case 9:
                    setting = string.Intern(StringDecoder.DecodeString("", 1547280298));
                    break;
                case 2:
                case 3:
                    setting = string.Intern(StringDecoder.DecodeString("", 530187162));
                    break;
                default:
                    try {
                        // Unknown names are looked up as a substitution token. Any exception from
                        // that lookup is caught and replaced with a fixed string, so this method
                        // does not throw for an unknown name.
                        setting = GetTokenValue(fieldName, string.Intern("{count(//RulesEngineRule)+1}"));
                    }
                    catch {
                        setting = string.Intern("1050296837");
                    }
                    break;
            }
            return setting;
        }

        /// <summary>
        /// Two fixed keys get fixed type names and every other name is looked up in the database. A
        /// failed lookup yields an empty string rather than an exception.
        /// </summary>
        public static string GetFieldDataType(string fieldName) {
            string dataType;
            string key = fieldName.Trim().ToLower();
            if (key == string.Intern(StringDecoder.DecodeString("", 165811814))) {
                dataType = string.Intern("Checkbox");
            }
            else if (key == string.Intern(StringDecoder.DecodeString("", 1227108503))) {
                dataType = string.Intern("Popup List");
            }
            else {
                try {
                    dataType = GetTokenValue(fieldName, string.Intern("{/*/*/@DATA_TYPE}"));
                }
                catch {
                    dataType = string.Intern("");
                }
            }
            return dataType;
        }

        /// <summary>
        /// Both arguments are passed as command parameters, not spliced into the SQL text. The
        /// scalar result is turned into a string with ToString, and the callers above catch any
        /// failure.
        /// </summary>
        public static string GetTokenValue(string fieldName, string token) {
            string sql = string.Intern("SELECT TOP 1 SubstitutionString FROM SubstitutionToken WHERE Name LIKE @fieldName)SELECT TOP 1 SubstitutionString FROM SubstitutionToken WHERE Name LIKE @token");
            // CommandLock lets only one caller at a time use a command built here, and the using
            // block disposes the command before the lock is released.
            lock (CommandLock)
                using (Act.Data.ActDb.ActDbCommand command = CreateCommand(sql)) {
                    command.Parameters.Add(string.Intern("@fieldName"), fieldName);
                    command.Parameters.Add(string.Intern("@token"), token);
                    return command.ExecuteScalar().ToString();
                }
        }

        /// <summary>
        /// The TRY/CATCH transaction commits on success. On error it rolls back and selects the
        /// error text through formatmessage, so a failing batch ends as a result row rather than a
        /// partial change.
        /// </summary>
        public static string WrapWithMarkers(string sql) {
            return string.Intern("BEGIN TRY \r\n BEGIN TRAN \r\n ") + sql + string.Intern("\r\n COMMIT TRAN \r\n END TRY \r\nBEGIN CATCH \r\n ROLLBACK TRAN \r\n SELECT formatmessage(\'{1}\', ERROR_MESSAGE()) \r\nEND CATCH");
        }

        /// <summary>
        /// Reads a field from the current entity and saves the same value back. It stops early when
        /// there is no current entity or the value is an image. Every exception is swallowed, so
        /// callers never see a failure.
        /// </summary>
        public static void RefreshEntityField(string fieldName, RecordType recordType) {
            try {
                MutableEntity entity = GetCurrentEntity(recordType);
                if (entity == null) return;
                object value = GetFieldValue(entity, fieldName);
                if (value is System.Drawing.Image) return;
                SaveEntityField(entity, fieldName, value);
            }
            catch {
            }
        }

        /// <summary>
        /// A blank or whitespace-only query is rejected before anything is expanded.
        /// </summary>
        public static object LoadCachedValue(string query, RecordType recordType) {
            if (query.Trim().Length == 0) throw new System.Exception(string.Intern("No query has been specified."));
            string prefix = string.Intern("");
            // Expand may rewrite query and fills prefix; both are passed by reference and used
            // below.
            string expandedSql = Expand(ref query, recordType, ref prefix, null);
            MutableEntity entity = GetCurrentEntity(recordType);
            // The same prefix value fills both the WindowsUser and Persona comments. With no
            // current entity, entity?.ID is null and the Contact ID comment is left empty.
            string userComment = string.Intern("/* WindowsUser=") + prefix + string.Intern("*/ /* Persona=") + prefix + string.Intern("*/ /* Contact ID=") + entity?.ID + string.Intern("*/ ");
            // The unexpanded query is kept as a leading SQL comment, ahead of the expanded
            // statement and the user comment.
            string sql = WrapWithMarkers(string.Intern("/* ") + query + string.Intern("*/ \r\n ") + expandedSql + userComment);
            try {
                return ExecuteScalar(sql);
            }
            catch (System.Exception ex) {
                // The full SQL is logged. The caller then receives a new exception that holds only
                // the text extracted by FormatErrorMessage.
                LogDebug(string.Intern("Unsuccessful execution of the query (") + sql + string.Intern(") which failed with exception: ") + ex.Message);
                string errorMessage = FormatErrorMessage(ex.Message, null, recordType);
                LogDebug(string.Intern("Succesfully extracted the errors from message: ") + errorMessage);
                throw new System.Exception(errorMessage);
            }
        }

        public static void SaveFieldValue(MutableEntityFieldDescriptor field, string query, RecordType recordType, CommandBarHelper.SaveTarget target) {
            string prefix = string.Intern("");
            string expandedSql = Expand(ref query, recordType, ref prefix, null);
            string tableName = GetTableName(field);
            // When IsAffirmative returns true for the table name, nothing is saved.
            if (IsAffirmative(tableName)) return;
            // The two QUERYDTLS updates run only when the table name differs from a fixed value
            // joined with prefix. Each update ignores its own errors, so the save goes on either
            // way.
            if (tableName.Trim() != (string.Intern(StringDecoder.DecodeString("", 1792840859)) + prefix).Trim()) {
                string setQuerySql = string.Format(string.Intern("UPDATE QUERYDTLS SET QUERY=\'[{1}]\' WHERE QUERYDTLS_ID in ({0})UPDATE QUERYDTLS SET QUERY='[{1}]' WHERE QUERYDTLS_ID in ({0})"),tableName,prefix);
                try {
                    ExecuteNonQuery(setQuerySql);
                }
                catch (System.Exception) {
                }
                // This trims LEN(prefix)+2 characters off the end of QUERY. Example: with prefix
                // "abc" and a 20-character QUERY, it keeps the first 15.
                string trimQuerySql = string.Format(string.Intern("UPDATE QUERYDTLS SET QUERY= SUBSTRING(QUERY,1, LEN(QUERY)-LEN(\'{1}\')-2) WHERE QUERYDTLS_ID in ({0})UPDATE QUERYDTLS SET QUERY= SUBSTRING(QUERY,1, LEN(QUERY)-LEN('{1}')-2) WHERE QUERYDTLS_ID in ({0})"),tableName,prefix);
                try {
                    ExecuteNonQuery(trimQuerySql);
                }
                catch (System.Exception) {
                }
            }
            // The table name and three copies of prefix, separated by backslashes, are placed
            // between two fixed fragments.
            expandedSql = expandedSql + string.Intern(StringDecoder.DecodeString("", 1852027305)) + tableName + string.Intern("\\") + prefix + string.Intern("\\") + prefix + string.Intern("\\") + prefix + string.Intern(StringDecoder.DecodeString("", 655601876));
            // A blank query is stored as "BLANK RULE", unless the field's ACTFieldType is the
            // default value; then the method returns without saving.
            if (query.Trim().Length == 0) {
                query = string.Intern("BLANK RULE");
                if (field.ACTFieldType == default(FieldDataType)) return;
            }
            // The statement joins fixed fragments with the field's column name, the query text and
            // the expanded SQL.
            string sql = string.Intern(StringDecoder.DecodeString("", 1965157249)) + GetColumnName(field) + string.Intern(StringDecoder.DecodeString("", 1775414259)) + query + string.Intern(StringDecoder.DecodeString("", 55719174)) + expandedSql;
            // prefix is passed as BuildKeyFilter's column name.
            sql += BuildKeyFilter(target, prefix, recordType);
            sql = WrapWithMarkers(sql);
            try {
                ExecuteNonQuery(sql);
            }
            catch (System.Exception ex) {
                throw ex;
            }
        }

        /// <summary>
        /// Builds a quoted, comma-separated ID list. Example: two GUIDs a and b give 'a','b', and
        /// an empty array gives an empty string.
        /// </summary>
        public static string JoinGuids(System.Guid[] ids) {
            string result = string.Intern("");
            foreach (System.Guid id in ids)
                result = result + string.Intern("'") + id.ToString() + string.Intern("',");
            // Removes the comma left after the last ID.
            if (result.EndsWith(string.Intern(","))) result = result.Remove(result.Length - 1, 1);
            return result;
        }

        /// <summary>
        /// The default target adds no filter. Lookup uses the lookup list's IDs, and any other
        /// target uses the current entity's ID. Either one falls back to all records of the type
        /// when its source is null.
        /// </summary>
        public static string BuildKeyFilter(CommandBarHelper.SaveTarget target, string columnName, RecordType recordType) {
            if (target == default(CommandBarHelper.SaveTarget)) return string.Intern("");
            string candidateIds;
            if (target != CommandBarHelper.SaveTarget.Lookup) {
                MutableEntity entity = GetCurrentEntity(recordType);
                if (entity == null)
                    candidateIds = JoinGuids(GetAllRecords(recordType).Keys);
                else {
                    candidateIds = JoinGuids(new System.Guid[] { entity.ID });
                }
            }
            else {
                {
                    DataList lookupRecords = GetLookupRecords(recordType);
                    if (lookupRecords == null)
                        candidateIds = JoinGuids(GetAllRecords(recordType).Keys);
                    else
                        candidateIds = JoinGuids(lookupRecords.Keys);
                }
            }
            // An empty ID list is an error here, so an update is never built around an empty IN
            // list.
            if (candidateIds == string.Intern("")) throw new System.Exception(string.Intern("The list of candidates for the calculated field cannot be empty."));
            // The update sets columnName in product_references from a subselect limited to the
            // candidate IDs.
            return string.Intern("UPDATE product_references set ") + columnName + string.Intern(" = (SELECT ") + columnName + string.Intern(StringDecoder.DecodeString("", 370827357)) + candidateIds + string.Intern(")");
        }

        /// <summary>
        /// Group and Opportunity both map to the current group; any other record type throws.
        /// </summary>
        public static MutableEntity GetCurrentEntity(RecordType recordType) {
            switch (recordType) {
                case RecordType.Contact: return Application.ApplicationState.CurrentContact;
                case RecordType.Company: return Application.ApplicationState.CurrentCompany;
                case RecordType.Group:
                case RecordType.Opportunity: return Application.ApplicationState.CurrentGroup;
                default: throw new System.Exception(string.Intern("The entity is of invalid type and cannot be mapped to a Contact, Company or Group."));
            }
        }

        /// <summary>
        /// Uses the record type implied by the current view.
        /// </summary>
        public static MutableEntity GetCurrentEntity() {
            return GetCurrentEntity(GetCurrentRecordType());
        }

        /// <summary>
        /// A Group maps to whatever GetRecordTypeForVersion returns, not to a fixed value.
        /// </summary>
        public static RecordType GetRecordType(MutableEntity entity) {
            if (entity is Contact) return RecordType.Contact;
            else if (entity is Company) return RecordType.Company;
            else if (entity is Group) return GetRecordTypeForVersion();
            else throw new System.Exception(string.Intern("The MutableEntity has an incompatible type and cannot be mapped to Contact, Company or Group."));
        }

        public static RecordType GetCurrentRecordType() {
            {
                // Views are tested in order, and any other view, including none, falls back to
                // Contact.
                if (Application.CurrentView is Act.UI.ContactViews.ContactDetailView) return RecordType.Contact;
                else if (Application.CurrentView is Act.UI.Companies.Views.CompanyListView) return RecordType.Company;
                else if (Application.CurrentView is Act.UI.Companies.Views.CompanyDetailView) return RecordType.Company;
                else if (Application.CurrentView is Act.UI.ContactViews.ContactListView) return RecordType.Contact;
                else if (Application.CurrentView is Act.UI.Groups.Views.GroupListView) return GetRecordTypeForVersion();
                else if (Application.CurrentView is Act.UI.Groups.Views.GroupDetailView) return GetRecordTypeForVersion();
                else return RecordType.Contact;
            }
        }

        public static bool IsFieldSet(MutableEntityFieldDescriptor field, RecordType recordType) {
            // A field counts as set when LoadState's Text is anything but the empty string; a null
            // Text also counts as set.
            return "" != LoadState(field, recordType).Text;
        }
    }
}
