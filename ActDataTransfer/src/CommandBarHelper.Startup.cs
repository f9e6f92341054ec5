using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Act.Framework;
using Act.Framework.Entities;
using Act.Framework.MutableEntities;
using Act.UI;

namespace Act.DataTransfer
{
	public partial class CommandBarHelper
	{
		private const string RegistryPath = "AbacusCalculatedFields";

		public static int GetContactRecordTypeId() { return (int)RecordType.Contact; }
		public static int GetCompanyRecordTypeId() { return (int)RecordType.Company; }
		public static int GetGroupRecordTypeId() { return (int)GetRecordTypeForVersion(); }

		/// <summary>Takes the leading number of the host version, so "12.0" gives 12.</summary>
		public static void ReadMajorVersion(ActApplication application)
		{
			MajorVersion = int.Parse(application.ProductVersion.Split('.')[0]);
		}

		/// <summary>Refuses hosts older than version 8, the oldest the code handles.</summary>
		public static bool CheckVersionSupported(ActApplication application)
		{
			if (MajorVersion >= 8) return true;
			MessageBox.Show(application, "This add-on needs version 8 or later of the host; it is not started.", ApplicationTitle);
			return false;
		}

		/// <summary>Stores the date of the first launch when none is stored.</summary>
		public static void RunTimedLaunch()
		{
			if (ReadRegistryValue(RegistryPath, "FirstLaunch", null) == null)
				SaveRegistryValue(RegistryPath, "FirstLaunch", DateTime.Today.ToString("yyyy-MM-dd"));
		}

		/// <summary>Counts the launches in the registry; nothing is sent anywhere.</summary>
		public static bool ReportUsage()
		{
			SaveRegistryInt(RegistryPath, "LaunchCount", ReadRegistryInt(RegistryPath, "LaunchCount", 0) + 1);
			return true;
		}

		/// <summary>Checks the licence key stored in the registry; without a valid one the add-on runs as an evaluation.</summary>
		public static bool CheckStoredKey()
		{
			IsEvaluation = !IsValidKey(Convert.ToString(ReadRegistryValue(RegistryPath, "LicenseKey", "")));
			return !IsEvaluation;
		}

		/// <summary>Asks for a licence key; a wrong or empty key is refused, a valid one is stored.</summary>
		public static bool PromptForKey()
		{
			string key;
			using (TextViewerForm keyPrompt = new TextViewerForm("", "Enter the licence key you received with your purchase."))
			{
				keyPrompt.Text = "Licence Key";
				int textBoxHeight = keyPrompt.ContentTextBox.Height;
				keyPrompt.MinimumSize = new System.Drawing.Size(20, 20);
				keyPrompt.ContentTextBox.Multiline = false;
				keyPrompt.Height -= textBoxHeight - keyPrompt.ContentTextBox.Height;
				if (keyPrompt.ShowDialog() != DialogResult.OK) return false;
				key = keyPrompt.GetContentText();
			}
			if (!IsValidKey(key))
			{
				ShowInfo("The licence key is not valid.");
				return false;
			}
			SaveRegistryValue(RegistryPath, "LicenseKey", key);
			IsEvaluation = false;
			return true;
		}

		private static bool IsValidKey(string key)
		{
			try
			{
				return key.Length > 0 && TripleDesCipher.Decrypt(key, Environment.MachineName) == ApplicationTitle;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>Counts the fields of a record type that have a stored formula.</summary>
		public static int CountFilledFields(RecordType recordType)
		{
			int count = 0;
			foreach (MutableEntityFieldDescriptor field in GetFieldDescriptors(recordType))
				if (IsFieldSet(field, recordType)) count++;
			return count;
		}

		/// <summary>The plural name of a record type, for labels.</summary>
		public static string GetRecordTypeName(RecordType recordType)
		{
			string name = recordType.ToString() + "s";
			return name.EndsWith("ys") ? name.Substring(0, name.Length - 2) + "ies" : name;
		}

		public static string GetIconPath(string name)
		{
			return Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), name + ".ico");
		}

		public static DataList GetAllRecords(RecordType recordType)
		{
			return Application.ActFramework.GetRecords(recordType);
		}

		/// <summary>The records of the current lookup, or null when there is none.</summary>
		public static DataList GetLookupRecords(RecordType recordType)
		{
			return Application.ActFramework.Lookups.GetLookup(recordType);
		}

		/// <summary>Saves the current record.</summary>
		public static void SaveCurrentView()
		{
			MutableEntity entity = GetCurrentEntity();
			if (entity != null) entity.Update();
		}

		public static void RefreshCurrentView()
		{
			Application.CurrentView.RefreshView();
		}

		public static void ShowInfoDialog(string text)
		{
			using (TextViewerForm viewer = new TextViewerForm(text))
				viewer.ShowDialog();
		}

		public static void DoNothing()
		{
		}
	}
}
