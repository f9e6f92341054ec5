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
        public static void ExportSchema()
        {
            string filePath = ShowSaveFileDialog(
                                    string.Intern(StringDecoder.DecodeString("", 1390378377)),
                                    string.Intern(StringDecoder.DecodeString("", 1954995523)),
                                    Application.ActFramework.CurrentDatabase);
            if (null == filePath) return;

            try
            {
                XmlDocument xd = new XmlDocument();
                xd.LoadXml(string.Intern(StringDecoder.DecodeString("", 493405504)));

                XmlDeclaration xmlDeclaration = xd.CreateXmlDeclaration(
                                                    string.Intern(StringDecoder.DecodeString("", 270097681)),
                                                    string.Intern(StringDecoder.DecodeString("", 1178141323)),
                                                    null);

                XmlElement rootElement = xd.DocumentElement;
                xd.InsertBefore(xmlDeclaration, rootElement);

                AppendFieldElements(xd, RecordType.Contact);
                AppendFieldElements(xd, RecordType.Company);
                AppendFieldElements(xd, GetRecordTypeForVersion());

                xd.Save(filePath);

                ShowInfo(String.Format(
                                        string.Intern(StringDecoder.DecodeString("", 1671172172)),
                                        filePath));
            }
            catch (Exception e)
            {
                ShowInfoDialog(e.ToString());
            }
        }

        private static void AppendFieldElements(XmlDocument document, RecordType recordType)
        {
            MutableEntityFieldDescriptor[] mefds = GetFieldDescriptors(recordType);

            for (int i = 0; i < mefds.Length; i++)
            {
                MutableEntityFieldDescriptor mefd = mefds[i];

                PromptOption xc = LoadState(mefd, recordType);
                if (xc.Text.Length <= 0) continue;

                XmlElement xe = document.CreateElement(string.Intern(StringDecoder.DecodeString("", 1435753047)));
                xe.SetAttribute(string.Intern(StringDecoder.DecodeString("", 587771811)), mefd.DisplayName);
                xe.SetAttribute(string.Intern(StringDecoder.DecodeString("", 667150722)), recordType.ToString());
                xe.SetAttribute(string.Intern(StringDecoder.DecodeString("", 1061887841)), xc.IsEnabled.ToString());
                xe.InnerText = xc.Text;

                document.DocumentElement.AppendChild(xe);
            }
        }

        public static void ImportEntries()
        {
            string xmlFile = ShowOpenFileDialog(
                                string.Intern(StringDecoder.DecodeString("", 780568845)),
                                string.Intern(StringDecoder.DecodeString("", 1222097519)),
                                null);
            if (xmlFile == null) return;
            string xxx = string.Intern(StringDecoder.DecodeString("", 1603869569));

            try
            {
                try
                {
                    XmlDocument xd = new XmlDocument();
                    xd.XmlResolver = null;
                    xd.Load(xmlFile);

                    foreach (XmlElement rootElement in xd.DocumentElement.ChildNodes)
                    {
                        string recordTypeStr = rootElement.GetAttribute(string.Intern(StringDecoder.DecodeString("", 992398136)));
                        string fieldName = rootElement.GetAttribute(string.Intern(StringDecoder.DecodeString("", 1196263193)));
                        string value = rootElement.InnerText;

                        if (recordTypeStr == null || fieldName == null || value == null
                            || recordTypeStr.Trim().Length <= 0 || fieldName.Trim().Length <= 0 || value.Trim().Length <= 0) throw new Exception();

                        RecordType recordType = GetRecordType(fieldName);

                        MutableEntityFieldDescriptor mefd = null;
                        try
                        {
                            mefd = GetFieldDescriptor(recordTypeStr, recordType);
                        }
                        catch
                        {
                            mefd = null;
                        }
                        if (mefd == null)
                        {
                            xxx += fieldName
                                + string.Intern(StringDecoder.DecodeString("", 58113379)) + recordTypeStr
                                + string.Intern(StringDecoder.DecodeString("", 99098571)) + value
                                + string.Intern(StringDecoder.DecodeString("", 1093269052));
                            continue;
                        }

                        string value2 = LoadState(mefd, recordType).Text;
                        if (value2 != null && value2.Length > 0)
                        {
                            if (value2 == value)
                            {
                                xxx += fieldName
                                    + string.Intern(StringDecoder.DecodeString("", 1054993249)) + recordTypeStr
                                    + string.Intern(StringDecoder.DecodeString("", 568255928)) + value2
                                    + string.Intern(StringDecoder.DecodeString("", 1136391029));
                                continue;
                            }

                            DialogResult xz = ShowConfirmDialog(
                                                    string.Intern(StringDecoder.DecodeString("", 1461620566)),
                                                    string.Intern(StringDecoder.DecodeString("", 538416726)) + fieldName.ToLower() + string.Intern(StringDecoder.DecodeString("", 568627296)) + recordTypeStr + string.Intern(StringDecoder.DecodeString("", 589479261)) + value2 + string.Intern(StringDecoder.DecodeString("", 481329862)) + value + string.Intern(StringDecoder.DecodeString("", 1817677146)),
                                                    MessageBoxButtons.YesNoCancel,
                                                    string.Intern(StringDecoder.DecodeString("", 586013599)));
                            if (xz == DialogResult.No)
                            {
                                xxx += fieldName
                                    + string.Intern(StringDecoder.DecodeString("", 2055321852)) + recordTypeStr
                                    + string.Intern(StringDecoder.DecodeString("", 1768710917)) + value2
                                    + string.Intern(StringDecoder.DecodeString("", 1985790609));
                                continue;
                            }
                            else if (xz == DialogResult.Cancel)
                            {
                                xxx += string.Intern(StringDecoder.DecodeString("", 1798065701));
                                break;
                            }
                        }

                        Cursor.Current = Cursors.WaitCursor;
                        try
                        {
                            PromptOption xc = new PromptOption(value, true);

                            StoreState(mefd, xc, recordType,
                                                true, CommandBarHelper.SaveTarget.Database);
                        }
                        catch (Exception ee)
                        {
                            xxx += fieldName
                                + string.Intern(StringDecoder.DecodeString("", 1321008856)) + recordTypeStr
                                + string.Intern(StringDecoder.DecodeString("", 2098750109)) + ee.Message
                                + string.Intern(StringDecoder.DecodeString("", 409811557)) + value
                                + string.Intern(StringDecoder.DecodeString("", 1054734556));
                            continue;
                        }
                        Cursor.Current = Cursors.Default;

                        if (value2 != null && value2.Length > 0)
                        {
                            xxx += fieldName
                                + string.Intern(StringDecoder.DecodeString("", 309572237)) + recordTypeStr
                                + string.Intern(StringDecoder.DecodeString("", 806669267)) + value2
                                + string.Intern(StringDecoder.DecodeString("", 555871946)) + value
                                + string.Intern(StringDecoder.DecodeString("", 806074620));
                        }
                        else
                        {
                            xxx += fieldName
                                + string.Intern(StringDecoder.DecodeString("", 1816410098)) + recordTypeStr
                                + string.Intern(StringDecoder.DecodeString("", 1093801252)) + value
                                + string.Intern(StringDecoder.DecodeString("", 2020812405));
                        }
                    }
                    if (xxx.Trim().Length > 0) ShowInfoDialog(xxx.Trim());
                }
                catch (Exception e)
                {
                    Cursor.Current = Cursors.Default;
                    ShowInfo(string.Intern(StringDecoder.DecodeString("", 831346352)));
                    ShowInfoDialog(e.ToString());
                }
            }
            finally
            {
                CacheRegistry.ClearPageTexts();
            }
            Cursor.Current = Cursors.Default;
            RefreshCurrentView();
        }

        public static void SaveRegistryFlag(string keyPath, string valueName, bool value)
        {
            try
            {
                RegistryKey _RegKey;
                _RegKey = Registry.CurrentUser.CreateSubKey(keyPath);
                _RegKey.SetValue(valueName, value ? 1 : 0);
            }
            catch { }
        }

        public static bool ReadRegistryFlag(string keyPath, string valueName, bool defaultValue)
        {
            try
            {
                RegistryKey _RegKey;
                _RegKey = Registry.CurrentUser.OpenSubKey(keyPath);
                return (int)_RegKey.GetValue(valueName) == 1;
            }
            catch
            { return defaultValue; }
        }

        public static void SaveDatabaseFlag(string keyPath, bool value)
        {
            try
            {
                RegistryKey _RegKey;
                _RegKey = Registry.CurrentUser.CreateSubKey(keyPath);
                _RegKey.SetValue(Application.ActFramework.CurrentDatabase, value ? 1 : 0);
            }
            catch { }
        }

        public static bool ReadDatabaseFlag(string keyPath, bool defaultValue)
        {
            try
            {
                RegistryKey _RegKey;
                _RegKey = Registry.CurrentUser.OpenSubKey(keyPath);
                return (int)_RegKey.GetValue(Application.ActFramework.CurrentDatabase) == 1;
            }
            catch
            { return defaultValue; }
        }

        public static void SaveRegistryInt(string keyPath, string valueName, int value)
        {
            try
            {
                RegistryKey _RegKey;
                _RegKey = Registry.CurrentUser.CreateSubKey(keyPath);
                _RegKey.SetValue(valueName, value);
            }
            catch { }
        }

        public static int ReadRegistryInt(string keyPath, string valueName, int defaultValue)
        {
            try
            {
                RegistryKey _RegKey;
                _RegKey = Registry.CurrentUser.OpenSubKey(keyPath);
                return (int)_RegKey.GetValue(valueName);
            }
            catch
            { return defaultValue; }
        }

        public static void SaveRegistryValue(string keyPath, string valueName, object value)
        {
            try
            {
                RegistryKey _RegKey;
                _RegKey = Registry.CurrentUser.CreateSubKey(keyPath);
                _RegKey.SetValue(valueName, value);
            }
            catch { }
        }

        public static object ReadRegistryValue(string keyPath, string valueName, object defaultValue)
        {
            try
            {
                RegistryKey _RegKey;
                _RegKey = Registry.CurrentUser.OpenSubKey(keyPath);
                object oreturn = _RegKey.GetValue(valueName);
                if (oreturn != null) return oreturn;
                throw new Exception();
            }
            catch
            { return defaultValue; }
        }

        public static DialogResult ShowConfirmDialog(string key, string message, MessageBoxButtons buttons, string option)
        {
            try
            {
                CacheEntry xx = CacheRegistry.GetOrCreate(key);
                xx.Message = message;
                xx.Caption = string.Intern(StringDecoder.DecodeString("", 1377587534)) + ApplicationTitle;
                xx.MessageIcon = MessageBoxIcon.Question;
                xx.SetButtons(buttons);
                if (option != null)
                {
                    xx.CheckBoxText =
                        string.Intern(StringDecoder.DecodeString("", 69369521));
                    xx.ShowCheckBox = true;
                }

                string answer = xx.ShowAndGetAnswer(Application);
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

        public static DialogResult ShowQuestion(string message)
        {
            return MessageBox.Show(
                    message,
                    ApplicationTitle,
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question,
                    MessageBoxDefaultButton.Button1);
        }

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
