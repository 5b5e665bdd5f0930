/*
 * Starts a borderless 873×577 form holding a ReferenceSkin, fills the skin's backup list from the
 * folder named by the first argument or else the current directory, and answers the skin's
 * ActionRequested events. Close and minimize act on the form, language and version open a menu
 * under the matching button, and addons, settings and fonts flip the matching skin flag.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

// The example host: a borderless form holding one ReferenceSkin, doing the program's part for its actions.
public static class Program {
 [STAThread]
 static void Main(string[] args) {
  string folder = Path.GetFullPath(args.Length > 0 ? args[0] : Environment.CurrentDirectory);
  var form = new Form { FormBorderStyle = FormBorderStyle.None, ClientSize = new Size(873, 577), StartPosition = FormStartPosition.CenterScreen };
  // artwork.png is a blank placeholder for the missing art.
  var skin = new ReferenceSkin { Dock = DockStyle.Fill, Artwork = Image.FromFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "artwork.png")), Backups = new ListView(), Installation = folder };
  skin.Backups.CreateControl();
  foreach (FileInfo file in new DirectoryInfo(folder).GetFiles())
   skin.Backups.Items.Add(new ListViewItem(new string[] { file.Name, file.LastWriteTime.ToString("yyyy-MM-dd HH:mm"), Environment.MachineName, folder, file.Length + " B" }));
  skin.ActionRequested += (sender, e) => {
   // Every action is logged, including ones no branch below handles.
   Console.WriteLine("action: " + e.Action);
   if (e.Action == "close") form.Close();
   else if (e.Action == "minimize") form.WindowState = FormWindowState.Minimized;
   else if (e.Action == "language" || e.Action == "version") Menu(skin, e.Action);
   else if (e.Action == "addons") skin.Addons = !skin.Addons;
   else if (e.Action == "settings") skin.Settings = !skin.Settings;
   else if (e.Action == "fonts") skin.Fonts = !skin.Fonts;
  };
  form.Controls.Add(skin);
  Application.Run(form);
 }

 /// <summary>Opens the language or version menu just below its button.</summary>
 public static ContextMenuStrip Menu(ReferenceSkin skin, string tag) {
  var menu = new ContextMenuStrip { Renderer = new CenteredSkinMenuRenderer() };
  // Each item's Tag carries the menu's tag, which is how the renderer's centring tests below tell
  // these items from plain ones.
  foreach (string text in tag == "version" ? new string[] { "Retail", "Classic" } : new string[] { "English", "한국어" }) {
   ToolStripItem item = menu.Items.Add(text); item.Tag = new object[] { tag };
   // Each foreach pass has its own text variable, so each handler sees its own item's text; any
   // item other than "English" sets Korean.
   item.Click += delegate { if (tag == "version") skin.VersionText = text; else skin.Korean = text != "English"; skin.Invalidate(); };
  }
  Rectangle button = skin.RegionFor(tag);
  // The menu opens at the button's bottom-left corner in skin coordinates.
  menu.Show(skin, button.Left, button.Bottom);
  return menu;
 }
}
