/*
 * Holds a text style whose colour, font, name, description, category, scope and editable flag are
 * fixed at construction in readonly fields.
 */
using System;
using System.Drawing;

namespace Act.DataTransfer
{
	public class TextStyle
	{
		public readonly System.Drawing.Color Color;
		public readonly System.Drawing.Font Font;
		public readonly string Name;
		public readonly string Description;
		public readonly ResponseKind Category;
		public readonly DisplayMode Scope;
		public readonly bool IsEditable;

		public TextStyle(string name, System.Drawing.Color color, System.Drawing.Font font, ResponseKind category, DisplayMode scope, System.Boolean isEditable)
		{
			// This constructor rejects ResponseKind.Tertiary with an ArgumentException and always
			// leaves Description null.
			if(category == ResponseKind.Tertiary) throw new ArgumentException(App.Localization.StringDecoder.DecodeString("", 1490639320));
			Color = color;
			Font = font;
			Name = name;
			this.Category = category;
			this.Scope = scope;
			Description = null;
			IsEditable = isEditable;
		}

		/// <summary>
		/// This constructor does not check the category, so Tertiary is accepted here.
		/// </summary>
		public TextStyle(string name, string description, System.Drawing.Color color, System.Drawing.Font font, ResponseKind category, DisplayMode scope, System.Boolean isEditable)
		{
			Color = color;
			Font = font;
			Name = name;
			this.Category = category;
			Description = description;
			this.Scope = scope;
			IsEditable = isEditable;
		}

	}
}
