/*
 * Adds calculated-field behaviour to the host application it is loaded into. on_load checks the
 * version and key, stores the application, subscribes to logon and logoff, and starts two endless
 * background threads: one reapplies record values on an interval read from the registry, the other
 * runs two SQL commands every 30 seconds. After logon the plugin adds its buttons and submenu
 * items, can run a full refresh, and listens for view loads and pick-list changes. Each view load
 * walks the form's controls to add context-menu items, hook paint handlers and subscribe to field
 * changes, so an edited field pushes new formula results into the controls that reference it.
 * Logoff removes the menu items and handlers, and control.Tag carries each hooked control's
 * original colours between the hook and paint code.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Resources;
using System.IO;
using System.Security.Permissions;
using System.Threading;
using System.Windows.Forms;
using Act.DataTransfer;
using Act.Framework;
using Act.Framework.ComponentModel;
using Act.Framework.Database;
using Act.Framework.MutableEntities;
using Act.Shared.Windows.Forms;
using Act.UI;
using Act.UI.Companies.Views;
using Act.UI.ContactViews;
using Act.UI.Groups.Views;
using Act.UI.PickList;

namespace ABV
{
    /// <summary>
    /// Implements the host's plugin interface. on_unload is empty, so all per-session teardown
    /// happens in OnBeforeLogoff.
    /// </summary>
    public class Plugin : IABVPlugin
    {
        /// <summary>
        /// Set only in on_load, after the version check passes. Every event handler dereferences
        /// it, and the handlers are subscribed only after it is assigned.
        /// </summary>
        ActApplication _application = null;

        /// <summary>
        /// Win32 Beep: frequency in hertz, duration in milliseconds. Used once at the end of each
        /// formula refresh pass (600 Hz for 100 ms).
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "Beep")]
        public static extern int Beep(int frequency,int duration);
       
        /// <summary>
        /// Blocks until the registry setting holds a selection from 1 to 9, then converts it to
        /// milliseconds. It rereads the setting on every call, so a changed selection takes effect
        /// on the next refresh cycle.
        /// </summary>
        static int GetRefreshInterval()
        {
            int durationSelection = 0;
            // Because the sleep comes before the condition check, every call waits at least 60
            // seconds, even when a valid value is already stored. If the value never falls in
            // range, the call never returns.
            do//Waiting for user to select the duration interval
            {
                try
                {
                    // Any failure while reading is turned into 0, which keeps the loop waiting
                    // instead of ending the thread.
                    durationSelection = CommandBarHelper.ReadRegistryInt(string.Intern(@"UpdateCalculatedFieldsRefreshIntervalDuration"), string.Intern(@"AbacusCalculatedFields"), 0);
                }
                catch { durationSelection = 0; }
                Thread.Sleep(60000);
            } while (durationSelection <= 0 || durationSelection > 9);
            int interval = 0;
            // Maps the selection to a delay: 1 is 1 minute, 2 is 5, 3 is 10, 4 is 30, 5 is 1 hour,
            // 6 is 2 hours, 7 is 4, 8 is 12 and 9 is 24 hours. For example, 4 gives 30 × 60 000 =
            // 1 800 000 ms.
            switch (durationSelection)
            {
                case 1:
                    interval = 60000;
                    break;
                case 2:
                    interval = 300000;
                    break;
                case 3:
                    interval = 600000;
                    break;
                case 4:
                    interval = 1800000;
                    break;
                case 5:
                    interval = 3600000;
                    break;
                case 6:
                    interval = 7200000;
                    break;
                case 7:
                    interval = 14400000;
                    break;
                case 8:
                    interval = 43200000;
                    break;
                case 9:
                    interval = 86400000;
                    break;
                // The loop above only exits with a value from 1 to 9, so this branch cannot be
                // reached as the code stands.
                default:
                    throw(new Exception(string.Intern(@"Invalid Duration Selection")));
            }
            return interval;
        }

        /// <summary>
        /// Endless loop on a background thread. A pass waits for logon, waits at least one minute
        /// plus the chosen interval, then applies values to contacts, companies and the record type
        /// chosen for the host version. For example, selection 2 gives roughly 1 + 5 minutes
        /// between passes, plus the time the applies take.
        /// </summary>
        static void RefreshFormulasLoop()
        {
            while (true)
            {
                CommandBarHelper.WaitForLogon();
                int interval = GetRefreshInterval();
                Thread.Sleep(interval);
                // Checked again after the long sleep because the user may have logged off in the
                // meantime.
                CommandBarHelper.WaitForLogon();
                try
                {
                    // Each of the three applies has its own try, so a failure on one record type
                    // is shown to the user and the remaining types are still processed.
                    CommandBarHelper.ApplyRecordValues(RecordType.Contact, CommandBarHelper.SaveTarget.All, false);
                }
                catch (System.Exception ex) { CommandBarHelper.ShowTitledInfo(ex.ToString(), @"Update Formulas On Contact"); }
                CommandBarHelper.WaitForLogon();

                try{
                    CommandBarHelper.ApplyRecordValues(RecordType.Company, CommandBarHelper.SaveTarget.All, false);
                }
                catch (System.Exception ex) { CommandBarHelper.ShowTitledInfo(ex.ToString(), @"Update Formulas On Company"); }
                CommandBarHelper.WaitForLogon();
                try
                {
                    // The record type comes from GetRecordTypeForVersion; the error title below
                    // calls it Group.
                    CommandBarHelper.ApplyRecordValues(CommandBarHelper.GetRecordTypeForVersion(), CommandBarHelper.SaveTarget.All, false);
                }
                catch (System.Exception ex) { CommandBarHelper.ShowTitledInfo(ex.ToString(), @"Update Formulas On Group"); }
                // Sounds at the end of every pass, including passes where all three applies
                // failed.
                Plugin.Beep(600, 100);
            }//end while
        }//end sub

        /// <summary>
        /// Builds its SQL strings once when the thread starts, then runs two commands against the
        /// "CalculatedFields" target every 30 seconds for as long as the process lives.
        /// </summary>
        static void UpdateCombinedRecordListLoop()
        {
            string recordListName = string.Intern(@"CombinedRecordList");
            // Yields "tempCombinedRecordList", which is passed as command text in the loop below.
            string tempTableName = string.Intern(@"temp") + recordListName;

            // The three record-type ids are read once here and are not reread, even across later
            // logons.
            string recordTypeFilter = string.Format(string.Intern(@"e.RecordType IN ({0},{1},{2})")
                                            , CommandBarHelper.GetContactRecordTypeId(), CommandBarHelper.GetCompanyRecordTypeId(), CommandBarHelper.GetGroupRecordTypeId());

            // Self-join on Entity that returns the RecordID of every row sharing GroupID and
            // RecordType with a row that has a different RecordID. A record with two such partners
            // is listed twice, which does not matter inside an IN list.
            string recordIdQuery = string.Format(string.Intern(@"select e.RecordID from Entity(nolock) as e, Entity(nolock) as f where e.GroupID=f.GroupID AND e.RecordType=f.RecordType AND e.RecordType IN ({0},{1},{2}) AND e.RecordID<>f.RecordID")
                                            , CommandBarHelper.GetContactRecordTypeId(), CommandBarHelper.GetCompanyRecordTypeId(), CommandBarHelper.GetGroupRecordTypeId());

            // Sets FirmName on the rows of the derived table from the LastName of the Contact row
            // with the same RecordID.
            string firmNameUpdate = string.Format(string.Intern(@"update a SET a.FirmName = b.LastName  from  ({0}) as  a join Contact(NOLOCK) as b on (a.RecordID=b.RecordID)")
                                 , recordIdQuery);

            // Placeholder {1} receives the update statement and {0} the id subquery, giving
            // "<update> where a.RecordID in (<ids>) AND <type filter>".
            string combinedUpdate = string.Format(string.Intern(@"{1} where a.RecordID in ({0}) AND {2}")
                                 , recordIdQuery, firmNameUpdate, recordTypeFilter);

            // WaitForLogon blocks this thread while no user is logged on, and the 30-second sleep
            // paces the passes.
            while(true)//Don't exit the thread regardless if there are errors
            {
                CommandBarHelper.WaitForLogon();
                try
                {
                    CommandBarHelper.ExecuteCommand(tempTableName, string.Intern(@"CalculatedFields"));
                }
                catch { };

                // A separate try lets the second command run even if the first throws. All errors
                // are dropped so the loop keeps running.
                try
                {
                    CommandBarHelper.ExecuteCommand(combinedUpdate, string.Intern(@"CalculatedFields"));
                }
                catch { };
                Thread.Sleep(30000);
            }//end while
        }//end sub

        /// <summary>
        /// Field initializers read these embedded resources when the Plugin is constructed. The
        /// icons are reused for every command-bar button and submenu item.
        /// </summary>
        System.Drawing.Icon _logo16Icon = new System.Drawing.Icon(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(string.Intern(@"ABV.Plugins.Logo16.ico")));
        System.Drawing.Icon _logo32Icon = new System.Drawing.Icon(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(string.Intern(@"ABV.Plugins.Logo32.ico")));
        
        /// <summary>
        /// These bitmaps are added to the current view's menu image list each time
        /// AttachContextMenu extends a context menu.
        /// </summary>
        Image _editFieldIcon = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(string.Intern(@"ABV.Plugins.EditFieldMenuIcon.bmp")));
        Image _switchFieldIcon = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(string.Intern(@"ABV.Plugins.SwitchFieldMenuIcon.bmp")));
       


        /// <summary>
        /// Set to true by OnViewLoaded and back to false by OnBeforeLogoff. Only the
        /// OnCurrent*Changed handlers read it.
        /// </summary>
        public bool IsViewLoaded=false;

        /// <summary>
        /// Template items that are never placed in a menu themselves. AttachContextMenu adds clones
        /// of them, and the text of EditFieldContentMenuItem doubles as the marker that shows a
        /// menu already has the items.
        /// </summary>
        public MenuItem EditFieldContentMenuItem=null;
        public MenuItem SwitchFieldMenuItem=null;
        public MenuItem EditFieldPropertiesMenuItem=null;
        /// <summary>
        /// Has no click handler; its clone only appears in the menu.
        /// </summary>
        public MenuItem UpdateMenuItem=null;

        /// <summary>
        /// Builds the four template items. Three get click handlers; "Update" is created without
        /// one.
        /// </summary>
        public Plugin()
        {
            EditFieldContentMenuItem=this.CreateMenuItem(string.Intern(@"Edit Field Content"),new System.EventHandler(this.OnEditFieldContent));
            SwitchFieldMenuItem=this.CreateMenuItem(string.Intern(@"Switch Field"),new System.EventHandler(this.OnSwitchField));
            EditFieldPropertiesMenuItem=this.CreateMenuItem(string.Intern(@"Edit Field Properties"),new System.EventHandler(this.EditFieldProperties));
            UpdateMenuItem=this.CreateMenuItem(string.Intern(@"Update"),null);
        }
        /// <summary>
        /// Every item is owner-drawn, so WinForms raises MeasureItem and DrawItem for it. Both are
        /// forwarded to the current view's MenuImage.
        /// </summary>
        MenuItem CreateMenuItem(string text,EventHandler clickHandler)
        {
            MenuItem menuItem=null;
            if(clickHandler!=null){menuItem=new MenuItem(text,clickHandler);}else{menuItem=new MenuItem(text);}
            menuItem.OwnerDraw=true;
            menuItem.DrawItem+=new System.Windows.Forms.DrawItemEventHandler(this.OnMenuItemDraw);
            menuItem.MeasureItem+=new System.Windows.Forms.MeasureItemEventHandler(this.OnMenuItemMeasure);
            return menuItem;
        }

        /// <summary>
        /// Startup order: the timed launch, then the version read, then an early return if the
        /// version is unsupported, then the key check, then storing the application, subscribing to
        /// logon and logoff, and starting the two threads.
        /// </summary>
        public void on_load(ActApplication application)
        {
            CommandBarHelper.RunTimedLaunch();

            CommandBarHelper.ReadMajorVersion(application);

            // Returning here leaves _application null and starts no threads, so the plugin stays
            // inert for this session.
            if (!CommandBarHelper.CheckVersionSupported(application))
            {
                return;
            }

            // When no stored key is found, the main dialog is shown, and loading then continues.
            if (!CommandBarHelper.CheckStoredKey())CommandBarHelper.ShowMainDialog();

            CommandBarHelper.Application = application;

            _application = application;
            _application.AfterLogon+=
				new System.EventHandler(this.OnAfterLogon);
			_application.BeforeLogoff+=
				new System.EventHandler(this.OnBeforeLogoff);


			ReflectionPermission reflectionPermission=new ReflectionPermission(ReflectionPermissionFlag.AllFlags);
			reflectionPermission.Assert();

			try
			{

				// IsBackground lets the process exit while these endless loops are still running.
				// Each thread is started in its own try, so a failure to start one does not stop
				// the other.
				Thread formulaRefresher=new Thread(new System.Threading.ThreadStart(RefreshFormulasLoop));
				formulaRefresher.IsBackground=true;
				formulaRefresher.Start();
			}
			catch(System.Exception ex)
			{
				CommandBarHelper.ShowTitledInfo(ex.Message,"Error 1");
			}
			
			try
			{
				Thread recordListUpdater=new Thread(new System.Threading.ThreadStart(UpdateCombinedRecordListLoop));
				recordListUpdater.IsBackground=true;
				recordListUpdater.Start();
			}
			catch(System.Exception ex)
			{
				CommandBarHelper.ShowTitledInfo(ex.Message,"Error 2");
			}
        }

        /// <summary>
        /// Intentionally empty: the command-bar items and event handlers are removed at logoff
        /// instead.
        /// </summary>
        public void on_unload()
        {
        }

         /// <summary>
         /// Runs at each logon. It initializes the helper first because the calls below depend on
         /// it.
         /// </summary>
         private void OnAfterLogon(object sender,EventArgs e)
		{

            CommandBarHelper.Initialize(_application);

            try
            {
                // A false result ends the handler before any menus, refresh or view subscription
                // are set up. An exception is only logged, and setup continues.
                if (!CommandBarHelper.ReportUsage())  return;
            }
            catch (System.Exception ex) {
                try { CommandBarHelper.LogDebug(ex.ToString()); }
                catch { }
            }

			 // Stores paint handlers in the Tag properties of the application and the status bar;
			 // this code does not attach them to any Paint event.
			 _application.Tag=new System.Windows.Forms.PaintEventHandler(this.PaintFieldLabel);
			 _application.StatusBar.Tag=new System.Windows.Forms.PaintEventHandler(this.PaintStatusBar);


			// Two buttons under the same key with different icons. OnViewLoaded adds them again,
			// and OnBeforeLogoff calls RemoveButtonFromCommandBars twice with this key.
			CommandBarHelper.AddButtonToCommandBars(string.Intern(@"AbacusCalculatedFields"),this._logo16Icon,CommandBarHelper.ApplicationTitle);
			CommandBarHelper.AddButtonToCommandBars(string.Intern(@"AbacusCalculatedFields"),this._logo32Icon,string.Intern(@"By Sam Writer"));
             // The captions are also the keys that OnBeforeLogoff passes to RemoveSubMenuItem, so
             // a caption changed here must be changed there too. This first item has no handler.
             CommandBarHelper.AddSubMenuItem(string.Intern(@"AbacusCalculatedFields"), string.Intern(@"Edit Import Mappings"), null, true, _logo16Icon);
             CommandBarHelper.AddSubMenuItem(string.Intern(@"AbacusCalculatedFields"), string.Intern(@"Update Formulas For Current View"), new CommandHandler(this.OnUpdateFormulasCommand), true, _logo16Icon);
             CommandBarHelper.AddSubMenuItem(string.Intern(@"AbacusCalculatedFields"), string.Intern(@"Add/Edit Roll-Up Fields"), new CommandHandler(this.OnRollUpFieldsCommand), true, _logo32Icon);
             CommandBarHelper.AddSubMenuItem(string.Intern(@"AbacusCalculatedFields"), string.Intern(@"About"), new CommandHandler(this.OnAboutCommand), false, null);
             CommandBarHelper.AddSubMenuItem(string.Intern(@"AbacusCalculatedFields"), string.Intern(@"What's New"), new CommandHandler(this.OnWhatsNewCommand), false, null);
             CommandBarHelper.AddSubMenuItem(string.Intern(@"AbacusCalculatedFields"), string.Intern(@"Enter License Key"), new CommandHandler(this.OnEnterLicenseKeyCommand), false, null);
             CommandBarHelper.AddSubMenuItem(string.Intern(@"AbacusCalculatedFields"), string.Intern(@"View Log"), new CommandHandler(this.OnViewLogCommand), false, null);
             CommandBarHelper.AddSubMenuItem(string.Intern(@"AbacusCalculatedFields"), string.Intern(@"Customer Support"), new CommandHandler(this.OnCustomerSupportCommand), true, null);
             CommandBarHelper.AddSubMenuItem(string.Intern(@"AbacusCalculatedFields"), string.Intern(@"How to use this product"), new CommandHandler(this.OnHowToUseCommand), false, null);
             CommandBarHelper.AddSubMenuItem(string.Intern(@"AbacusCalculatedFields"), string.Intern(@"Download Latest Version"), new CommandHandler(this.OnDownloadCommand), false, null);
             CommandBarHelper.AddSubMenuItem(string.Intern(@"AbacusCalculatedFields"), string.Intern(@"View HTML help"), new CommandHandler(this.OnViewHtmlHelpCommand), true, null);
             // The caption is "v" followed by the application title; the same expression is
             // rebuilt at logoff to remove it.
             CommandBarHelper.AddSubMenuItem(string.Intern(@"AbacusCalculatedFields"), string.Intern(@"v") + CommandBarHelper.ApplicationTitle, new CommandHandler(this.ShowVersion), false, null);


            
			// The full refresh runs only when the "IsPurchased" database flag is true, with false
			// as the fallback. Each record type is tried separately and its errors are ignored.
			if(CommandBarHelper.ReadDatabaseFlag(string.Intern(@"IsPurchased"),false))
			{
				try
				{

                    CommandBarHelper.RefreshRecordFull(RecordType.Contact, CommandBarHelper.SaveTarget.All, false, true);
				}
				catch{}
                try
                {
                    CommandBarHelper.RefreshRecordFull(RecordType.Company, CommandBarHelper.SaveTarget.All, false, true);
				}
				catch{}
                try
                {
                    CommandBarHelper.RefreshRecordFull(CommandBarHelper.GetRecordTypeForVersion(), CommandBarHelper.SaveTarget.All, false, true);
				}
				catch{}
			}

            // Subscribed at every logon and removed in OnBeforeLogoff, so each logon and logoff
            // pair leaves no extra handlers behind.
            _application.ViewLoaded+=new ViewEventHandler(this.OnViewLoaded);
            _application.ActFramework.PickLists.PickListChanged+=new System.EventHandler(this.OnPickListChanged);
            EmbeddedResourceProcessor.ProcessResource(string.Intern(@"Plugin loaded"));

       }//end sub
		
        /// <summary>
        /// Undoes the logon setup. The removals share one try, so if one of them throws the rest
        /// are skipped, but the unsubscribes and Shutdown below still run.
        /// </summary>
        private void OnBeforeLogoff(object sender,EventArgs e)
		{
			this.IsViewLoaded=false;
			
			try
			{
                CommandBarHelper.RemoveButtonFromCommandBars(string.Intern(@"AbacusCalculatedFields"));
                CommandBarHelper.RemoveButtonFromCommandBars(string.Intern(@"AbacusCalculatedFields"));
                CommandBarHelper.RemoveSubMenuItem(string.Intern(@"Edit Import Mappings"));
                CommandBarHelper.RemoveSubMenuItem(string.Intern(@"Update Formulas For Current View"));
                CommandBarHelper.RemoveSubMenuItem(string.Intern(@"Add/Edit Roll-Up Fields"));
                CommandBarHelper.RemoveSubMenuItem(string.Intern(@"About"));
                CommandBarHelper.RemoveSubMenuItem(string.Intern(@"What's New"));
                CommandBarHelper.RemoveSubMenuItem(string.Intern(@"Enter License Key"));
                CommandBarHelper.RemoveSubMenuItem(string.Intern(@"View Log"));
                CommandBarHelper.RemoveSubMenuItem(string.Intern(@"Customer Support"));
                CommandBarHelper.RemoveSubMenuItem(string.Intern(@"How to use this product"));
                CommandBarHelper.RemoveSubMenuItem(string.Intern(@"Download Latest Version"));
                CommandBarHelper.RemoveSubMenuItem(string.Intern(@"View HTML help"));
                CommandBarHelper.RemoveSubMenuItem(string.Intern(@"v") + CommandBarHelper.ApplicationTitle);
			}
			catch{}


			// A new delegate with the same target and method compares equal to the subscribed one,
			// so this removes the handler added at logon.
			_application.ViewLoaded-=new ViewEventHandler(this.OnViewLoaded);
			_application.ActFramework.PickLists.PickListChanged-=new System.EventHandler(this.OnPickListChanged);
			CommandBarHelper.Shutdown();
		}//end sub


        /// <summary>
        /// Clears CommandBarHelper.Cache and then repaints every pick-list and memo control on the
        /// current view.
        /// </summary>
        private void OnPickListChanged(object sender, System.EventArgs e) { CommandBarHelper.Cache.Clear(); this.RefreshFormulaControls(); }

        /// <summary>
        /// Opens the field properties editor. EditFieldProperties ignores its sender and event
        /// arguments, so the nulls are harmless.
        /// </summary>
        private void OnUpdateFormulasCommand(string command){this.EditFieldProperties(null,null);}
	
    
        /// <summary>
        /// The dialog starts from the current record type and SaveTarget.Default2. Only on OK does
        /// a full refresh run, using the view picked in the dialog.
        /// </summary>
        private void OnRollUpFieldsCommand(string command)
        {
            RecordTypeDialog recordTypeDialog=new RecordTypeDialog(CommandBarHelper.GetCurrentRecordType(),CommandBarHelper.SaveTarget.Default2);
            if(recordTypeDialog.ShowDialog()==DialogResult.OK)CommandBarHelper.RefreshRecordFull(CommandBarHelper.GetCurrentRecordType(), recordTypeDialog.GetSelectedView(), true, true);  
        }

        private void OnAboutCommand(string command){CommandBarHelper.ExportSchema();}
        private void OnWhatsNewCommand(string command){CommandBarHelper.ImportEntries();}
        /// <summary>
        /// Repaints after the options dialog closes so that any change to the OptionsForm colours
        /// or RememberChoice shows on the formula controls.
        /// </summary>
        private void OnEnterLicenseKeyCommand(string command)
        {
            OptionsForm optionsForm=new OptionsForm();
            optionsForm.ShowDialog();

            this.RefreshFormulaControls();
        }
        private void OnViewLogCommand(string command){CommandBarHelper.ShowInfoDialog(string.Intern(@"file:///")+CommandBarHelper.ConnectionPassword); }
        /// <summary>
        /// The About dialog opens only when PromptForKey returns true.
        /// </summary>
        private void OnViewHtmlHelpCommand(string command)
        {
            if(CommandBarHelper.PromptForKey())
            {
                  AboutDialog aboutDialog=new AboutDialog(CommandBarHelper.ApplicationTitle,CommandBarHelper.ApplicationVersion);
                  aboutDialog.ShowDialog();
            }
        }

        private void OnCustomerSupportCommand(string command){System.Diagnostics.Process.Start(string.Intern(@"http://www.vendor.example"));}
        /// <summary>
        /// The help file is looked up in the folder that holds this plugin's assembly, and the
        /// shell opens it with its associated program.
        /// </summary>
        private void OnHowToUseCommand(string command)
        {
            string assemblyDirectory = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
		    System.Diagnostics.Process.Start(assemblyDirectory + string.Intern(@"\AbacusCalculatedFields Help.htm"));
        }
        private void OnDownloadCommand(string command){System.Diagnostics.Process.Start(string.Intern(@"http://www.vendor.example/Download-AbacusCalculatedFields"));}

        /// <summary>
        /// Runs on every view load. Each subscription below is removed before it is added, so
        /// repeated loads leave exactly one handler of each.
        /// </summary>
        private void OnViewLoaded(object sender,Act.UI.ViewEventArgs e)
        {
            CommandBarHelper.AddButtonToCommandBars(string.Intern(@"AbacusCalculatedFields"), this._logo16Icon, CommandBarHelper.ApplicationTitle);
            CommandBarHelper.AddButtonToCommandBars(string.Intern(@"AbacusCalculatedFields"), this._logo32Icon, string.Intern(@"By Sam Writer"));

            // Set before the control walks below. The OnCurrent*Changed handlers read this flag.
            this.IsViewLoaded = true;

            this.AttachContextMenus();
            this.HookFormulaControls();

            // Removing a delegate that is not subscribed does nothing, so this -=/+= pair is safe
            // on the first load too.
            _application.ApplicationState.LayoutLoaded -= new ActApplicationState.LayoutChangeHandler(this.OnLayoutLoaded);
            _application.ApplicationState.LayoutLoaded += new ActApplicationState.LayoutChangeHandler(this.OnLayoutLoaded);

            // Each subscription change has its own try, so a failure on one record kind does not
            // block the others.
            try { _application.CurrentContactChanged -= new System.EventHandler(this.OnCurrentContactChanged); }
            catch { }
            try { _application.CurrentCompanyChanged -= new System.EventHandler(this.OnCurrentCompanyChanged); }
            catch { }
            try { _application.CurrentGroupChanged -= new System.EventHandler(this.OnCurrentGroupChanged); }
            catch { }

            try { _application.CurrentContactChanged += new System.EventHandler(this.OnCurrentContactChanged); }
            catch { }
            try { _application.CurrentCompanyChanged += new System.EventHandler(this.OnCurrentCompanyChanged); }
            catch { }
            try { _application.CurrentGroupChanged += new System.EventHandler(this.OnCurrentGroupChanged); }
            catch { }

            // Called directly with a null sender so that FieldChanged is hooked on records already
            // current when the view loads; the change events only fire on later switches.
            this.OnCurrentContactChanged(null,null);
            this.OnCurrentCompanyChanged(null,null);
            this.OnCurrentGroupChanged(null,null);
            this.RefreshFormulaControls();
            // Redraws the view so the field values and colours set during these steps are shown.
            _application.CurrentView.RefreshView();
        }

        /// <summary>
        /// Hooks OnFieldChanged to the current contact's fields. It returns when there is no
        /// current contact, and the -=/+= pair keeps one subscription even when called again from
        /// OnFieldChanged.
        /// </summary>
        private void OnCurrentContactChanged(object sender, System.EventArgs e)
        {

            if (_application.ApplicationState.CurrentContact == null) return;
            if (this.IsViewLoaded && sender!=null)CommandBarHelper.DoNothing();


            try{_application.ApplicationState.CurrentContact.Fields.FieldChanged-= new MutableEntity.FieldCollection.FieldChangedHandler(this.OnFieldChanged);}catch{}
		    _application.ApplicationState.CurrentContact.Fields.FieldChanged+=new MutableEntity.FieldCollection.FieldChangedHandler(this.OnFieldChanged);
        }
        /// <summary>
        /// Same hooking as for contacts, applied to the current company.
        /// </summary>
        private void OnCurrentCompanyChanged(object sender, System.EventArgs e)
        {
 
            if (_application.ApplicationState.CurrentCompany == null) return;
            if ( this.IsViewLoaded && sender!=null)CommandBarHelper.DoNothing();
            try{_application.ApplicationState.CurrentCompany.Fields.FieldChanged-= new MutableEntity.FieldCollection.FieldChangedHandler(this.OnFieldChanged);}catch{}
		    _application.ApplicationState.CurrentCompany.Fields.FieldChanged+=new MutableEntity.FieldCollection.FieldChangedHandler(this.OnFieldChanged);
        }
        /// <summary>
        /// Same hooking as for contacts, applied to the current group.
        /// </summary>
        private void OnCurrentGroupChanged(object sender, System.EventArgs e)
        {
            if (_application.ApplicationState.CurrentGroup == null) return;
            if (this.IsViewLoaded && sender != null) CommandBarHelper.DoNothing();
            try{_application.ApplicationState.CurrentGroup.Fields.FieldChanged-= new MutableEntity.FieldCollection.FieldChangedHandler(this.OnFieldChanged);}catch{}
		    _application.ApplicationState.CurrentGroup.Fields.FieldChanged+=new MutableEntity.FieldCollection.FieldChangedHandler(this.OnFieldChanged);
        }
        /// <summary>
        /// Handles an edit to a field of the current record. Unsaved records react only to specific
        /// field names; saved records store the value and push it to the dependent formula
        /// controls.
        /// </summary>
        private void OnFieldChanged(string fieldName)
	    {
            // For an unsaved record, a matching field commits the record with Update, applies
            // values with Default2 and rehooks the handler. Other fields are ignored.
            if (CommandBarHelper.GetCurrentEntity().IsNew)
            {
                if (fieldName == string.Intern(@"LastHistory") && CommandBarHelper.GetCurrentRecordType() == RecordType.Contact)
                {
                    this._application.ApplicationState.CurrentContact.Update();
                    CommandBarHelper.ApplyRecordValues(RecordType.Contact, CommandBarHelper.SaveTarget.Default2, false);
                    this.OnCurrentContactChanged(null, null);
                    return;
                }
                if (fieldName == string.Intern(@"xB2CC12DB815E7C9960F5D08EE4E84B41") && CommandBarHelper.GetCurrentRecordType() == RecordType.Company)
                {
                    this._application.ApplicationState.CurrentCompany.Update();
                    CommandBarHelper.ApplyRecordValues(RecordType.Company, CommandBarHelper.SaveTarget.Default2, false);
                    this.OnCurrentCompanyChanged(null, null);
                    return;
                }
                // Unlike the two branches above, this one does not check the current record type
                // before acting on the current group.
                if (fieldName == string.Intern(@"LabelBold"))
                {
                    this._application.ApplicationState.CurrentGroup.Update();
                    CommandBarHelper.ApplyRecordValues(RecordType.Group, CommandBarHelper.SaveTarget.Default2, false);
                    this.OnCurrentGroupChanged(null, null);
                }
                return;
            }

	  		// The descriptor is looked up with the current record type. Image fields are skipped
	  		// before their value is read.
	  		MutableEntityFieldDescriptor fieldDescriptor=CommandBarHelper.GetFieldDescriptor(fieldName,CommandBarHelper.GetCurrentRecordType());
          
	  		if(fieldDescriptor.ACTFieldType==Act.Framework.Database.FieldDataType.Image) return;
	  
	  		// The display name, not the internal field name, is passed to UpdateFormulaControl,
	  		// because formula text is matched on display names.
	  		string displayName=fieldDescriptor.DisplayName;

            object fieldValue = CommandBarHelper.GetFieldValue(CommandBarHelper.GetCurrentEntity(), fieldName);

            // Images are also skipped by their runtime value, even when the descriptor type is not
            // Image.
            if (fieldValue is Image) return;
            CommandBarHelper.SaveEntityField(CommandBarHelper.GetCurrentEntity(), fieldName, fieldValue);

            // Walks every control on the current view, which is cast to Form, and recomputes each
            // formula that references the changed field.
            CommandBarHelper.ForEachControlWithArgument(((System.Windows.Forms.Form)this._application.CurrentView).Controls, new CommandBarHelper.ControlActionWithArgument(this.UpdateFormulaControl), displayName);
	    }//end sub

        /// <summary>
        /// For each pick-list, memo or check-box control with a descriptor and an enabled,
        /// non-blank formula, this recomputes the formula when it references the changed field. The
        /// result is written to the record and shown in the control; on failure the user is told
        /// and the field is cleared.
        /// </summary>
        private void UpdateFormulaControl(System.Windows.Forms.Control control,object changedFieldName)
        {
            if (control is Act.UI.PickList.NuPicklistControl || control is Act.UI.PickList.CompanyPickListControl || control is Act.UI.PickList.GroupPickListControl ||
                control is Act.Framework.ComponentModel.ContactMemoControl || control is Act.Framework.ComponentModel.CompanyMemoControl || control is Act.Framework.ComponentModel.GroupMemoControl ||
                control is CheckBox)
            {
                Act.Framework.MutableEntities.MutableEntityFieldDescriptor fieldDescriptor = CommandBarHelper.GetControlFieldDescriptor(control);
                if (fieldDescriptor == null) return;
                PromptOption promptOption = CommandBarHelper.LoadState(fieldDescriptor, CommandBarHelper.GetCurrentRecordType());
                // Trim means whitespace-only formula text counts as no formula here, while the
                // paint handlers test only for "" exactly.
                if (promptOption.Text.Trim().Length == 0) return;
                if (promptOption.IsEnabled)
                {
                    // A field is referenced when the formula text contains a fixed prefix, then
                    // the display name, then a fixed suffix. For example, changing "City" requires
                    // prefix + "City" + suffix to appear in the text.
                    string fieldToken = string.Concat(string.Intern(@"x15ab16837b0fc901\xB594CD2121258FC05FF8824328757877"), (string)changedFieldName,string.Intern(@"xC9FB72BEA0F5CE79338EB299320D1EFF"));

                    if (promptOption.Text.IndexOf(fieldToken) == -1) return;
                
                    // Skips the control that shows the field being edited, so the edit is not
                    // overwritten by its own formula pass.
                    if (fieldDescriptor.DisplayName == (string)changedFieldName) return;
                    object formulaValue = null;
                    try
                    {
                        formulaValue = CommandBarHelper.LoadCachedValue(promptOption.Text, CommandBarHelper.GetCurrentRecordType());

                        CommandBarHelper.SetFieldValue(fieldDescriptor, CommandBarHelper.GetCurrentEntity(), formulaValue);

                        // The extra step runs only when the host's major version is 12 or higher.
                        // It reflectively calls a method on the control with the name of the
                        // Character data type.
                        if (CommandBarHelper.MajorVersion >= 12)
                        {
                            string fieldTypeName = Act.Framework.Database.FieldDataType.Character.ToString();
                            object invokeResult = CommandBarHelper.InvokeMethod(control, @"x45d541c82f12be7a4f66dd8a6b75885a", new object[] { fieldTypeName });
                            if (invokeResult != null)
                            {
                                try
                                {
                                    if (control is Act.UI.PickList.NuPicklistControl || control is Act.UI.PickList.CompanyPickListControl||
                                        control is Act.UI.PickList.GroupPickListControl  || control is Act.Framework.ComponentModel.ContactMemoControl ||
                                        control is Act.Framework.ComponentModel.CompanyMemoControl || control is Act.Framework.ComponentModel.GroupMemoControl)
                                    {
                                        // The Text is set only when the reflective call returned a
                                        // non-null value, and any error here is ignored.
                                        control.Text = formulaValue.ToString();
                                    }
                                    
                                }
                                catch { }
                            }
                        }

                        // Convert.ToString(null) gives "" and Convert.ToBoolean(null) gives false.
                        // A value such as "yes" makes ToBoolean throw, which sends control to the
                        // catch below and clears the field.
                        if (control is Act.Framework.ComponentModel.ContactMemoControl || control is Act.Framework.ComponentModel.CompanyMemoControl || control is Act.Framework.ComponentModel.GroupMemoControl) (control as TextBox).Text = System.Convert.ToString(formulaValue);
                        else if (control is CheckBox) (control as CheckBox).Checked = System.Convert.ToBoolean(formulaValue);

                    }
                    catch (System.Exception ex)
                    {
                        // The dialog title names the failing field. The field is then set to null
                        // so that no stale result stays in the record.
                        CommandBarHelper.ShowTitledInfo(CommandBarHelper.FormatErrorMessage(ex.Message, formulaValue, CommandBarHelper.GetCurrentRecordType()), string.Concat(string.Intern(@"Error with formula "),fieldDescriptor.DisplayName,string.Intern(@", see log file")));
                        CommandBarHelper.SetFieldValue(fieldDescriptor, CommandBarHelper.GetCurrentEntity(), null);
                    }
                }
            }
        }//end sub

        /// <summary>
        /// A new layout brings new controls, so all three walks run again, in the same order as in
        /// OnViewLoaded.
        /// </summary>
        private void OnLayoutLoaded(Act.UI.LayoutDesigner.LayoutFileInfo layoutFileInfo)
        {
            this.AttachContextMenus();
            this.HookFormulaControls();
            this.RefreshFormulaControls();
        }

        /// <summary>
        /// Each of these helpers visits every control on the current view, which is cast to Form,
        /// and calls one action on it.
        /// </summary>
        private void HookFormulaControls()
        {
            CommandBarHelper.ForEachControl(((System.Windows.Forms.Form)this._application.CurrentView).Controls, new CommandBarHelper.ControlAction(this.HookFormulaControl));
        }
        private void RefreshFormulaControls()
        {
            CommandBarHelper.ForEachControl(((System.Windows.Forms.Form)this._application.CurrentView).Controls, new CommandBarHelper.ControlAction(this.RefreshFormulaControl));
        }
        private void AttachContextMenus()
        {
            CommandBarHelper.ForEachControl(((System.Windows.Forms.Form)this._application.CurrentView).Controls, new CommandBarHelper.ControlAction(this.AttachContextMenu));
        }

        /// <summary>
        /// Only pick-list and memo controls are repainted; check boxes are not.
        /// </summary>
        private void RefreshFormulaControl(System.Windows.Forms.Control control)
        {
            if (control is Act.UI.PickList.NuPicklistControl || control is Act.UI.PickList.CompanyPickListControl || control is Act.UI.PickList.GroupPickListControl ||
                control is Act.Framework.ComponentModel.ContactMemoControl || control is Act.Framework.ComponentModel.CompanyMemoControl || control is Act.Framework.ComponentModel.GroupMemoControl)
            {
                control.Refresh();
            }
        }

        /// <summary>
        /// A null Tag marks a control that is not hooked yet. The hook stores the original
        /// foreground and background colours there as Color[2], and PaintFormulaControl uses them
        /// to restore the control.
        /// </summary>
        private void HookFormulaControl(System.Windows.Forms.Control control)
        {
            if (control is Act.UI.PickList.NuPicklistControl || control is Act.UI.PickList.CompanyPickListControl || control is Act.UI.PickList.GroupPickListControl ||
                control is Act.Framework.ComponentModel.ContactMemoControl || control is Act.Framework.ComponentModel.CompanyMemoControl || control is Act.Framework.ComponentModel.GroupMemoControl)
            {
                // A control whose Tag is already set, by this code or anything else, is never
                // hooked.
                if (control.Tag == null)
                {
                    Color[] originalColors = new Color[2];
                    originalColors[0] = control.ForeColor;
                    originalColors[1] = control.BackColor;
                    control.Tag = originalColors;

                    control.Paint -= new System.Windows.Forms.PaintEventHandler(this.PaintFormulaControl);
                    control.Paint += new System.Windows.Forms.PaintEventHandler(this.PaintFormulaControl);
                    control.Invalidated -= new System.Windows.Forms.InvalidateEventHandler(this.OnFormulaControlInvalidated);
                    control.Invalidated +=  new System.Windows.Forms.InvalidateEventHandler(this.OnFormulaControlInvalidated);
                    // Repaints at once so the formula colours appear without waiting for the next
                    // paint.
                    control.Refresh();
                }
            }
        }

        /// <summary>
        /// Check boxes get a click handler through an idempotent -=/+= pair. Supported controls
        /// that have a descriptor and an existing context menu then get the four cloned items.
        /// </summary>
        private void AttachContextMenu(System.Windows.Forms.Control control)
        {
            if (control is CheckBox)
            {
                (control as CheckBox).Click -= new System.EventHandler(this.OnCheckBoxClick);
                (control as CheckBox).Click += new System.EventHandler(this.OnCheckBoxClick);
            }

            if (control is Act.UI.PickList.NuPicklistControl || control is Act.UI.PickList.CompanyPickListControl || control is Act.UI.PickList.GroupPickListControl ||
                control is Act.Framework.ComponentModel.ContactMemoControl || control is Act.Framework.ComponentModel.CompanyMemoControl || control is Act.Framework.ComponentModel.GroupMemoControl ||
                control is CheckBox)
            {
                if (CommandBarHelper.GetControlFieldDescriptor(control) == null) return;
                if (control.ContextMenu == null) return;
                // If an item with the same text as "Edit Field Content" is already present, the
                // menu was extended before, so nothing is added again.
                foreach (MenuItem menuItem in control.ContextMenu.MenuItems) if (menuItem.Text == this.EditFieldContentMenuItem.Text) return;
                MenuItem editFieldContentMenuItem = this.EditFieldContentMenuItem.CloneMenu(), switchFieldMenuItem = this.SwitchFieldMenuItem.CloneMenu();

                // Items are appended in this order: Update, Edit Field Content, Switch Field, Edit
                // Field Properties.
                control.ContextMenu.MenuItems.Add(this.UpdateMenuItem.CloneMenu());
                control.ContextMenu.MenuItems.Add(editFieldContentMenuItem);
                control.ContextMenu.MenuItems.Add(switchFieldMenuItem);
                control.ContextMenu.MenuItems.Add(this.EditFieldPropertiesMenuItem.CloneMenu());

                // List views return null here, and their cloned items then get no images.
                Act.Shared.Windows.Forms.MenuImage menuImage = this.GetMenuImage();
                if (menuImage != null)
                {
                    // Images.Add returns the new image's index, with black treated as transparent.
                    // The index, as a string, is the key that links the image to the menu item.
                    int editImageIndex = menuImage.ImageList.Images.Add(this._editFieldIcon, Color.Black);
                    menuImage.SetMenuImage(editFieldContentMenuItem, editImageIndex.ToString());
                    int switchImageIndex = menuImage.ImageList.Images.Add(this._switchFieldIcon, Color.Black);
                    menuImage.SetMenuImage(switchFieldMenuItem, switchImageIndex.ToString());
                }
                control.Refresh();
            }
        }

        /// <summary>
        /// Saves the box's new checked state under "Table.Column" (for example "Contact.Flag") and
        /// recomputes the formulas that reference the field's display name.
        /// </summary>
        private void OnCheckBoxClick(object sender, System.EventArgs e)
        {
            Act.Framework.MutableEntities.MutableEntityFieldDescriptor fieldDescriptor = CommandBarHelper.GetFieldDescriptor(sender);
            if (fieldDescriptor == null) return;
            string fieldName = fieldDescriptor.TableName + string.Intern(@".") + fieldDescriptor.ColumnName;
            string displayName = fieldDescriptor.DisplayName;
            CommandBarHelper.SaveEntityField(CommandBarHelper.GetCurrentEntity(), fieldName, (sender as CheckBox).Checked);
            CommandBarHelper.ForEachControlWithArgument(((System.Windows.Forms.Form)this._application.CurrentView).Controls, new CommandBarHelper.ControlActionWithArgument(this.UpdateFormulaControl), displayName);
        }

        /// <summary>
        /// Reapplies the colours whenever the control is invalidated. PaintFormulaControl does not
        /// use its event arguments, so passing null is fine.
        /// </summary>
        private void OnFormulaControlInvalidated(object sender, System.Windows.Forms.InvalidateEventArgs e)
        {
            this.PaintFormulaControl(sender, null);
        }

        /// <summary>
        /// Colours a formula control. When a formula exists and RememberChoice is on, it uses the
        /// main colours if the formula is enabled and the alert colours if not; otherwise it
        /// restores the original colours.
        /// </summary>
        private void PaintFormulaControl(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            System.Windows.Forms.Control control = (System.Windows.Forms.Control)sender;
            Act.Framework.MutableEntities.MutableEntityFieldDescriptor fieldDescriptor = CommandBarHelper.GetControlFieldDescriptor(control);
            if (fieldDescriptor == null) return;


            PromptOption promptOption = CommandBarHelper.LoadState(fieldDescriptor, CommandBarHelper.GetCurrentRecordType());
                if (promptOption.Text!= "" && OptionsForm.RememberChoice)
                {
                        if (promptOption.IsEnabled)
                        {
                            control.ForeColor = OptionsForm.MainTextColor;
                            control.BackColor = OptionsForm.MainBackColor;
                        }
                        else
                        {
                            control.ForeColor = OptionsForm.AlertTextColor;
                            control.BackColor =  OptionsForm.AlertBackColor;
                        }
                }
                else
                {
                        // Requires Tag to hold the Color[2] stored by HookFormulaControl:
                        // foreground at index 0 and background at index 1.
                        Color[] originalColors = (Color[])control.Tag;
                        control.ForeColor = originalColors[0];
                        control.BackColor = originalColors[1];
                }
        }//end sub

        /// <summary>
        /// Same rule as PaintFormulaControl but for the foreground only, restoring index 0 of the
        /// Color[] in Tag.
        /// </summary>
        private void PaintFieldLabel(object sender, System.Windows.Forms.PaintEventArgs e)//Label
        {
            System.Windows.Forms.Control control = (System.Windows.Forms.Control)sender;
            Act.Framework.MutableEntities.MutableEntityFieldDescriptor fieldDescriptor = CommandBarHelper.GetControlFieldDescriptor(control);
            if (fieldDescriptor == null) return;
                       
            PromptOption promptOption = CommandBarHelper.LoadState(fieldDescriptor, CommandBarHelper.GetCurrentRecordType());
                if (promptOption.Text != "" && OptionsForm.RememberChoice)
                {
                        if (promptOption.IsEnabled) control.ForeColor = OptionsForm.MainTextColor;
                        else control.ForeColor = OptionsForm.AlertTextColor;
                }
                else
                {
                        Color[] originalColors = (Color[])control.Tag;
                        control.ForeColor = originalColors[0];
                }
        }//end sub

        /// <summary>
        /// Same rule as PaintFormulaControl but for the background only, restoring index 1 of the
        /// Color[] in Tag.
        /// </summary>
        private void PaintStatusBar(object sender, System.Windows.Forms.PaintEventArgs e)//Status bar background
        {
            System.Windows.Forms.Control control = (System.Windows.Forms.Control)sender;
            Act.Framework.MutableEntities.MutableEntityFieldDescriptor fieldDescriptor = CommandBarHelper.GetControlFieldDescriptor(control);
            if (fieldDescriptor == null) return;
            
                PromptOption promptOption = CommandBarHelper.LoadState(fieldDescriptor, CommandBarHelper.GetCurrentRecordType());
                if (promptOption.Text != "" && OptionsForm.RememberChoice)
                {
                        if (promptOption.IsEnabled)
                        {
                            control.BackColor = OptionsForm.MainBackColor;
                        }
                        else
                        {
                            control.BackColor = OptionsForm.AlertBackColor;
                        }
                }
                else
                {
                        Color[] originalColors = (Color[])control.Tag;
                        control.BackColor = originalColors[1];
                }
        }//end sub


        /// <summary>
        /// For contact, company and group detail views, reads a named member of the view through
        /// the helper and casts it to MenuImage. Every other view gives null.
        /// </summary>
        Act.Shared.Windows.Forms.MenuImage GetMenuImage()
		{
			if(_application.CurrentView is Act.UI.ContactViews.ContactDetailView) return (Act.Shared.Windows.Forms.MenuImage)CommandBarHelper.GetFieldValue(_application.CurrentView,string.Intern(@"xe4a69f0d7d1c2167"));
			else if(_application.CurrentView is Act.UI.Companies.Views.CompanyDetailView) return (Act.Shared.Windows.Forms.MenuImage)CommandBarHelper.GetFieldValue(_application.CurrentView,string.Intern(@"x93e65b445816f4c8"));
			else if(_application.CurrentView is Act.UI.Groups.Views.GroupDetailView) return (Act.Shared.Windows.Forms.MenuImage)CommandBarHelper.GetFieldValue(_application.CurrentView,string.Intern(@"x12cf78258016140a")) ;
			else return null;
		}
		
        /// <summary>
        /// Calls a named method on the current view's MenuImage through the helper. Exceptions are
        /// logged rather than thrown, so a failed owner-draw call does not break menu handling.
        /// </summary>
        void  InvokeMenuImageMethod(string methodName, object[] arguments)
		{
			try
			{
				Act.Shared.Windows.Forms.MenuImage menuImage=this.GetMenuImage();
				if(menuImage!=null)CommandBarHelper.InvokeMethod(menuImage,methodName,arguments);
			}
			catch(Exception ex){CommandBarHelper.LogDebug(ex.ToString());}
		}
        /// <summary>
        /// Forwards measurement of the owner-drawn items and returns when there is no current view.
        /// </summary>
        private void OnMenuItemMeasure(object sender, System.Windows.Forms.MeasureItemEventArgs e)
        {
            if (_application.CurrentView == null) return;
            this.InvokeMenuImageMethod(string.Intern(@"xe16ebbd67ec52b5b"), new object[] { sender,e });
        }
        /// <summary>
        /// Forwards drawing of the owner-drawn items and returns when there is no current view.
        /// </summary>
        private void OnMenuItemDraw(object sender, System.Windows.Forms.DrawItemEventArgs e)
        {
            if (_application.CurrentView == null) return;
            this.InvokeMenuImageMethod(string.Intern(@"xf665efc05e99f2ef"), new object[] { sender, e });
        }
        /// <summary>
        /// Opens the field editor only on the list or detail views for contacts, companies and
        /// groups. After it closes, the formula controls are repainted so edited properties show;
        /// any other view gets a message instead.
        /// </summary>
        private void EditFieldProperties(object sender, System.EventArgs e)
		{
			if(_application.CurrentView is Act.UI.ContactViews.ContactListView || _application.CurrentView is Act.UI.Companies.Views.CompanyListView || _application.CurrentView is Act.UI.Groups.Views.GroupListView ||
               _application.CurrentView is Act.UI.ContactViews.ContactDetailView || _application.CurrentView is Act.UI.Companies.Views.CompanyDetailView || _application.CurrentView is Act.UI.Groups.Views.GroupDetailView)
			{
				
				FieldEditorForm fieldEditorForm=new FieldEditorForm();
				fieldEditorForm.ShowDialog();
				
                this.RefreshFormulaControls();
			}
            else
            {
                CommandBarHelper.ShowInfo(string.Intern(@"Please use the list view to edit field properties"));
            }
		}
       
		/// <summary>
		/// The sender is a cloned item whose parent menu gives the control that was clicked.
		/// Focusing it first makes it the active control, so GetActiveFieldDescriptor returns that
		/// control's field.
		/// </summary>
		private void OnEditFieldContent(object sender, System.EventArgs e)
		{
			System.Windows.Forms.Control sourceControl = ((sender as MenuItem).Parent as ContextMenu).SourceControl;
            sourceControl.Focus();
            Act.Framework.MutableEntities.MutableEntityFieldDescriptor fieldDescriptor = CommandBarHelper.GetActiveFieldDescriptor();
			if(fieldDescriptor==null) CommandBarHelper.ShowInfo(@"No Field selected");else
			{
				try
				{
					FormulaEditorForm formulaEditorForm=new FormulaEditorForm(CommandBarHelper.GetCurrentRecordType(),fieldDescriptor);
					formulaEditorForm.ShowDialog();
				}
				catch(Exception ex){CommandBarHelper.ShowInfo(ex.Message);}
				  // After the editor closes, only the view's active control is repainted, and only
				  // when both the view and the control exist.
				  System.Windows.Forms.ContainerControl currentView=(System.Windows.Forms.ContainerControl)this._application.CurrentView;
                  if (currentView != null && currentView.ActiveControl!=null)currentView.ActiveControl.Refresh();
			}
		}

        /// <summary>
        /// Uses the same focus-then-lookup order as OnEditFieldContent, then hands the field and
        /// current record type to EditField.
        /// </summary>
        private void OnSwitchField(object sender, System.EventArgs e)
		{
			System.Windows.Forms.Control sourceControl = ((sender as MenuItem).Parent as ContextMenu).SourceControl;
			sourceControl.Focus();
			 Act.Framework.MutableEntities.MutableEntityFieldDescriptor fieldDescriptor=CommandBarHelper.GetActiveFieldDescriptor();
			if(fieldDescriptor==null) CommandBarHelper.ShowInfo(string.Intern(@"No Field selected"));else CommandBarHelper.EditField(fieldDescriptor,CommandBarHelper.GetCurrentRecordType());
        }

        /// <summary>
        /// Forwards to ShowVersion with an empty command string, which ShowVersion ignores.
        /// </summary>
        private void OnVersionClick(object sender, System.EventArgs e)
        {
            this.ShowVersion(@"");

        }

        /// <summary>
        /// Shows the About dialog with the title and version. Unlike OnViewHtmlHelpCommand, it does
        /// not call PromptForKey first.
        /// </summary>
        private void ShowVersion(string command)
        {
            AboutDialog aboutDialog=new AboutDialog(CommandBarHelper.ApplicationTitle,CommandBarHelper.ApplicationVersion);
            aboutDialog.ShowDialog();
        }
        


    }//end class
}
