/*
 * Exports the stored prompt text of every field of the contact, company and one version-dependent
 * record type to an XML file, and imports such a file back into the database. Import walks the
 * file's elements in order and compares each with the stored value. It asks before replacing a
 * different value, and it gathers one report of what was added, kept, skipped or failed. The same
 * partial class also provides registry helpers under HKEY_CURRENT_USER and message-box helpers.
 * ShowConfirmDialog keeps per-key state in CacheRegistry, and ImportEntries clears the remembered
 * answers once it finishes.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using Microsoft.Win32;

using Act.Framework;
using Act.Framework.MutableEntities;
using Act.Data.ActDb;
using Act.Data;
using Act.UI;
using C1.Win.C1FlexGrid;
using App.Localization;

namespace Act.DataTransfer
{
    public partial class CommandBarHelper
    {
        /// <summary>
        /// Asks for a target path and returns quietly when the dialog yields null. It then builds a
        /// document from fixed root markup, appends one element per field that has text, and saves
        /// it. Any failure during building or saving is shown as the full exception text.
        /// </summary>
        public static void ExportSchema()
        {
            string filePath = ShowSaveFileDialog(
                                    string.Intern(StringDecoder.DecodeString("", 1390378377)),
                                    string.Intern(StringDecoder.DecodeString("", 1954995523)),
                                    Application.ActFramework.CurrentDatabase);
            if (null == filePath) return;

            try
            {
                XmlDocument document = new XmlDocument();
                // The root markup must produce a document element, because the declaration insert
                // and every appended field element rely on DocumentElement.
                document.LoadXml(string.Intern(StringDecoder.DecodeString("", 493405504)));

                XmlDeclaration xmlDeclaration = document.CreateXmlDeclaration(
                                                    string.Intern(StringDecoder.DecodeString("", 270097681)),
                                                    string.Intern(StringDecoder.DecodeString("", 1178141323)),
                                                    null);

                XmlElement rootElement = document.DocumentElement;
                // Putting the declaration before the root makes it the first node of the saved
                // file.
                document.InsertBefore(xmlDeclaration, rootElement);

                // Elements are appended in this order: contact fields, company fields, then the
                // record type chosen by GetRecordTypeForVersion.
                AppendFieldElements(document, RecordType.Contact);
                AppendFieldElements(document, RecordType.Company);
                AppendFieldElements(document, GetRecordTypeForVersion());

                document.Save(filePath);

                ShowInfo(String.Format(
                                        string.Intern(StringDecoder.DecodeString("", 1671172172)),
                                        filePath));
            }
            catch (Exception e)
            {
                ShowInfoDialog(e.ToString());
            }
        }

        /// <summary>
        /// Adds one child of the root per descriptor of the given record type. The field's stored
        /// option is read through LoadState, and fields whose text is empty are left out. As a
        /// result, the export only holds fields that currently have text.
        /// </summary>
        private static void AppendFieldElements(XmlDocument document, RecordType recordType)
        {
            MutableEntityFieldDescriptor[] descriptors = GetFieldDescriptors(recordType);

            for (int i = 0; i < descriptors.Length; i++)
            {
                MutableEntityFieldDescriptor descriptor = descriptors[i];

                PromptOption option = LoadState(descriptor, recordType);
                if (option.Text.Length <= 0) continue;

                XmlElement element = document.CreateElement(string.Intern(StringDecoder.DecodeString("", 1435753047)));
                element.SetAttribute(string.Intern(StringDecoder.DecodeString("", 587771811)), descriptor.DisplayName);
                // The record type is written in its string form, which ImportEntries later passes
                // to GetRecordType to resolve it.
                element.SetAttribute(string.Intern(StringDecoder.DecodeString("", 667150722)), recordType.ToString());
                // The enabled flag is written as the text of a bool, "True" or "False";
                // ImportEntries does not read this attribute.
                element.SetAttribute(string.Intern(StringDecoder.DecodeString("", 1061887841)), option.IsEnabled.ToString());
                element.InnerText = option.Text;

                document.DocumentElement.AppendChild(element);
            }
        }

        /// <summary>
        /// Returns at once if no file is chosen. Otherwise it processes each child element of the
        /// root in document order and shows the collected report. Whatever happens, it clears
        /// remembered dialog answers and refreshes the current view.
        /// </summary>
        public static void ImportEntries()
        {
            string xmlFile = ShowOpenFileDialog(
                                string.Intern(StringDecoder.DecodeString("", 780568845)),
                                string.Intern(StringDecoder.DecodeString("", 1222097519)),
                                null);
            if (xmlFile == null) return;
            // The report starts from fixed text and grows by one line per processed entry; it is
            // trimmed before display.
            string report = string.Intern(StringDecoder.DecodeString("", 1603869569));

            try
            {
                try
                {
                    XmlDocument document = new XmlDocument();
                    // With no resolver, loading does not fetch external DTDs or entities
                    // referenced by the file.
                    document.XmlResolver = null;
                    document.Load(xmlFile);

                    // Each child is cast to XmlElement, so a comment or text node directly under
                    // the root throws and ends the whole import through the outer catch.
                    foreach (XmlElement rootElement in document.DocumentElement.ChildNodes)
                    {
                        string fieldName = rootElement.GetAttribute(string.Intern(StringDecoder.DecodeString("", 992398136)));
                        string recordTypeName = rootElement.GetAttribute(string.Intern(StringDecoder.DecodeString("", 1196263193)));
                        string value = rootElement.InnerText;

                        // GetAttribute returns an empty string for a missing attribute, so a
                        // missing name, a missing record type or blank text all reach this throw.
                        // That aborts the remaining entries rather than skipping just this one.
                        if (fieldName == null || recordTypeName == null || value == null
                            || fieldName.Trim().Length <= 0 || recordTypeName.Trim().Length <= 0 || value.Trim().Length <= 0) throw new Exception();

                        // Resolution of the record type is outside the inner try, so an unknown
                        // record type name also aborts the import.
                        RecordType recordType = GetRecordType(recordTypeName);

                        MutableEntityFieldDescriptor descriptor = null;
                        // A failed field lookup is treated exactly like a field that was not
                        // found.
                        try
                        {
                            descriptor = GetFieldDescriptor(fieldName, recordType);
                        }
                        catch
                        {
                            descriptor = null;
                        }
                        if (descriptor == null)
                        {
                            // Unknown fields are noted in the report and skipped; nothing is
                            // written for them.
                            report += recordTypeName
                                + string.Intern(StringDecoder.DecodeString("", 58113379)) + fieldName
                                + string.Intern(StringDecoder.DecodeString("", 99098571)) + value
                                + string.Intern(StringDecoder.DecodeString("", 1093269052));
                            continue;
                        }

                        // The comparison below is exact and case-sensitive against the untrimmed
                        // file text, so " abc" and "abc" count as different.
                        string storedValue = LoadState(descriptor, recordType).Text;
                        if (storedValue != null && storedValue.Length > 0)
                        {
                            // An identical stored value needs no write, so the entry is only
                            // reported.
                            if (storedValue == value)
                            {
                                report += recordTypeName
                                    + string.Intern(StringDecoder.DecodeString("", 1054993249)) + fieldName
                                    + string.Intern(StringDecoder.DecodeString("", 568255928)) + storedValue
                                    + string.Intern(StringDecoder.DecodeString("", 1136391029));
                                continue;
                            }

                            // Offers Yes, No and Cancel. A non-null last argument makes
                            // ShowConfirmDialog show its checkbox. Any answer other than No or
                            // Cancel falls through to the write below.
                            DialogResult answer = ShowConfirmDialog(
                                                    string.Intern(StringDecoder.DecodeString("", 1461620566)),
                                                    string.Intern(StringDecoder.DecodeString("", 538416726)) + recordTypeName.ToLower() + string.Intern(StringDecoder.DecodeString("", 568627296)) + fieldName + string.Intern(StringDecoder.DecodeString("", 589479261)) + storedValue + string.Intern(StringDecoder.DecodeString("", 481329862)) + value + string.Intern(StringDecoder.DecodeString("", 1817677146)),
                                                    MessageBoxButtons.YesNoCancel,
                                                    string.Intern(StringDecoder.DecodeString("", 586013599)));
                            // No keeps the stored value and moves to the next entry. Cancel stops
                            // the loop, but the report gathered so far is still shown and the view
                            // is still refreshed.
                            if (answer == DialogResult.No)
                            {
                                report += recordTypeName
                                    + string.Intern(StringDecoder.DecodeString("", 2055321852)) + fieldName
                                    + string.Intern(StringDecoder.DecodeString("", 1768710917)) + storedValue
                                    + string.Intern(StringDecoder.DecodeString("", 1985790609));
                                continue;
                            }
                            else if (answer == DialogResult.Cancel)
                            {
                                report += string.Intern(StringDecoder.DecodeString("", 1798065701));
                                break;
                            }
                        }

                        // The wait cursor is reset on success just below. On a failed write, the
                        // loop continues with it still set until the reset after the finally
                        // block.
                        Cursor.Current = Cursors.WaitCursor;
                        try
                        {
                            // The imported value is always stored as an enabled option.
                            PromptOption option = new PromptOption(value, true);

                            StoreState(descriptor, option, recordType,
                                                true, CommandBarHelper.SaveTarget.Database);
                        }
                        catch (Exception ex)
                        {
                            report += recordTypeName
                                + string.Intern(StringDecoder.DecodeString("", 1321008856)) + fieldName
                                + string.Intern(StringDecoder.DecodeString("", 2098750109)) + ex.Message
                                + string.Intern(StringDecoder.DecodeString("", 409811557)) + value
                                + string.Intern(StringDecoder.DecodeString("", 1054734556));
                            continue;
                        }
                        Cursor.Current = Cursors.Default;

                        // storedValue was read before the write, so a non-empty value here means
                        // an existing value was replaced, not newly set.
                        if (storedValue != null && storedValue.Length > 0)
                        {
                            report += recordTypeName
                                + string.Intern(StringDecoder.DecodeString("", 309572237)) + fieldName
                                + string.Intern(StringDecoder.DecodeString("", 806669267)) + storedValue
                                + string.Intern(StringDecoder.DecodeString("", 555871946)) + value
                                + string.Intern(StringDecoder.DecodeString("", 806074620));
                        }
                        else
                        {
                            report += recordTypeName
                                + string.Intern(StringDecoder.DecodeString("", 1816410098)) + fieldName
                                + string.Intern(StringDecoder.DecodeString("", 1093801252)) + value
                                + string.Intern(StringDecoder.DecodeString("", 2020812405));
                        }
                    }
                    // The report dialog appears only if the trimmed report has any text.
                    if (report.Trim().Length > 0) ShowInfoDialog(report.Trim());
                }
                catch (Exception e)
                {
                    // This is reached on unreadable XML, a malformed or non-element child, or an
                    // unresolved record type. Entries stored before the failure stay stored.
                    Cursor.Current = Cursors.Default;
                    ShowInfo(string.Intern(StringDecoder.DecodeString("", 831346352)));
                    ShowInfoDialog(e.ToString());
                }
            }
            finally
            {
                // Runs on every exit path, including when the error dialogs above themselves
                // throw.
                CacheRegistry.ClearRememberedAnswers();
            }
            Cursor.Current = Cursors.Default;
            RefreshCurrentView();
        }

        /// <summary>
        /// CreateSubKey opens the key or creates it, and the bool is stored as 1 or 0. Every
        /// failure is ignored, so the caller cannot tell whether the value was saved.
        /// </summary>
        public static void SaveRegistryFlag(string keyPath, string valueName, bool value)
        {
            try
            {
                RegistryKey key = Registry.CurrentUser.CreateSubKey(keyPath);
                key.SetValue(valueName, value ? 1 : 0);
            }
            catch { }
        }

        /// <summary>
        /// A missing key makes key null, and a missing value makes the cast of null throw. A value
        /// that is not an int fails the cast. Each of these cases returns defaultValue. Any stored
        /// int other than 1, for example 2, reads as false.
        /// </summary>
        public static bool ReadRegistryFlag(string keyPath, string valueName, bool defaultValue)
        {
            try
            {
                RegistryKey key = Registry.CurrentUser.OpenSubKey(keyPath);
                return (int)key.GetValue(valueName) == 1;
            }
            catch
            { return defaultValue; }
        }

        /// <summary>
        /// The value name is the current database, so each database gets its own flag under the
        /// same key; for example, databases A and B get separate values.
        /// </summary>
        public static void SaveDatabaseFlag(string keyPath, bool value)
        {
            try
            {
                RegistryKey key = Registry.CurrentUser.CreateSubKey(keyPath);
                key.SetValue(Application.ActFramework.CurrentDatabase, value ? 1 : 0);
            }
            catch { }
        }

        /// <summary>
        /// Reads the flag stored for the current database. Like ReadRegistryFlag, it returns
        /// defaultValue when the key, the value or the int cast fails.
        /// </summary>
        public static bool ReadDatabaseFlag(string keyPath, bool defaultValue)
        {
            try
            {
                RegistryKey key = Registry.CurrentUser.OpenSubKey(keyPath);
                return (int)key.GetValue(Application.ActFramework.CurrentDatabase) == 1;
            }
            catch
            { return defaultValue; }
        }

        /// <summary>
        /// Stores the int as given; any failure is ignored.
        /// </summary>
        public static void SaveRegistryInt(string keyPath, string valueName, int value)
        {
            try
            {
                RegistryKey key = Registry.CurrentUser.CreateSubKey(keyPath);
                key.SetValue(valueName, value);
            }
            catch { }
        }

        /// <summary>
        /// Returns defaultValue when the key or value is missing or the stored value is not an int;
        /// a stored string "5" also gives the default.
        /// </summary>
        public static int ReadRegistryInt(string keyPath, string valueName, int defaultValue)
        {
            try
            {
                RegistryKey key = Registry.CurrentUser.OpenSubKey(keyPath);
                return (int)key.GetValue(valueName);
            }
            catch
            { return defaultValue; }
        }

        public static void SaveRegistryValue(string keyPath, string valueName, object value)
        {
            try
            {
                RegistryKey key = Registry.CurrentUser.CreateSubKey(keyPath);
                key.SetValue(valueName, value);
            }
            catch { }
        }

        /// <summary>
        /// A null from GetValue is turned into an exception so that a missing value and a missing
        /// key both end in defaultValue.
        /// </summary>
        public static object ReadRegistryValue(string keyPath, string valueName, object defaultValue)
        {
            try
            {
                RegistryKey key = Registry.CurrentUser.OpenSubKey(keyPath);
                object value = key.GetValue(valueName);
                if (value != null) return value;
                throw new Exception();
            }
            catch
            { return defaultValue; }
        }

        /// <summary>
        /// Configures the CacheRegistry entry for this key, shows it with Application as owner, and
        /// maps its answer text onto five DialogResult values. Any other answer throws. The entry
        /// is removed in the finally block even then. option is only tested for null; the checkbox
        /// label is fixed text.
        /// </summary>
        public static DialogResult ShowConfirmDialog(string key, string message, MessageBoxButtons buttons, string option)
        {
            try
            {
                CacheEntry entry = CacheRegistry.GetOrCreate(key);
                entry.Message = message;
                entry.Caption = string.Intern(StringDecoder.DecodeString("", 1377587534)) + ApplicationTitle;
                entry.MessageIcon = MessageBoxIcon.Question;
                entry.SetButtons(buttons);
                if (option != null)
                {
                    entry.CheckBoxText =
                        string.Intern(StringDecoder.DecodeString("", 69369521));
                    entry.ShowCheckBox = true;
                }

                string answer = entry.ShowAndGetAnswer(Application);
                // String == compares by value, so each answer is matched on its content.
                if (answer == string.Intern(StringDecoder.DecodeString("", 289579060)))
                    return DialogResult.OK;
                if (answer == string.Intern(StringDecoder.DecodeString("", 1141910618)))
                    return DialogResult.Yes;
                if (answer == string.Intern(StringDecoder.DecodeString("", 1735297135)))
                    return DialogResult.No;
                if (answer == string.Intern(StringDecoder.DecodeString("", 127490266)))
                    return DialogResult.Cancel;
                if (answer == string.Intern(StringDecoder.DecodeString("", 944939577)))
                    return DialogResult.Abort;

                throw new Exception(string.Intern(StringDecoder.DecodeString("", 2003729061)));
            }
            finally
            {
                CacheRegistry.RemoveEntry(key);
            }
        }

        /// <summary>
        /// Shown without an owner window, with Yes as the default button.
        /// </summary>
        public static DialogResult ShowQuestion(string message)
        {
            return MessageBox.Show(
                    message,
                    ApplicationTitle,
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question,
                    MessageBoxDefaultButton.Button1);
        }

        /// <summary>
        /// Shown with Application as owner, under a caption built from the title and version joined
        /// by fixed text.
        /// </summary>
        public static void ShowInfo(string message)
        {
            MessageBox.Show(
                Application,
                message,
                ApplicationTitle +
                string.Intern(StringDecoder.DecodeString("", 83593947)) +
                ApplicationVersion +
                string.Intern(StringDecoder.DecodeString("", 1362846772)),
                MessageBoxButtons.OK);
        }

        /// <summary>
        /// Same as ShowInfo, but the caller supplies the caption unchanged.
        /// </summary>
        public static void ShowTitledInfo(string message, string title)
        {
            MessageBox.Show(
                Application,
                message,
                title,
                MessageBoxButtons.OK);
        }

    }
}
