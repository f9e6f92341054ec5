/*
 * Adds and removes buttons and submenu items on the Act explorer's command bars, reads field
 * descriptors from on-screen controls, and provides small helpers for thumbnails and regex
 * matches. Bars and some property names are looked up by strings that StringDecoder.DecodeString
 * returns. Adding a button puts it on six bars, and removing a button walks six bars. Submenu
 * items are keyed and registered under their caption, so the caption given to AddSubMenuItem is
 * the name that RemoveSubMenuItem and ControlExists expect.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections;
using System.Drawing;
using System.ComponentModel;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using System.Security.Principal;

using Act.UI;
using Act.UI.Core;
using Act.UI.Contacts.Views;
using Act.UI.Companies.Views;
using Act.UI.Groups.Views;
using Act.UI.PickList;
using C1.Win.C1FlexGrid;
using Act.Framework.MutableEntities;
using Act.Framework;
using App.Localization;

namespace Act.DataTransfer
{
    public partial class CommandBarHelper
    {
		/// <summary>
		/// The caption is used as both text and tooltip, and commandName is the command key. The
		/// same button instance is offered to all six bars, and any bar whose collection already
		/// contains commandName is skipped. Each add has its own try, so a failure on one bar does
		/// not stop the other bars.
		/// </summary>
		public static void AddButtonToCommandBars(string commandName, Icon icon, string caption)
		{
			CommandBarButton button = new CommandBarButton(caption, caption, null, commandName, icon);
			CommandBar bar1 = Application.Explorer.CommandBarCollection[StringDecoder.DecodeString("", 75955981)];
			CommandBar bar2 = Application.Explorer.CommandBarCollection[StringDecoder.DecodeString("", 441564722)];
			CommandBar bar3 = Application.Explorer.CommandBarCollection[StringDecoder.DecodeString("", 1994478148)];
			CommandBar bar4 = Application.Explorer.CommandBarCollection[StringDecoder.DecodeString("", 267623268)];
			CommandBar bar5 = Application.Explorer.CommandBarCollection[StringDecoder.DecodeString("", 35901611)];
			CommandBar bar6 = Application.Explorer.CommandBarCollection[StringDecoder.DecodeString("", 115580921)];
			try
			{
				if (!bar1.ControlCollection.Contains(commandName)) bar1.ControlCollection.Add(button);
			}
			catch { }
			try
			{
				if (!bar2.ControlCollection.Contains(commandName)) bar2.ControlCollection.Add(button);
			}
			catch { }
			try
			{
				if (!bar3.ControlCollection.Contains(commandName)) bar3.ControlCollection.Add(button);
			}
			catch { }
			try
			{
				if (!bar4.ControlCollection.Contains(commandName)) bar4.ControlCollection.Add(button);
			}
			catch { }
			try
			{
				if (!bar5.ControlCollection.Contains(commandName)) bar5.ControlCollection.Add(button);
			}
			catch { }
			try
			{
				if (!bar6.ControlCollection.Contains(commandName)) bar6.ControlCollection.Add(button);
			}
			catch { }
		}
        /// <summary>
        /// Each bar's control lookup and removal share one try, so a bar that lacks the control, or
        /// fails in any other way, is skipped silently and the loop moves on to the next bar.
        /// </summary>
        public static void RemoveButtonFromCommandBars(string commandName)
		{
			string[] barNames=new[] {StringDecoder.DecodeString("", 922996920), StringDecoder.DecodeString("", 1759965689), StringDecoder.DecodeString("", 442068155), StringDecoder.DecodeString("", 1325123626), StringDecoder.DecodeString("", 197879288), StringDecoder.DecodeString("", 1777110031) };
			foreach (string barName in barNames)
			{
				try
				{
					CommandBarControl control = Application.Explorer.CommandBarCollection[barName].ControlCollection[commandName];
					Application.Explorer.CommandBarCollection[barName].ControlCollection.Remove(control);
				}
				catch { }
			}
		}
		/// <summary>
		/// The item is looked up, created and registered by caption, while commandName only locates
		/// the parent control. If a control with that caption already exists, no new item is built
		/// and only the handler is registered again.
		/// </summary>
		public static void AddSubMenuItem(string commandName, string caption, CommandHandler handler, bool hasSeparator, Icon icon)
		{
			if (!ControlExists(caption)) 
			{
				CommandBarControls controls = Application.Explorer.CommandBarCollection[StringDecoder.DecodeString("", 499733092)].ControlCollection;
				CommandBarControl parent = controls[commandName];
				CommandBarButton button = new CommandBarButton(caption, caption, null, caption, icon);
				button.HasSeparator = hasSeparator;
				button.DisplayStyle = CommandBarControl.ItemDisplayStyle.ImageAndText;
				if (handler != null) Application.RegisterCommand(caption, new CommandHandler(handler), RegisterType.AfterFormation);
				parent.AddSubItem(button);
			}
			else if (handler != null)
			{
				Application.RegisterCommand(caption, new CommandHandler(handler), RegisterType.AfterFormation);
			}
		}
		/// <summary>
		/// A missing control is detected by the indexer returning null, and only the one decoded
		/// bar is searched.
		/// </summary>
		public static bool ControlExists(string commandName)
		{
			return Application.Explorer.CommandBarCollection[StringDecoder.DecodeString("", 2007408890)].ControlCollection[commandName] != null;
		}
		/// <summary>
		/// Returns everything before the last occurrence of the decoded separator. If the separator
		/// is absent, LastIndexOf gives -1 and Substring throws ArgumentOutOfRangeException.
		/// </summary>
		private static string GetParentName(string commandName)
		{
			return commandName.Substring(0, commandName.LastIndexOf(StringDecoder.DecodeString("", 812321887)));
		}
		/// <summary>
		/// The command is revoked before its control is taken off the bar.
		/// </summary>
		public static void RemoveSubMenuItem(string commandName)
		{
			Application.RevokeCommand(commandName);
			CommandBarControl control = Application.Explorer.CommandBarCollection[StringDecoder.DecodeString("", 1792866565)].ControlCollection[commandName];
			Application.Explorer.CommandBarCollection[StringDecoder.DecodeString("", 2113908366)].ControlCollection.Remove(control);
		}
		/// <summary>
		/// Unlike RemoveSubMenuItem, this leaves any registered command in place.
		/// </summary>
		public static void RemoveControl(string commandName)
		{
			CommandBarControl control = Application.Explorer.CommandBarCollection[StringDecoder.DecodeString("", 1940282215)].ControlCollection[commandName];
			Application.Explorer.CommandBarCollection[StringDecoder.DecodeString("", 1012664493)].ControlCollection.Remove(control);
		}
        /// <summary>
        /// Returns null when the current view has no active control. An active control whose type
        /// name starts with the decoded prefix triggers an info message, but the descriptor lookup
        /// still runs afterwards.
        /// </summary>
        public static MutableEntityFieldDescriptor GetActiveFieldDescriptor()
        {
            ContainerControl view = (ContainerControl)Application.CurrentView;
            if (view.ActiveControl == null) return null;
            if (view.ActiveControl.GetType().ToString().StartsWith(StringDecoder.DecodeString("", 1460415688))) ShowTitledInfo(StringDecoder.DecodeString("", 1119666356), StringDecoder.DecodeString("", 270343546));
            return GetFieldDescriptor(view.ActiveControl);
        }
        /// <summary>
        /// Falls back to reading a named property through GetPropertyValue when GetFieldDescriptor
        /// gives null. A failed or invalid cast is logged and turned into null.
        /// </summary>
        public static MutableEntityFieldDescriptor GetControlFieldDescriptor(Control control)
        {
            MutableEntityFieldDescriptor descriptor = GetFieldDescriptor(control);
            if (descriptor != null) return descriptor;
            try
            {
                return (MutableEntityFieldDescriptor)GetPropertyValue(control, StringDecoder.DecodeString("", 1363371331));
            }
            catch (Exception ex)
            {
                LogDebug(ex.ToString());
                return null;
            }
        }
        /// <summary>
        /// Returns null for a missing descriptor, a missing display name or any exception, so
        /// callers never see a throw from here.
        /// </summary>
        public static string GetFieldDisplayName(Control control)
        {
            try
            {
                MutableEntityFieldDescriptor descriptor = GetControlFieldDescriptor(control);
                if (descriptor == null) return null;
                if (descriptor.DisplayName == null) return null;
                return descriptor.DisplayName;
            }
            catch (Exception ex)
            {
                LogDebug(ex.ToString());
                return null;
            }
        }
        /// <summary>
        /// Unlike the Control overload, this throws, with the picture box's ToString appended to
        /// the message, when there is no descriptor or display name.
        /// </summary>
        public static string GetFieldDisplayName(PictureBox pictureBox)
        {
            MutableEntityFieldDescriptor descriptor = (MutableEntityFieldDescriptor)GetPropertyValue(pictureBox, StringDecoder.DecodeString("", 1365168647));
            if (descriptor == null) throw new Exception(StringDecoder.DecodeString("", 632889625) + pictureBox);
            if (descriptor.DisplayName == null) throw new Exception(StringDecoder.DecodeString("", 632889625) + pictureBox);
            return descriptor.DisplayName;
        }
        /// <summary>
        /// Each side is scaled and then rounded with Math.Round, which rounds halves to even. For
        /// example, 200x150 at 0.5 gives 100x75, while a width of 101 at 0.5 gives 50.5, which
        /// becomes 50.
        /// </summary>
        public static Image CreateThumbnail(Image image, float scale)
        {
            if (image == null) throw new ArgumentNullException(StringDecoder.DecodeString("", 417365433));
            return image.GetThumbnailImage((int)Math.Round(image.Width * scale), (int)Math.Round(image.Height * scale), null, IntPtr.Zero);
        }
        /// <summary>
        /// A match whose trimmed, upper-cased text is in ReservedWords gets the decoded prefix in
        /// front of its original, untrimmed text. Otherwise, untrimmed upper-cased text equal to
        /// the decoded token is replaced. Any other match is returned unchanged.
        /// </summary>
        public static string NormalizeMatch(Match match)
        {
            if (((IList)ReservedWords).Contains(match.Value.ToUpper().Trim())) return StringDecoder.DecodeString("", 907651428) + match.Value;
            if (match.Value.ToUpper() == StringDecoder.DecodeString("", 1935098965)) return StringDecoder.DecodeString("", 339087084);
            return match.Value;
        }
    }
}
