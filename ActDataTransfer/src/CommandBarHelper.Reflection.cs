using System;
using System.Collections;
using System.IO.Compression;
using System.Drawing.Text;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.XPath;
using Act.Data.ActDb;
using App.Localization;
namespace Act.DataTransfer
{
	public partial class CommandBarHelper
	{
		///<summary>
		///	Записывает значение в столбец таблицы для указанной записи.
		///	Если ни одна строка не обновлена, пытается вставить строку.
		///</summary>
		///<param name="tableName">Table name.</param>
		///<param name="columnName">Column name.</param>
		///<param name="value">Value for the specified column.</param>
		///<param name="idColumnName">Name of the record identifier column.</param>
		///<param name="recordId">ID of record.</param>
		public static void ExecuteCommand(string tableName, string columnName, object value, string idColumnName, Guid recordId)
		{
			if (IsAffirmative(tableName))
				throw new FieldLookupException();

			// Обновление
			string updateText = string.Concat(new string[] {
				string.Intern(StringDecoder.DecodeString("", 1797984822)),
				tableName,
				string.Intern(StringDecoder.DecodeString("", 960222706)),
				columnName,
				string.Intern(StringDecoder.DecodeString("", 1641906328)),
				idColumnName,
				string.Intern(StringDecoder.DecodeString("", 2136562812)),
				recordId.ToString(),
				string.Intern(StringDecoder.DecodeString("", 1861457616))
			});
			ActDbCommand command = CreateCommand(updateText);
			if (value == null)
				command.Parameters.Add(string.Intern(StringDecoder.DecodeString("", 1208892765)), DBNull.Value);
			else
			{
				ActDbParameter parameter = new ActDbParameter(string.Intern(StringDecoder.DecodeString("", 971811805)), GetDbType(value));
				parameter.Value = value;
				command.Parameters.Add(parameter);
			}
			if (ExecuteNonQuery(command) != 0) return;

			// Вставка
			if (tableName == string.Intern(StringDecoder.DecodeString("", 555712487))) return;
			string keyName = tableName + string.Intern(StringDecoder.DecodeString("", 1766956574));
			if (tableName.StartsWith(string.Intern(StringDecoder.DecodeString("", 576939463))))
				keyName = tableName.Remove(0, 4) + string.Intern(StringDecoder.DecodeString("", 561490976));
			if (keyName.Trim() == idColumnName.Trim()) return;

			string insertText = string.Concat(new string[] {
				string.Intern(StringDecoder.DecodeString("", 1966030518)),
				tableName,
				string.Intern(StringDecoder.DecodeString("", 978838190)),
				keyName,
				string.Intern(StringDecoder.DecodeString("", 806299247)),
				idColumnName,
				string.Intern(StringDecoder.DecodeString("", 2075103678)),
				columnName,
				string.Intern(StringDecoder.DecodeString("", 981995339)),
				recordId.ToString(),
				string.Intern(StringDecoder.DecodeString("", 1338372154))
			});
			command = CreateCommand(insertText);
			if (value != null)
			{
				ActDbParameter parameter = new ActDbParameter(string.Intern(StringDecoder.DecodeString("", 2064221867)), GetDbType(value));
				parameter.Value = value;
				command.Parameters.Add(parameter);
			}
			else
				command.Parameters.Add(string.Intern(StringDecoder.DecodeString("", 2066483618)), DBNull.Value);

			//Запускаем комманду.
			ExecuteNonQuery(command);
		}

		public static void SaveEntityField(Act.Framework.MutableEntities.MutableEntity entity, string fieldName, object value)
		{
			try
			{
				switch (GetRecordType(entity))
				{
					case Act.Framework.RecordType.Contact:
						#region Контакт
						SaveStandardField(entity.ID, fieldName, value);
						break;
					#endregion
					case Act.Framework.RecordType.Company:
						#region Компания
						SaveCustomField(entity.ID, fieldName, value);
						break;
					#endregion
					case Act.Framework.RecordType.Group:
					case Act.Framework.RecordType.Opportunity:
						#region Группа или Возможность
						SaveExtendedField(entity.ID, fieldName, value);
						break;
					#endregion
				}
			}
			catch (FieldLookupException)
			{
				SaveCurrentView();
			}
			catch (Exception ex)
			{
				ShowInfo(ex.Message);
			}
		}

		public static void SaveStandardField(Guid contactId, string fieldName, object value)
		{
			var descriptor = GetFieldDescriptor(fieldName, Act.Framework.RecordType.Contact);
			ExecuteCommand(GetTableName(descriptor), GetColumnName(descriptor), value, "iii1", contactId);
		}

		public static void SaveExtendedField(Guid recordId, string fieldName, object value)
		{
			var descriptor = GetFieldDescriptor(fieldName, GetRecordTypeForVersion());
			ExecuteCommand(GetTableName(descriptor), GetColumnName(descriptor), value, "iii1", recordId);
		}

		public static void SaveCustomField(Guid companyId, string fieldName, object value)
		{
			var descriptor = GetFieldDescriptor(fieldName, Act.Framework.RecordType.Company);
			ExecuteCommand(GetTableName(descriptor), GetColumnName(descriptor), value, "iii1", companyId);
		}

		public static void SetFieldValue(
		  //Объект
		  object target,
		  //Название поля
		  string fieldName,
		  //Устанавливаем значение
		  object value)
		{
			//Находим искомое поле
			FieldInfo field = target.GetType().GetField(fieldName, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
			//Устанавливаем ему значение
			field.SetValue(target, value);
		}

		public static object FindFieldValue(
		  //Объект
		  object target,
		  //Название поля
		  string fieldName,
		  //Глубина поиска поля
		  int depth)
		{
			// Если глубина поиска исчерпана, значение не найдено
			if (depth < 0 || target == null)
				return null;

			fieldName = fieldName.Trim();
			//Собираем все поля объекта
			FieldInfo[] fields = target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (fields == null)
				return null;

			// Имеется только одно поле, ссылающееся на значение того же вида
			if (fields.Length == 1)
			{
				object single = fields[0].GetValue(target);
				if (single != null && single.ToString() == target.ToString() && target is ValueType && single is ValueType)
					return null;
			}

			//Проверяем все поля объекта
			foreach (FieldInfo field in fields)
			{
				object fieldValue = field.GetValue(target);
				//Проверяем наименование искомого поля
				if (field.Name == fieldName)
					return fieldValue;
				// Если значение не найдено, идем вглубь данных
				fieldValue = FindFieldValue(fieldValue, fieldName, depth - 1);
				if (fieldValue != null)
					return fieldValue;
			}
			//Значение не найдено
			return null;
		}

		public static object GetFieldValueByTypeName(
		  //Объект
		  object target,
		  //Имя типа искомого поля
		  string typeName)
		{
			//Находим искомое поле
			FieldInfo field = GetFieldByTypeName(target, typeName);
			//Если поле не найдено
			if (field == null)
				throw new Exception("Не найден тип записи '" + typeName + "' указанного объекта '" + target);
			// Получаем значение поля
			return field.GetValue(target);
		}

		public static object GetFieldValue(
		  // Объект
		  object target,
		  // Тип поля
		  Type fieldType)
		{
			//Find Field
			FieldInfo field = GetField(target, fieldType);
			//If field not exists
			if (field == null)
				throw new Exception("Не найден тип записи '" + fieldType + "' указанного объекта '" + target);
			//Return Value
			return field.GetValue(target);
		}

		public static object GetFieldValue(
		  //Class from which need to get value
		  Type type,
		  //Field name
		  string fieldName)
		{
			//Find Field
			FieldInfo field = type.GetField(fieldName,
			  BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
			//If field not exists
			if (field == null)
				throw new Exception("Не найден тип записи '" + fieldName + "' указанного класса '" + type);
			//Return Value
			return field.GetValue(null);
		}

		public static object GetFieldValue(
		  //Object from which need to get value
		  object target,
		  //Field name
		  string fieldName)
		{
			//Find Field
			FieldInfo field = target.GetType().GetField(fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			//If field not exists
			if (field == null)
				throw new Exception("Не найден тип записи '" + fieldName + "' указанного класса '" + target);
			//Return Value
			return field.GetValue(target);
		}

		public static FieldInfo GetField(
		  //Object from which need to get value
		  object target,
		  //Field name
		  string fieldName)
		{
			//Find Field
			return target.GetType().GetField(fieldName, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
		}

		public static FieldInfo GetField(
		  //Object from which need to get value
		  object target,
		  //Field type
		  Type fieldType)
		{
			//Find Field by type
			foreach (FieldInfo field in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (field.FieldType == fieldType) return field;
			return null;
		}

		public static FieldInfo GetFieldByTypeName(
		  //Object from which need to get value
		  object target,
		  //Field type name
		  string typeName)
		{
			//Find Field by type name
			foreach (FieldInfo field in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (field.FieldType.ToString() == typeName) return field;
			return null;
		}

		public static object GetPropertyValue(
		  //Object from which need to get value
		  object target,
		  //Property name
		  string propertyName)
		{
			//Находим свойство
			PropertyInfo property = target.GetType().GetProperty(propertyName, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
			//Проверяем существует ли свойство
			if (property == null)
				throw new Exception("Не найден тип записи '" + propertyName + "' указанного объекта '" + target);
			//Возвращаем значение свойства
			return property.GetValue(target, null);
		}

		public static MethodInfo GetMethodInfo(
		  //Object
		  object target,
		  //Method name
		  string methodName)
		{
			//Получаем метод по имени
			MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			//Проверяем наличие метода
			if (method == null)
				throw new Exception("Не найден метод '" + methodName + "' указанного объекта '" + target);
			//Возвращаем значение
			return method;
		}

		// Передача полного объекта
		public static object InvokeMethod(
		  object target,
		  string methodName,
		  object[] arguments
		  )
		{
			// Поиск метода в указанном объекте
			MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
			// Проверяем обнаружение метода
			if (method == null)
			{
				// Пишем в журнал запись об ошибке
				LogDebug("Не найден метод '" + methodName + "' указанного объекта '" + target.ToString() + "'.");
				return null;
			}
			//Если указанный метод был обнаружен, выполняем указанную функцию.
			return (method.Invoke(target, arguments));
		}

		// Передача типа объекта
		public static object InvokeStaticMethod(
		  Type type,
		  string methodName,
		  object[] arguments
		  )
		{
			// Поиск статического метода в указанном типе
			MethodInfo method = type.GetMethod(methodName,
			  BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
			//Выполняем указанную функцию.
			return (method.Invoke(null, arguments));
		}

		public static TabControl GetInfoTabControl()
		{
			foreach (Control viewControl in ((Form)Application.CurrentView).Controls)
			{
				if (viewControl.Name != "_View")
					continue;
				//Ищем вкладки
				foreach (Control control in viewControl.Controls)
				{
					if (control.Name != "C1_tcInfo")
						continue;
					if (control is TabControl)
						return control as TabControl;
				}
			}
			//Вкладки отсутствуют
			return null;
		}

		public static TabPage GetTabPage(
		  // Указанная страница
		  string pageText)
		{
			TabControl tabControl = GetInfoTabControl();
			if (tabControl == null)
			{
				// Сообщение об ошибке
				LogDebug("Страница не найдена.");
				return null;
			}
			foreach (TabPage page in tabControl.TabPages)
				// Сравниваем указанную вкладку
				if (page.Text.Trim() == pageText.Trim())
					// Возвращаем найденную вкладку
					return page;

			return null;
		}

		// Выполняет действие для всех элементов и их дочерних элементов
		public static void ForEachControl(
		  Control.ControlCollection controls,
		  CommandBarHelper.ControlAction action
		  )
		{
			// Обработка всех найденных компонентов
			foreach (Control control in controls)
			{
				// Выполняем необходимые функции
				action(control);
				// Если существуют дочерние элементы
				if (control.Controls.Count > 0)
				{
					//Проверяем все дочерние элементы
					ForEachControl(control.Controls, action);
				}
			}
		}

		// Передача объекта (Обратный вызов)
		public static void ForEachControlWithArgument(
		  // Список дочерних элементов
		  Control.ControlCollection controls,
		  //Делегат
		  CommandBarHelper.ControlActionWithArgument action,
		  //Параметры (указанные пользователем)
		  object argument
		  )
		{
			// Обработка всех найденных компонентов
			foreach (Control control in controls)
			{
				// Выполняем необходимые функции
				action(control, argument);
				// Если существуют дочерние элементы
				if (control.Controls.Count > 0)
				{
					ForEachControlWithArgument(control.Controls, action, argument);
				}
			}
		}

		public static void SetContactName(
		  // Идентификатор записи
		  object recordId,
		  // Значение ФИО
		  object fullName)
		{
			// Преобразуем ID записи и значение
			SetContactName((Guid)recordId, fullName.ToString());
		}

		public static void SetContactName(

		  // Идентификатор записи
		  Guid contactId,
		  // Значение ФИО для преобразования
		  string fullName)
		{
			// Передаем основное значение
			SaveStandardField(contactId, "x6766ee30cdb397ca", fullName);
			// Разбиваем полученные данные:
			string[] parts = fullName.Split(new char[] { ' ' }, 2);
			// Устанавливаем фамилию из имеющихся данных
			SaveStandardField(contactId, "xbdb2e24b4561993b", parts[0]);
			if (parts.Length > 1)
				// Устанавливаем имя и отчество, если это возможно из имеющихся данных
				SaveStandardField(contactId, "x598bf6b03b7569af", parts[1]);
		}

		// Меняем для контакта
		public static void SetContactName(Act.Framework.Contacts.Contact contact, string fullName)
		{
			SetContactName(contact.ID, fullName);
		}


		public static string[] ExceptTrimmedStrings(
		  // Первый / исходный массив
		  string[] source,
		  // Второй массив
		  string[] excluded)
		{
			// Новый список
			ArrayList result = new ArrayList();

			foreach (string item in source)
			{
				// Если значение уже есть во втором массиве, пропускаем его
				if (Array.IndexOf(excluded, item.Trim()) >= 0) continue;
				result.Add(item.Trim());
			}
			return (string[])result.ToArray(typeof(string));
		}

		// Разница между датами в годах, месяцах и днях
		public static void GetDateDifference(
		  DateTime endDate,
		  DateTime startDate,
		  out int years,
		  out int months,
		  out int days)
		{
			months = 12 * (endDate.Year - startDate.Year) + (endDate.Month - startDate.Month);
			if (endDate.Day < startDate.Day)
			{
				months = months - 1;
				days = GetDaysInMonth(startDate.Year, startDate.Month) - startDate.Day + endDate.Day;
			}
			else
				days = endDate.Day - startDate.Day;
			years = months / 12;
			months = months - years * 12;
		}

		// Количество дней в месяце
		private static int GetDaysInMonth(int year, int month)
		{
			if (month < 1)
				throw new ArgumentException("invalid month");
			if (month > 12)
				throw new ArgumentException("invalid month");

			int[] daysInMonth = new int[13] { 0, 31, 28, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31 };

			if (year / 400 * 400 == year)
				daysInMonth[2] = 29;
			else if (year / 4 * 4 == year && year % 100 != 0)
				daysInMonth[2] = 29;

			return (int)daysInMonth.GetValue(month);
		}


		// Функция для управления командными кнопками
		public static void AddCommandBarButton(
		  // Наименование кнопки
		  string buttonName,
		  // Описание кнопки
		  string buttonText)
		{
			// Проверяем, существует ли кнопка
			if (ControlExists(buttonName)) return;

			// Создаем кнопку
			Act.UI.Core.CommandBarButton button
			  = new Act.UI.Core.CommandBarButton(
			  // Описание кнопки
			buttonText,
			  // Наименование кнопки
			buttonText,
			  // Метод для кнопки
			null,
			  // Имя кнопки
			buttonName,
			  // иконка на кнопке (Опционально)
			null,
			  // иконка нажатой кнопки (Опционально)
			null);
			// Разделитель не требуется
			button.HasSeparator = false;
			button.DisplayStyle = Act.UI.Core.CommandBarControl.ItemDisplayStyle.TextOnly;

			// Добавляем кнопку на панель активного представления
			Application.Explorer.CommandBarCollection["ActiveView"].ControlCollection.Add(button);

			return;
		}
	}
}
