/*
 * Tests drive ReferenceSkin the way the example program hosts it, each on a fresh 873×577
 * borderless form that is disposed afterwards. Host docks a skin with the given artwork and row
 * count and records every requested action in order. Mouse input is simulated by invoking the
 * protected handlers through reflection. Keys go through PreProcessMessage and then WndProc.
 * Painting is checked by rendering the skin to a bitmap and reading single pixels. The assembly
 * attribute makes xUnit run the tests one after another.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class ReferenceSkinTests : IDisposable {
 readonly Form form = new Form { FormBorderStyle = FormBorderStyle.None, ClientSize = new Size(873, 577), StartPosition = FormStartPosition.Manual };
 readonly List<string> actions = new List<string>();
 public void Dispose() { form.Dispose(); }

 // Hosts a skin as the program does: docked to fill a shown borderless form.
 ReferenceSkin Host(Image artwork, int rows) {
  var skin = new ReferenceSkin { Dock = DockStyle.Fill, Artwork = artwork, Backups = new ListView() };
  skin.Backups.CreateControl();
  for (int i = 0; i < rows; i++) skin.Backups.Items.Add(new ListViewItem(new[] { "backup" + i + ".zip", "2026-12-15", "PC", "/backups", "1 KB" }));
  skin.ActionRequested += (s, e) => actions.Add(e.Action);
  // The form is shown and messages are pumped so the skin has a handle and size before any pixel
  // or region is read.
  form.Controls.Add(skin); form.Show(); Application.DoEvents();
  return skin;
 }
 static Bitmap Artwork() {
  var art = new Bitmap(873, 569);
  using (var g = Graphics.FromImage(art)) {
   // SourceCopy makes the transparent fills replace pixels rather than blend. Columns 0–9 and
   // 400–409 end fully clear, and 10–19 get alpha 179.
   g.Clear(Color.FromArgb(40, 30, 20)); g.CompositingMode = CompositingMode.SourceCopy;
   using (var clear = new SolidBrush(Color.Transparent)) { g.FillRectangle(clear, 0, 0, 10, 569); g.FillRectangle(clear, 400, 0, 10, 569); }
   using (var faint = new SolidBrush(Color.FromArgb(179, 40, 30, 20))) g.FillRectangle(faint, 10, 0, 10, 569);
  }
  return art;
 }
 static void Call(ReferenceSkin skin, string handler, EventArgs e) {
  // Invoke dispatches virtually, so the skin's own override of the named handler runs.
  typeof(ReferenceSkin).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(skin, new object[] { e });
 }
 static MouseEventArgs Mouse(int x, int y, int delta = 0) { return new MouseEventArgs(MouseButtons.Left, 1, x, y, delta); }
 static void Click(ReferenceSkin skin, int x, int y) { Call(skin, "OnMouseDown", Mouse(x, y)); Call(skin, "OnMouseUp", Mouse(x, y)); }
 /// <summary>
 /// Clicks the centre of the action's rectangle, for example (825, 37) for close at (809, 21, 32,
 /// 32).
 /// </summary>
 static void Click(ReferenceSkin skin, string action) { Rectangle r = skin.RegionFor(action); Click(skin, r.X + r.Width / 2, r.Y + r.Height / 2); }
 // As the message loop does: a key the skin does not take as input goes to the form's dialog keys first.
 static void Key(ReferenceSkin skin, Keys key) {
  // 0x100 is the Win32 WM_KEYDOWN message, with the key code as wParam.
  Message m = Message.Create(skin.Handle, 0x100, (IntPtr)key, IntPtr.Zero);
  // Only a key that PreProcessMessage leaves unhandled reaches WndProc. WndProc is looked up on
  // Control, and virtual dispatch reaches any override.
  if (!skin.PreProcessMessage(ref m)) typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(skin, new object[] { m });
 }
 static Color Pixel(ReferenceSkin skin, int x, int y) {
  using (var shot = new Bitmap(skin.Width, skin.Height)) { skin.DrawToBitmap(shot, new Rectangle(0, 0, skin.Width, skin.Height)); return shot.GetPixel(x, y); }
 }
 /// <summary>
 /// Gives -1 when no row is selected.
 /// </summary>
 static int Selected(ReferenceSkin skin) { return skin.Backups.SelectedIndices.Count > 0 ? skin.Backups.SelectedIndices[0] : -1; }

 [Fact] public void PaintsTableWithSelectedRowAndScrollBar() {
  var skin = Host(Artwork(), 5); skin.Backups.Items[1].Selected = true;
  // With row 1 selected, the heading, first row and selected row get distinct colours. Column 822
  // shows the scroll thumb at y 410 and the track at 460.
  Assert.Equal(Color.FromArgb(245, 245, 245).ToArgb(), Pixel(skin, 43, 376).ToArgb());
  Assert.Equal(Color.White.ToArgb(), Pixel(skin, 44, 410).ToArgb());
  Assert.Equal(Color.FromArgb(220, 234, 248).ToArgb(), Pixel(skin, 44, 450).ToArgb());
  Assert.Equal(Color.FromArgb(150, 150, 150).ToArgb(), Pixel(skin, 822, 410).ToArgb());
  Assert.Equal(Color.FromArgb(240, 240, 240).ToArgb(), Pixel(skin, 822, 460).ToArgb());
  skin.Backups.Items.RemoveAt(0); skin.Backups.Items.RemoveAt(0); skin.Backups.Items.RemoveAt(0);
  // Once only two rows remain, column 822 paints as plain row background.
  Assert.Equal(Color.White.ToArgb(), Pixel(skin, 822, 410).ToArgb());
 }

 [Fact] public void PaintsNothingWithoutArtworkAndDimsDisabledButtonsWhileBusy() {
  var skin = Host(null, 3);
  // Without artwork the skin shows only its BackColor.
  Assert.Equal(skin.BackColor.ToArgb(), Pixel(skin, 44, 410).ToArgb());
  skin.Artwork = Artwork();
  Color idle = Pixel(skin, 412, 269), idleClose = Pixel(skin, 811, 23);
  skin.Busy = true;
  // Busy dims the disabled button at (412, 269) but leaves close at (811, 23) alone, since close
  // stays enabled.
  Assert.True(Pixel(skin, 412, 269).R < idle.R);
  Assert.Equal(idleClose.ToArgb(), Pixel(skin, 811, 23).ToArgb());
 }

 [Fact] public void WindowRegionFollowsOpaqueArtworkPixels() {
  Host(Artwork(), 0);
  // Column 15 (alpha 179) is left out like column 5, yet column 405, in the second clear strip,
  // stays inside.
  Assert.False(form.Region.IsVisible(5, 300)); Assert.False(form.Region.IsVisible(15, 300));
  Assert.True(form.Region.IsVisible(25, 300)); Assert.True(form.Region.IsVisible(405, 300));
 }

 [Fact] public void WindowRegionWithoutArtworkIsTheScaledOctagon() {
  Host(null, 0); form.ClientSize = new Size(436, 284);
  // At 436×284 the corner and points just inside the right and bottom edges are cut off, while the
  // centre and x = 425 remain.
  Assert.False(form.Region.IsVisible(5, 5)); Assert.True(form.Region.IsVisible(218, 142));
  Assert.True(form.Region.IsVisible(425, 142)); Assert.False(form.Region.IsVisible(432, 142)); Assert.False(form.Region.IsVisible(218, 282));
 }

 [Fact] public void ButtonsEscapeAndCodeRequestActions() {
  var skin = Host(Artwork(), 0);
  Click(skin, "backup"); Key(skin, Keys.Escape); skin.ActivateAction("refresh");
  // A button click, Escape and ActivateAction all raise ActionRequested, and Escape maps to
  // "close".
  Assert.Equal(new[] { "backup", "close", "refresh" }, actions);
 }

 [Fact] public void PressReleasedOverAnotherButtonRequestsNothing() {
  var skin = Host(Artwork(), 0); Rectangle from = skin.RegionFor("backup"), to = skin.RegionFor("manual");
  Call(skin, "OnMouseDown", Mouse(from.X + 5, from.Y + 5)); Call(skin, "OnMouseUp", Mouse(to.X + 5, to.Y + 5));
  // A click at (300, 350), where no button lies, requests nothing either.
  Click(skin, 300, 350);
  Assert.Empty(actions);
 }

 [Fact] public void ActionsAreEnabledByState() {
  var skin = Host(Artwork(), 0);
  skin.Connected = true;
  Assert.False(skin.IsActionEnabled("login")); Assert.True(skin.IsActionEnabled("logout"));
  skin.Busy = true;
  Assert.True(skin.IsActionEnabled("close")); Assert.True(skin.IsActionEnabled("minimize"));
  Assert.False(skin.IsActionEnabled("backup")); Assert.False(skin.IsActionEnabled("login"));
  skin.SigningIn = true;
  Assert.True(skin.IsActionEnabled("login"));
  Click(skin, "delete"); skin.ActivateAction("restore"); Click(skin, "login");
  // Disabled actions are dropped whether clicked or activated from code. SigningIn re-enables
  // login even while busy.
  Assert.Equal(new[] { "login" }, actions);
 }

 [Fact] public void RowsAreSelectedScrolledAndNavigated() {
  var skin = Host(Artwork(), 6);
  Call(skin, "OnMouseWheel", Mouse(500, 420, -360));
  // A wheel delta of -360 over the list moves FirstRow from 0 to 1.
  Assert.Equal(1, skin.FirstRow);
  Click(skin, 100, 450);
  Assert.Equal(2, Selected(skin));
  // After that, a click at y = 450 hits the second visible row, index 2. Page Down moves the
  // selection to 4 and the view to 3.
  Key(skin, Keys.Next); Assert.Equal(4, Selected(skin)); Assert.Equal(3, skin.FirstRow);
  Key(skin, Keys.Up); Assert.Equal(3, Selected(skin)); Assert.Equal(2, skin.FirstRow);
  Key(skin, Keys.Home); Assert.Equal(0, Selected(skin)); Assert.Equal(0, skin.FirstRow);
  Key(skin, Keys.End); Assert.Equal(5, Selected(skin)); Assert.Equal(4, skin.FirstRow);
  Key(skin, Keys.Prior); Key(skin, Keys.Down); Assert.Equal(4, Selected(skin));
  // With six rows, pressing the scroll bar at y 406 shows row 0. Dragging 30 px down shows row 2
  // and leaves the selection at 4.
  Call(skin, "OnMouseDown", Mouse(821, 406)); Assert.Equal(0, skin.FirstRow);
  Call(skin, "OnMouseMove", Mouse(821, 436)); Assert.Equal(2, skin.FirstRow);
  Call(skin, "OnMouseUp", Mouse(821, 436)); Assert.Equal(4, Selected(skin));
 }

 [Fact] public void ClickBelowTheLastRowClearsTheSelection() {
  var skin = Host(Artwork(), 1); skin.Backups.Items[0].Selected = true;
  // With one row, y = 450 falls below it, and the click clears the selection.
  Click(skin, 100, 450);
  Assert.Equal(-1, Selected(skin));
 }

 [Fact] public void ScrollRowsClamps() {
  var skin = Host(Artwork(), 5);
  // With five rows FirstRow tops out at 3 and bottoms out at 0. With no rows it stays at 0.
  skin.ScrollRows(10); Assert.Equal(3, skin.FirstRow);
  skin.ScrollRows(-10); Assert.Equal(0, skin.FirstRow);
  skin.Backups.Items.Clear(); skin.ScrollRows(1); Assert.Equal(0, skin.FirstRow);
 }

 [Fact] public void BrowsingIsIgnoredWhileBusy() {
  var skin = Host(Artwork(), 5); skin.Busy = true;
  Call(skin, "OnMouseWheel", Mouse(500, 420, -120)); Key(skin, Keys.End); Click(skin, 100, 410);
  Call(skin, "OnMouseDown", Mouse(821, 470));
  // While busy, the wheel, End, a row click and a scroll-bar press all leave both the view and the
  // selection unchanged.
  Assert.Equal(0, skin.FirstRow); Assert.Equal(-1, Selected(skin));
 }

 [Fact] public void PressOnTheTitleStripRequestsAndSelectsNothing() {
  var skin = Host(Artwork(), 3);
  Click(skin, 400, 30);
  Assert.Empty(actions); Assert.Equal(-1, Selected(skin));
 }

 [Fact] public void HoverShowsHandGlowAndPressShade() {
  var skin = Host(Artwork(), 0);
  Color idle = Pixel(skin, 790, 37);
  Call(skin, "OnMouseMove", Mouse(790, 37));
  Assert.Equal(Cursors.Hand, skin.Cursor);
  // Messages are pumped for 600 ms so any glow the skin drives through the message loop can build
  // up before the pixel is read.
  for (DateTime end = DateTime.Now.AddMilliseconds(600); DateTime.Now < end; ) Application.DoEvents();
  Color glow = Pixel(skin, 790, 37);
  Assert.True(glow.R > idle.R + 20);
  Call(skin, "OnMouseDown", Mouse(790, 37));
  Assert.True(Pixel(skin, 790, 37).R < glow.R);
  // While busy, moving over (500, 288) gives the default cursor.
  skin.Busy = true; Call(skin, "OnMouseMove", Mouse(500, 288));
  Assert.Equal(Cursors.Default, skin.Cursor);
 }

 [Fact] public void TooltipsShowInstallationAndStatus() {
  var skin = Host(Artwork(), 0); skin.Installation = "/games/very/long/path"; skin.Status = "Uploading";
  // The private tips field is read through reflection to see the text the skin assigned.
  var tips = (ToolTip)typeof(ReferenceSkin).GetField("tips", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(skin);
  Call(skin, "OnMouseMove", Mouse(300, 240)); Assert.Equal("/games/very/long/path", tips.GetToolTip(skin));
  Call(skin, "OnMouseMove", Mouse(500, 510)); Assert.Equal("Uploading", tips.GetToolTip(skin));
  // The installation path shows over (300, 240), the status over (500, 510), and nothing over
  // (100, 150).
  Call(skin, "OnMouseMove", Mouse(100, 150)); Assert.Equal("", tips.GetToolTip(skin));
 }

 [Fact] public void LayoutQueries() {
  // Layout queries work on a skin that was never hosted. Heading index 2 is valid, while 0 and 4
  // throw.
  var skin = new ReferenceSkin();
  Assert.Equal(new Rectangle(809, 21, 32, 32), skin.RegionFor("close"));
  Assert.Equal(new Rectangle(92, 163, 310, 34), skin.SectionHeadingBounds(2));
  Assert.Throws<ArgumentOutOfRangeException>(() => skin.SectionHeadingBounds(0));
  Assert.Throws<ArgumentOutOfRangeException>(() => skin.SectionHeadingBounds(4));
 }

 [Fact] public void VersionMenuCentresTaggedItemsAndSetsTheVersion() {
  var skin = Host(Artwork(), 0);
  using (ContextMenuStrip menu = Program.Menu(skin, "version")) {
   ToolStripItem classic = menu.Items[1], plain = menu.Items.Add("Classic");
   int[] centred = Ink(menu, classic), left = Ink(menu, plain);
   // The tagged item's ink is centred within 4 px, while the untagged copy starts within 3 px of
   // the left edge.
   Assert.InRange(centred[0] + centred[1] - classic.Width, -4, 4); Assert.InRange(left[0], 0, 3);
   classic.PerformClick();
  }
  Assert.Equal("Classic", skin.VersionText);
 }
 // The first and last inked columns of an item drawn by the menu's renderer into a left-aligned box of the item's size.
 static int[] Ink(ToolStrip menu, ToolStripItem item) {
  using (var art = new Bitmap(item.Width, item.Height))
  using (var g = Graphics.FromImage(art)) {
   g.Clear(Color.White);
   menu.Renderer.DrawItemText(new ToolStripItemTextRenderEventArgs(g, item, item.Text, new Rectangle(0, 0, item.Width, item.Height), Color.Black, item.Font, TextFormatFlags.Left));
   int first = -1, last = -1;
   // Scans columns left to right; a pixel with red below 128 counts as ink, and no ink gives -1
   // for both ends.
   for (int x = 0; x < art.Width; x++) for (int y = 0; y < art.Height; y++) if (art.GetPixel(x, y).R < 128) { if (first < 0) first = x; last = x; }
   return new int[] { first, last };
  }
 }
}
