/*
 * Carries a string action in event args, and renders menu items tagged "version" or "language"
 * with text centred across the whole item.
 */
using System;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

public sealed class SkinActionEventArgs : EventArgs
{
	public readonly String Action;
	public SkinActionEventArgs(String action)
	{
		this.Action = action;
	}
}

public sealed class CenteredSkinMenuRenderer : ToolStripProfessionalRenderer
{
	protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
	{
		// Only an object-array Tag whose first element is a string qualifies; other items use the
		// default rendering.
		Object[] tagArr = e.Item.Tag as Object[];
		if (tagArr != null && tagArr.Length > 0)
		{
			if ((string)tagArr[0] == "version" || (string)tagArr[0] == "language")
			{
				// NoPrefix draws '&' literally instead of as a mnemonic underline.
				TextRenderer.DrawText(e.Graphics, e.Text, e.TextFont, new Rectangle(0, 0, e.Item.Width, e.Item.Height), e.TextColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine);
				return;
			}
		}
		base.OnRenderItemText(e);
	}
}
