/*
 * Draws a fixed 873×577 logical layout over a bitmap and turns clicks on its named rectangles into
 * ActionRequested events that carry the rectangle's name. Mouse positions are scaled back to
 * logical coordinates and hit-tested against the regions dictionary. A 16 ms timer eases a hover
 * level for each region to animate a glow. The Backups ListView holds the data: two of its rows
 * are shown at a time, starting at FirstRow, with a scrollbar, click selection and keyboard
 * navigation. The control also shapes its parent form's window region, either from the artwork's
 * alpha channel or as a cut-corner octagon.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Windows.Forms;

/// <summary>
/// The host sets the public fields directly, and setting them does not repaint, so the host must
/// call Invalidate afterwards; with no Artwork, OnPaint draws nothing.
/// </summary>
public sealed class ReferenceSkin : Control {
 /// <summary>
 /// Raised by ActivateAction with the region name, such as "backup", and only when IsActionEnabled
 /// allows that name.
 /// </summary>
 public event EventHandler<SkinActionEventArgs> ActionRequested;
 public Image Artwork;
 public ListView Backups;
 /// <summary>
 /// While Busy is set, only close and minimize stay enabled, plus login if SigningIn is set; Busy
 /// also blocks row selection, wheel scrolling and scrollbar dragging. FileOperation only changes
 /// the painting while Busy is set.
 /// </summary>
 public bool Korean, Addons = true, Settings = true, Fonts = true, Connected, Busy, SigningIn, FileOperation;
 /// <summary>
 /// Index of the backup shown in the top row; ScrollRows, ScrollToPointer and every paint clamp it
 /// to 0..Count-2.
 /// </summary>
 public int FirstRow;
 public string VersionText = "Retail", Installation = "", Status = "";
 /// <summary>
 /// Region names, where the empty string means none; pressed records the region under a left press
 /// so that the release can be matched against it.
 /// </summary>
 string hover = "", pressed = "";
 bool draggingScroll;
 readonly Timer hoverTimer = new Timer();
 /// <summary>
 /// Glow strength for each region, from 0 (none) to 1 (full).
 /// </summary>
 readonly Dictionary<string,float> hoverLevels = new Dictionary<string,float>();
 readonly ToolTip tips = new ToolTip();
 readonly Font textFont = new Font("Segoe UI", 10f, FontStyle.Bold, GraphicsUnit.Pixel),
  normalFont = new Font("Segoe UI", 13f, FontStyle.Bold, GraphicsUnit.Pixel),
  koreanFont = new Font("Malgun Gothic", 13f, FontStyle.Bold, GraphicsUnit.Pixel);
 /// <summary>
 /// Rectangles in logical 873×577 coordinates; the keys double as action names, and Hit returns the
 /// first one in insertion order that contains the point.
 /// </summary>
 readonly Dictionary<string,Rectangle> regions = new Dictionary<string,Rectangle>();
 [DllImport("user32.dll")] static extern bool ReleaseCapture();
 [DllImport("user32.dll")] static extern IntPtr SendMessage(IntPtr hWnd, int message, IntPtr wParam, IntPtr lParam);

 public ReferenceSkin() {
  // Selectable together with TabStop lets the control take focus, so it receives key presses.
  SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.Selectable | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
  TabStop = true;
  regions.Add("language", new Rectangle(670, 22, 94, 31));
  regions.Add("minimize", new Rectangle(775, 21, 31, 32));
  regions.Add("close", new Rectangle(809, 21, 32, 32));
  regions.Add("login", new Rectangle(303, 104, 193, 41));
  regions.Add("logout", new Rectangle(508, 104, 156, 41));
  regions.Add("mybox", new Rectangle(676, 104, 147, 41));
  regions.Add("version", new Rectangle(205, 197, 198, 31));
  regions.Add("path", new Rectangle(205, 230, 385, 29));
  regions.Add("browse", new Rectangle(595, 228, 111, 33));
  regions.Add("detect", new Rectangle(716, 228, 106, 33));
  regions.Add("addons", new Rectangle(79, 271, 86, 26));
  regions.Add("settings", new Rectangle(195, 271, 68, 26));
  regions.Add("fonts", new Rectangle(289, 271, 77, 26));
  regions.Add("backup", new Rectangle(410, 267, 211, 42));
  regions.Add("manual", new Rectangle(642, 267, 181, 42));
  regions.Add("refresh", new Rectangle(599, 332, 108, 33));
  regions.Add("import", new Rectangle(716, 332, 112, 33));
  regions.Add("restore", new Rectangle(47, 499, 176, 45));
  regions.Add("delete", new Rectangle(239, 499, 201, 45));
  // Seeding every key lets the timer read hoverLevels[name] without a missing-key check.
  foreach (string name in regions.Keys) hoverLevels[name] = 0f;
  hoverTimer.Interval = 16;
  hoverTimer.Tick += delegate {
   bool moving = false;
   foreach (string name in regions.Keys) {
    // A region glows only while it is hovered and enabled, so disabled regions fade out even under
    // the pointer.
    float target = name == hover && IsActionEnabled(name) ? 1f : 0f;
    float value = hoverLevels[name];
    // Each tick closes 23% of the remaining gap: from 0 toward 1 the level goes 0.23, then 0.407,
    // then 0.543, and so on.
    float next = value + (target - value) * 0.23f;
    // Snapping within 0.015 of the target ends the otherwise endless approach, so the timer can
    // stop.
    if (Math.Abs(next - target) < 0.015f) next = target;
    hoverLevels[name] = next;
    if (next != target) moving = true;
   }
   Invalidate();
   // The timer runs only while at least one level is still moving.
   if (!moving) hoverTimer.Stop();
  };
 }

 /// <summary>
 /// Client to logical point; at Width 1746, X 100 becomes 100*873/1746 = 50.
 /// </summary>
 Point Logical(Point p) { return new Point((int)(p.X * 873f / Width), (int)(p.Y * 577f / Height)); }

 /// <summary>
 /// Both overrides are needed: the region depends on the size, and the parent form may only be
 /// reachable once the handle exists.
 /// </summary>
 protected override void OnResize(EventArgs e) { base.OnResize(e); ApplyWindowRegion(); }
 protected override void OnHandleCreated(EventArgs e) { base.OnHandleCreated(e); ApplyWindowRegion(); }

 void ApplyWindowRegion() {
  // With no parent form or a zero size there is nothing to shape.
  Form form = FindForm(); if (form == null || Width < 1 || Height < 1) return;
  if (Artwork != null) {
   using (var mask = new Bitmap(Artwork, new Size(Width, Height))) {
    Region visible = new Region(); visible.MakeEmpty();
    for (int y = 0; y < Height; y++) {
     int start = 0, end = Width - 1;
     while (start < Width && mask.GetPixel(start, y).A < 180) start++;
     while (end >= start && mask.GetPixel(end, y).A < 180) end--;
     if (end >= start) visible.Union(new Rectangle(start, y, end - start + 1, 1));
    }
    // The new region is assigned before the old one is disposed.
    Region old = form.Region; form.Region = visible; if (old != null) old.Dispose();
   }
   return;
  }
  // Fallback without artwork: an octagon in an 873×569 space, with corners cut by about 15–18
  // units.
  PointF[] polygon = new PointF[] {
   new PointF(28,1), new PointF(842,1), new PointF(859,18), new PointF(859,545),
   new PointF(844,561), new PointF(26,561), new PointF(11,546), new PointF(11,19)
  };
  for (int i = 0; i < polygon.Length; i++)
   polygon[i] = new PointF(polygon[i].X * Width / 873f, polygon[i].Y * Height / 569f);
  using (GraphicsPath path = new GraphicsPath()) {
   path.AddPolygon(polygon);
   Region old = form.Region; form.Region = new Region(path);
   if (old != null) old.Dispose();
  }
 }

 public void ScrollRows(int delta) {
  if (Busy || Backups == null) return;
  // Clamps to 0..Count-2 so two rows stay filled; with 5 items the largest FirstRow is 3, and a
  // delta of -1 at 0 stays at 0.
  FirstRow = Math.Max(0, Math.Min(Math.Max(0, Backups.Items.Count - 2), FirstRow + delta));
  Invalidate();
 }

 void ScrollToPointer(int y) {
  if (Backups == null) return;
  int maximum = Math.Max(0, Backups.Items.Count - 2);
  // Maps logical Y over 60 units starting at 406 onto 0..maximum; with 5 items (maximum 3), Y 436
  // gives 30*3/60 = 1.5, which Math.Round makes 2.
  FirstRow = Math.Max(0, Math.Min(maximum, (int)Math.Round((y - 406) * maximum / 60.0)));
  Invalidate();
 }

 /// <summary>
 /// The dictionary indexer throws for an unknown name.
 /// </summary>
 public Rectangle RegionFor(string name) { return regions[name]; }
 string Hit(Point p) { foreach (var pair in regions) if (pair.Value.Contains(p)) return pair.Key; return ""; }

 /// <summary>
 /// Close and minimize always work; while Busy only login during sign-in (the cancel case);
 /// otherwise everything except login once Connected. A name that is not a region counts as enabled
 /// when not Busy.
 /// </summary>
 public bool IsActionEnabled(string action) {
  if (action == "close" || action == "minimize") return true;
  if (Busy) return action == "login" && SigningIn;
  return action != "login" || !Connected;
 }

 public void ActivateAction(string action) {
  if (!IsActionEnabled(action)) return;
  // Copying the handler to a local first keeps the null check and the call on the same delegate.
  EventHandler<SkinActionEventArgs> handler = ActionRequested;
  if (handler != null) handler(this, new SkinActionEventArgs(action));
  Invalidate();
 }

 protected override void OnMouseMove(MouseEventArgs e) {
  // During a scrollbar drag only the vertical position matters; hover and tooltips are not
  // updated.
  if (draggingScroll) { ScrollToPointer(Logical(e.Location).Y); return; }
  base.OnMouseMove(e); string h = Hit(Logical(e.Location));
  Cursor = h.Length > 0 && IsActionEnabled(h) ? Cursors.Hand : Cursors.Default;
  if (h != hover) { hover = h; hoverTimer.Start(); Invalidate(); }
  Point actual = Logical(e.Location);
  // Tooltips show the full installation path over the path box, or the status text over the status
  // area (logical X 446..709, Y above 488).
  if (regions["path"].Contains(actual)) tips.SetToolTip(this, Installation);
  else if (actual.Y > 488 && actual.X > 445 && actual.X < 710) tips.SetToolTip(this, Status);
  else tips.SetToolTip(this, null);
 }
 /// <summary>
 /// Clearing pressed means a release after the pointer leaves activates nothing.
 /// </summary>
 protected override void OnMouseLeave(EventArgs e) { hover = ""; pressed = ""; Cursor = Cursors.Default; hoverTimer.Start(); Invalidate(); base.OnMouseLeave(e); }
 protected override void OnMouseDown(MouseEventArgs e) {
  base.OnMouseDown(e); if (e.Button != MouseButtons.Left) return;
  Focus();
  Point p = Logical(e.Location); pressed = Hit(p); Invalidate();
  // The scrollbar strip is hit only when there are more than two rows; Capture keeps mouse moves
  // arriving while the pointer is outside.
  if (!Busy && Backups != null && Backups.Items.Count > 2 && new Rectangle(817,399,11,76).Contains(p)) {
   draggingScroll = true; Capture = true; ScrollToPointer(p.Y); return;
  }
  // A press in the top 62 logical units that hits no region releases capture and sends a message
  // to the parent form.
  if (p.Y < 62 && pressed.Length == 0) { ReleaseCapture(); SendMessage(FindForm().Handle, 0xA1, (IntPtr)2, IntPtr.Zero); }
  if (p.Y >= 399 && p.Y < 475 && p.X >= 41 && p.X < 828 && Backups != null && !Busy) {
   // Rows are 38 units tall; with FirstRow 1, Y 440 gives 1 + 41/38 = 2. A click below the last
   // item clears the selection and selects nothing.
   int index = FirstRow + (p.Y - 399) / 38;
   foreach (ListViewItem item in Backups.Items) item.Selected = false;
   if (index < Backups.Items.Count) { Backups.Items[index].Selected = true; Backups.Items[index].Focused = true; }
   Invalidate();
  }
 }
 protected override void OnMouseUp(MouseEventArgs e) {
  // Ending a scrollbar drag never fires an action.
  if (draggingScroll) { draggingScroll = false; Capture = false; Invalidate(); return; }
  base.OnMouseUp(e); string r = Hit(Logical(e.Location));
  // An action fires only when the left button goes down and up in the same region.
  if (e.Button == MouseButtons.Left && pressed == r && r.Length > 0) ActivateAction(r);
  pressed = ""; Invalidate();
 }
 /// <summary>
 /// Each wheel event moves one row, whatever its Delta; scrolling down (negative Delta) moves
 /// toward later rows.
 /// </summary>
 protected override void OnMouseWheel(MouseEventArgs e) { base.OnMouseWheel(e); ScrollRows(e.Delta < 0 ? 1 : -1); }
 // Up and Down move the selection, so the form must not take them to move the focus.
 protected override bool IsInputKey(Keys keyData) { return keyData == Keys.Up || keyData == Keys.Down || base.IsInputKey(keyData); }
 protected override void OnKeyDown(KeyEventArgs e) {
  base.OnKeyDown(e);
  if (e.KeyCode == Keys.Escape) ActivateAction("close");
  // Next and Prior are PageDown and PageUp; they move two rows, matching the two visible rows.
  if ((e.KeyCode == Keys.Up || e.KeyCode == Keys.Down || e.KeyCode == Keys.Home || e.KeyCode == Keys.End || e.KeyCode == Keys.Next || e.KeyCode == Keys.Prior) && Backups != null && !Busy) {
   // With no selection the start is -1, so Down selects row 0, and Up gives -2, which is clamped
   // to 0.
   int current = Backups.SelectedIndices.Count > 0 ? Backups.SelectedIndices[0] : -1;
   if (e.KeyCode == Keys.Home) current = 0;
   else if (e.KeyCode == Keys.End) current = Backups.Items.Count - 1;
   else current += e.KeyCode == Keys.Down ? 1 : e.KeyCode == Keys.Next ? 2 : e.KeyCode == Keys.Prior ? -2 : -1;
   // With zero items this yields 0, and the bounds check below then selects nothing.
   current = Math.Max(0, Math.Min(Backups.Items.Count - 1, current));
   foreach (ListViewItem item in Backups.Items) item.Selected = false;
   // Placing the selection in the second visible row keeps one row of context above it; the paint
   // clamps FirstRow near the end.
   if (current >= 0 && current < Backups.Items.Count) { Backups.Items[current].Selected = true; FirstRow = Math.Max(0, current - 1); }
   Invalidate(); e.Handled = true;
  }
 }

 /// <summary>
 /// Draws single-line text trimmed with an ellipsis; with fit set, text that is too wide shrinks in
 /// proportion but not below 10 px.
 /// </summary>
 void DrawText(Graphics g, string value, Rectangle bounds, Color color, bool center, bool korean, bool fit = false) {
  using (var format = new StringFormat()) {
   format.Alignment = center ? StringAlignment.Center : StringAlignment.Near;
   format.LineAlignment = StringAlignment.Center;
   format.Trimming = StringTrimming.EllipsisCharacter;
   format.FormatFlags = StringFormatFlags.NoWrap;
   Font font = korean ? koreanFont : normalFont;
   Font shrink = null;
   if (fit) {
    float measured = g.MeasureString(value, font).Width;
    // For example, text measuring 200 wide in 150 at 13 px would need 9.75 px, so 10 px is used.
    if (measured > bounds.Width) { shrink = new Font(font.FontFamily, Math.Max(10f, font.Size * bounds.Width / measured), font.Style, GraphicsUnit.Pixel); font = shrink; }
   }
   try {
    using (var brush = new SolidBrush(color)) g.DrawString(value, font, brush, bounds, format);
   } finally {
    // Only the temporary shrunk font is disposed; the shared fonts stay alive.
    if (shrink != null) shrink.Dispose();
   }
  }
 }
 void DarkText(Graphics g, string text, Rectangle r, bool center) { DrawText(g, text, r, Color.FromArgb(242,235,211), center, Korean); }
 void ButtonCaption(Graphics g, string action, string text) {
  Rectangle r = regions[action]; r.Inflate(-7,-7);
  // The indent moves the caption right past the icon in each button's artwork; buttons not listed
  // get none.
  int indent = action == "mybox" ? 26 : action == "login" ? 35 : action == "backup" ? 42 :
   action == "browse" ? 29 : action == "detect" ? 30 : action == "refresh" ? 28 :
   action == "import" ? 28 : action == "restore" ? 57 : action == "delete" ? 44 : 0;
  r.X += indent; r.Width -= indent;
  DrawText(g, text, r, Color.FromArgb(248,237,207), true, Korean, true);
 }
 void Checkbox(Graphics g, int x, int y, bool check) {
  // The empty box art is copied from one fixed spot in the artwork, and the tick is drawn over it.
  DrawArtworkPart(g, new Rectangle(x,y,24,26), new Rectangle(289,270,24,26));
  if (check) using (Pen pen = new Pen(Color.FromArgb(226,231,218), 2.6f)) {
   pen.StartCap = LineCap.Round; pen.EndCap = LineCap.Round;
   g.DrawLines(pen, new Point[] { new Point(x+5,y+13), new Point(x+10,y+18), new Point(x+19,y+7) });
  }
 }
 void DrawBackups(Graphics g) {
  // Six edges bound the five columns.
  int[] edges = { 41, 311, 456, 599, 724, 827 };
  g.FillRectangle(Brushes.White, 41, 399, 786, 76);
  // Clamping during paint keeps FirstRow valid after items are removed.
  FirstRow = Backups == null ? 0 : Math.Max(0, Math.Min(FirstRow, Math.Max(0, Backups.Items.Count - 2)));
  for (int row = 0; row < 2; row++) {
   int top = 399 + row * 38;
   int itemIndex = FirstRow + row;
   if (Backups == null || itemIndex >= Backups.Items.Count) continue;
   var item = Backups.Items[itemIndex];
   if (item.Selected) using (var blue = new SolidBrush(Color.FromArgb(220,234,248))) g.FillRectangle(blue, 41, top, 786, 38);
   for (int col = 0; col < 5; col++) {
    // Items with fewer subitems show empty cells.
    string value = col < item.SubItems.Count ? item.SubItems[col].Text : "";
    Rectangle r = new Rectangle(edges[col]+9, top+1, edges[col+1]-edges[col]-18, 35);
    DrawText(g, value, r, Color.FromArgb(35,35,35), false, Korean);
   }
  }
  if (Backups != null && Backups.Items.Count > 2) {
   using (SolidBrush rail = new SolidBrush(Color.FromArgb(240,240,240))) g.FillRectangle(rail, 818, 400, 8, 73);
   using (SolidBrush thumb = new SolidBrush(Color.FromArgb(150,150,150))) {
    // The thumb travels 36 units; with 5 items and FirstRow 3 it sits at 401+36 = 437, so its
    // 31-unit height ends at 468, inside the rail.
    int y = 401 + (int)(36f * FirstRow / Math.Max(1, Backups.Items.Count - 2));
    g.FillRectangle(thumb, 819, y, 6, 31);
   }
  }
 }
 protected override void OnPaint(PaintEventArgs e) {
  base.OnPaint(e); if (Artwork == null) return;
  Graphics g = e.Graphics;
  // From here on everything is drawn in logical 873×577 units.
  g.ScaleTransform(Width / 873f, Height / 577f);
  g.InterpolationMode = InterpolationMode.HighQualityBicubic;
  // The artwork is 873×569 in its own units, so the middle strip stretches 159 source rows over
  // 167 to fill the extra 8 rows; the top and bottom strips are copied at their own heights.
  DrawArtworkPart(g, new Rectangle(0,0,873,320), new Rectangle(0,0,873,320));
  DrawArtworkPart(g, new Rectangle(0,320,873,167), new Rectangle(0,320,873,159));
  DrawArtworkPart(g, new Rectangle(0,487,873,90), new Rectangle(0,479,873,90));
  using (SolidBrush panel = new SolidBrush(Color.FromArgb(26,24,20))) g.FillRectangle(panel, 29,319,812,170);
  DrawSectionFrame(g, new Rectangle(29,319,812,170));
  GraphicsState clip = g.Save();
  // Clipping to the ellipse redraws only the round icon over the panel fill; Restore then removes
  // the clip.
  using (GraphicsPath circle = new GraphicsPath()) { circle.AddEllipse(45,325,34,32); g.SetClip(circle); DrawArtworkPart(g,new Rectangle(43,325,37,32),new Rectangle(43,325,37,32)); }
  g.Restore(clip);
  using (SolidBrush dark = new SolidBrush(Color.FromArgb(26,24,20))) g.FillRectangle(dark, 34,364,800,120);
  g.FillRectangle(Brushes.WhiteSmoke, 40,373,788,26);
  // RelocateButtonArt covers each button's old spot with a plain strip and draws its art at the
  // position in regions.
  RelocateButtonArt(g, "login", new Rectangle(303,109,193,41));
  RelocateButtonArt(g, "logout", new Rectangle(508,109,156,41));
  RelocateButtonArt(g, "mybox", new Rectangle(676,109,147,41));
  RelocateButtonArt(g, "refresh", new Rectangle(599,326,108,33));
  RelocateButtonArt(g, "import", new Rectangle(716,326,112,33));
  // Restore and Delete are moved the same way inline, taking their art from 8 units higher in the
  // source.
  DrawArtworkPart(g, new Rectangle(47,494,176,45), new Rectangle(430,174,130,22));
  DrawArtworkPart(g, regions["restore"], new Rectangle(47,486,176,45));
  DrawArtworkPart(g, new Rectangle(239,494,201,45), new Rectangle(430,174,130,22));
  DrawArtworkPart(g, regions["delete"], new Rectangle(239,486,201,45));
  DarkText(g, Korean ? "한국어" : "English", new Rectangle(680,27,58,20), true);
  DarkText(g, VersionText, new Rectangle(214,202,162,21), true); DarkText(g, Installation, new Rectangle(213,232,367,22), false);
  // SigningIn takes precedence over Connected when choosing the status text.
  DarkText(g, SigningIn ? (Korean ? "로그인 중…" : "Signing in…") : (Connected ? (Korean ? "연결중" : "Connected") : (Korean ? "연결 안 됨" : "Not connected")), new Rectangle(140,133,150,20), false);
  DarkText(g, "Google Drive", new Rectangle(140,106,153,27), false);
  Checkbox(g,79,270,Addons); Checkbox(g,195,270,Settings); Checkbox(g,289,270,Fonts);
  DrawSectionHeading(g, 1, Korean ? "Google Drive 연결" : "Google Drive Connection");
  DrawSectionHeading(g, 2, Korean ? "게임 설치 경로" : "Game Installation");
  DrawSectionHeading(g, 3, Korean ? "백업 목록" : "Backup List");
  DarkText(g, Korean ? "게임 버전:" : "Game Version:", new Rectangle(79,199,120,25), false); DarkText(g, Korean ? "설치 경로:" : "Installation Path:", new Rectangle(79,232,124,25), false);
  DarkText(g, Korean ? "애드온" : "Interface", new Rectangle(109,272,82,22), false); DarkText(g, "WTF", new Rectangle(225,272,60,22), false); DarkText(g, Korean ? "폰트" : "Fonts", new Rectangle(318,272,75,22), false);
  // The caption follows the login rules: while signing in, the button acts as cancel.
  ButtonCaption(g,"login", SigningIn ? (Korean ? "로그인 취소" : "Cancel sign in") : (Connected ? (Korean ? "Google 연결중" : "Google connected") : (Korean ? "Google 로그인" : "Sign in with Google")));
  using (LinearGradientBrush expandedButton = new LinearGradientBrush(new Rectangle(633,235,66,20), Color.FromArgb(37,31,21), Color.FromArgb(17,14,9), 90f)) g.FillRectangle(expandedButton,633,235,66,20);
  using (Font naverFont = new Font("Arial", 21f, FontStyle.Bold, GraphicsUnit.Pixel)) DrawNaverMark(g, naverFont);
  ButtonCaption(g,"logout", Korean ? "Google 연결종료" : "Disconnect Google");
  ButtonCaption(g,"mybox", Korean ? "MYBOX 열기" : "Open MYBOX"); ButtonCaption(g,"browse", Korean ? "폴더 지정" : "Browse..."); ButtonCaption(g,"detect", Korean ? "자동 검색" : "Detect");
  ButtonCaption(g,"backup", Korean ? "Google 백업하기" : "Back up to Google"); ButtonCaption(g,"manual", Korean ? "수동 백업하기" : "Manual Backup");
  ButtonCaption(g,"refresh", Korean ? "새로고침" : "Refresh"); ButtonCaption(g,"import", Korean ? "불러오기" : "Import...");
  ButtonCaption(g,"restore", Korean ? "복원하기" : "Restore"); ButtonCaption(g,"delete", Korean ? "선택 백업 삭제" : "Delete Selected");
  string[] columns = Korean ? new string[] {"백업 파일","저장 시각","PC이름","저장 위치","크기"} : new string[] {"Backup file","Saved at","PC name","Location","Size"};
  int[] edges = { 41,311,456,599,724,827 };
  for (int i = 0; i < 5; i++) DrawText(g, columns[i], new Rectangle(edges[i]+6,375,edges[i+1]-edges[i]-12,22), Color.FromArgb(35,35,35), true, Korean);
  DrawBackups(g);
  // The border is drawn after the rows so its lines sit on top of the row fills.
  DrawCrispTableBorder(g);
  // Disabled regions are dimmed only while Busy; login disabled by Connected only loses its glow
  // and pressed shade.
  if (Busy) foreach (var pair in regions) if (!IsActionEnabled(pair.Key)) using (var dim = new SolidBrush(Color.FromArgb(100,0,0,0))) g.FillRectangle(dim, pair.Value);
  foreach (var pair in hoverLevels) {
   if (pair.Value < 0.01f) continue;
   Rectangle r = regions[pair.Key]; r.Inflate(-5,-5);
   using (GraphicsPath path = new GraphicsPath()) {
    path.AddArc(r.Left,r.Top,8,8,180,90); path.AddArc(r.Right-8,r.Top,8,8,270,90);
    path.AddArc(r.Right-8,r.Bottom-8,8,8,0,90); path.AddArc(r.Left,r.Bottom-8,8,8,90,90); path.CloseFigure();
    using (PathGradientBrush glow = new PathGradientBrush(path)) {
     // The glow's center alpha goes up to 45 with the hover level and fades to transparent at the
     // rounded edge, whose arcs are 8 units.
     glow.CenterColor = Color.FromArgb((int)(45f * pair.Value), 255, 219, 143); glow.SurroundColors = new Color[] { Color.Transparent };
     g.FillPath(glow, path);
    }
   }
  }
  // The pressed shade covers the whole region and is left out for disabled actions.
  if (pressed.Length > 0 && IsActionEnabled(pressed)) using (var shade = new SolidBrush(Color.FromArgb(55,0,0,0))) g.FillRectangle(shade, regions[pressed]);
  // With FileOperation set, the status gets 18 units so that the second line at Y 519 fits below
  // it.
  if (Busy && !string.IsNullOrEmpty(Status)) DarkText(g, Status, new Rectangle(450,499,258, FileOperation ? 18 : 32), false);
  if (Busy && FileOperation) using (Font small = new Font(Korean ? "Malgun Gothic" : "Segoe UI", 11f, FontStyle.Regular, GraphicsUnit.Pixel))
   using (SolidBrush gray = new SolidBrush(Color.FromArgb(235,217,173)))
   using (StringFormat fmt = new StringFormat{ LineAlignment=StringAlignment.Center })
    g.DrawString(Korean ? "용량이 크면 시간이 걸릴 수 있습니다." : "Large backups may take some time.", small, gray, new Rectangle(450,519,258,27), fmt);
 }
 void DrawNaverMark(Graphics g, Font font) {
  using (StringFormat format = new StringFormat{ Alignment=StringAlignment.Center, LineAlignment=StringAlignment.Center })
  {
   // A black copy one unit down and to the right acts as a shadow under the green letter.
   g.DrawString("N", font, Brushes.Black, new Rectangle(688,113,24,24), format);
   using (SolidBrush n = new SolidBrush(Color.FromArgb(44,209,99))) g.DrawString("N", font, n, new Rectangle(687,112,24,24), format);
  }
 }
 /// <summary>
 /// Sections 1 to 3 map to tops 71, 163 and 324; any other number throws.
 /// </summary>
 public Rectangle SectionHeadingBounds(int section) {
  int[] tops = { 71, 163, 324 };
  if (section < 1 || section > 3) throw new ArgumentOutOfRangeException("section");
  return new Rectangle(92,tops[section-1],310,34);
 }
 void DrawSectionHeading(Graphics g, int section, string text) {
  Rectangle bounds = SectionHeadingBounds(section);
  Font font = Korean ? koreanFont : normalFont;
  using (GraphicsPath path = new GraphicsPath()) {
   // The path is built at 15 em units, whatever the 13 px size of the chosen font.
   path.AddString(text, font.FontFamily, (int)FontStyle.Bold, 15f, new PointF(0,0), StringFormat.GenericTypographic);
   RectangleF box = path.GetBounds();
   using (Matrix move = new Matrix()) {
    // Moves the text's bounding box to the left edge and centers it vertically; for section 2 with
    // a box 12 tall, the top lands at 163 + 11 = 174.
    move.Translate(bounds.Left - box.Left, bounds.Top + (bounds.Height - box.Height) / 2f - box.Top);
    path.Transform(move);
   }
   GraphicsState state = g.Save(); g.SmoothingMode = SmoothingMode.AntiAlias;
   try {
    using (GraphicsPath shadow = (GraphicsPath)path.Clone()) {
     // The shadow is a copy of the path shifted one unit down, filled black under the ivory text.
     using (Matrix down = new Matrix()) { down.Translate(0,1); shadow.Transform(down); }
     g.FillPath(Brushes.Black, shadow);
    }
    using (SolidBrush ivory = new SolidBrush(Color.FromArgb(255,246,216))) g.FillPath(ivory, path);
   } finally { g.Restore(state); }
  }
 }
 void DrawCrispTableBorder(Graphics g) {
  // The points are the table's top-left and bottom-right corners and the ends of the header
  // divider.
  PointF[] points = { new PointF(40,373), new PointF(828,476), new PointF(40,399), new PointF(828,399) };
  // The points are converted to device pixels, and the transform is then reset so the 1 px lines
  // land on whole pixels at any scale.
  using (Matrix transform = g.Transform) transform.TransformPoints(points);
  GraphicsState state = g.Save();
  try {
   g.ResetTransform(); g.SmoothingMode = SmoothingMode.None;
   using (Pen gray = new Pen(Color.FromArgb(185,185,185), 1f)) {
    int left = (int)Math.Round(points[0].X), top = (int)Math.Round(points[0].Y);
    int right = (int)Math.Round(points[1].X), bottom = (int)Math.Round(points[1].Y);
    g.DrawRectangle(gray, left, top, right - left, bottom - top);
    g.DrawLine(gray, left, (int)Math.Round(points[2].Y), right, (int)Math.Round(points[3].Y));
   }
  } finally { g.Restore(state); }
 }
 void DrawSectionFrame(Graphics g, Rectangle r) {
  GraphicsState state = g.Save(); g.SmoothingMode = SmoothingMode.AntiAlias;
  try {
   using (GraphicsPath path = new GraphicsPath()) {
    // Octagon with 8-unit chamfered corners.
    path.AddPolygon(new Point[] { new Point(r.Left+8,r.Top), new Point(r.Right-8,r.Top), new Point(r.Right,r.Top+8), new Point(r.Right,r.Bottom-8), new Point(r.Right-8,r.Bottom), new Point(r.Left+8,r.Bottom), new Point(r.Left,r.Bottom-8), new Point(r.Left,r.Top+8) });
    // A wide dark stroke with a thin gold stroke on top gives an outlined gold line.
    using (Pen dark = new Pen(Color.FromArgb(52,37,18),5f)) g.DrawPath(dark, path);
    using (Pen gold = new Pen(Color.FromArgb(204,160,77),1.5f)) g.DrawPath(gold, path);
   }
  } finally { g.Restore(state); }
 }
 void DrawArtworkPart(Graphics g, Rectangle destination, Rectangle source) {
  // Source rectangles in 873×569 units are scaled to the image's real pixels; for an image 1746
  // wide, source X 430 becomes 860.
  g.DrawImage(Artwork, destination, new RectangleF(source.X * Artwork.Width / 873f, source.Y * Artwork.Height / 569f, source.Width * Artwork.Width / 873f, source.Height * Artwork.Height / 569f), GraphicsUnit.Pixel);
 }
 void RelocateButtonArt(Graphics g, string name, Rectangle previous) {
  DrawArtworkPart(g, previous, new Rectangle(430,174,130,22));
  DrawArtworkPart(g, regions[name], previous);
 }
 protected override void Dispose(bool disposing) {
  // Disposes the timer, tooltip and fonts that the control created; Artwork and Backups are not
  // disposed here.
  if (disposing) { hoverTimer.Stop(); hoverTimer.Dispose(); tips.Dispose(); textFont.Dispose(); normalFont.Dispose(); koreanFont.Dispose(); }
  base.Dispose(disposing);
 }
}
