/*
 * Hosts one template as a dockable editor document: a scrolling panel holds a picture box that
 * shows the template's rendered frame, scaled by an integer zoom factor, and mouse, keyboard and
 * drag-and-drop input edit the template's items. Most editing commands save an undo state on the
 * template, change tpl.Items or the focusedItems selection, call DrawTemplate to re-render and
 * show the frame, and set Modified so the title gets its asterisk. Selection changes are reported
 * through SelectedObjectsChanged. Screen positions are divided by zoomFactor to reach template
 * pixels, and the remainder of a drag is carried between move events. Toolbox drops and
 * click-and-place go through AddItemsFromClickOrDrag, which builds items by toolbox code or data
 * format.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using Welvanix.DisplayLink.CentralCore;
using System.IO;
using Welvanix.DisplayLink.Graphics.Templates;
using FormShapesItem = Welvanix.DisplayLink.Graphics.Templates.ShapeTemplateItem;
using FormTextItem = Welvanix.DisplayLink.Graphics.Templates.TextTemplateItem;
using FormDataItem = Welvanix.DisplayLink.Graphics.Templates.DataTextTemplateItem;
using FormGraphicItem = Welvanix.DisplayLink.Graphics.Templates.GraphicTemplateItem;
using FormDataGraphicItem = Welvanix.DisplayLink.Graphics.Templates.DataGraphicTemplateItem;
using FormDataShapesItem = Welvanix.DisplayLink.Graphics.Templates.DataShapeTemplateItem;
using System.Diagnostics.CodeAnalysis;
using Welvanix.DisplayLink.Interfaces.DataInput;


namespace Welvanix.DisplayLink.UI.Editor
{
	/// <summary>
	/// Both attributes silence the same ignored-result analysis rule for GetDisplayLinkCore, once
	/// under the usage category and once under the performance category.
	/// </summary>
	[SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "Welvanix.DisplayLink.CentralCore.DisplayLinkCore.GetDisplayLinkCore")]
	[SuppressMessage("Microsoft.Performance", "CA1806:DoNotIgnoreMethodResults", MessageId = "Welvanix.DisplayLink.CentralCore.DisplayLinkCore.GetDisplayLinkCore")]
	public class Form_Template : DockContent, INotifyPropertyChanged
	{
		/// <summary>
		/// Max zoom factor for template viewer
		/// </summary>
		public const int MAX_ZOOM = 6;

		#region Private Properties

		/// <summary>
		/// Indicates if the toolbox is in a mode to allow the placement of a 
		/// new item in the active template.
		/// </summary>
		public bool ClickAndPlaceEnabled { get; set; }
		/// <summary>
		/// Width of the template being edited
		/// </summary>
		private int tplWidth;
		/// <summary>
		/// Height of the template being edited
		/// </summary>
		private int tplHeight;
		/// <summary>
		/// Current position of mouse wheel
		/// </summary>
		private int wheelPos;

		/// <summary>
		/// Point representing the original mouse down location, when performing a mouse
		/// drag to either select items or move items to a new location.
		/// </summary>
		private Point selectionRectangleStart;
		/// <summary>
		/// Indicates mouse drag started is the user wants to select items in the
		/// template.
		/// </summary>
		private bool selectionRectangleStarted;
		/// <summary>
		/// Holds the last position the mouse was located during a movement event. This 
		/// is used when the user moves an item in the template.
		/// </summary>
		private Point lastMousePos;
		/// <summary>
		/// When moving items, this value is to account for the current zoom factor.
		/// The story here is that when you move an item at a zoom other than 
		/// 100%, you might have to move 2 pixels to increment the template position 
		/// of the item by 1 pixel. This value is set to the number of pixels not 
		/// moved (because its divided by zoom factor) and then once the mouse moves 
		/// far enough to allow one template pixel of movement, the mouseMoved is 
		/// reduced.
		/// </summary>
		private Size mouseMoved;
		/// <summary>
		/// Indicates that an item in the template is being moved.
		/// </summary>
		private bool movingItem;
		/// <summary>
		/// Indicates the mode the mouse is in during item movement.
		/// </summary>
		private WidthEditMode widthEditMode;
		/// <summary>
		/// Indicates the mode the mouse is in during item movement.
		/// </summary>
		private HeightEditMode heightEditMode;

		/// <summary>
		/// Engine to handle undo and redo operations.
		/// </summary>
		private UndoRedoEngine undoRedoEngine;
		/// <summary>
		/// Current list of selected items.
		/// </summary>
		private List<TemplateItem> focusedItems = new List<TemplateItem>();
		/// <summary>
		/// Current zoom factor.
		/// </summary>
		private int zoomFactor = 1;
		/// <summary>
		/// DisplayLink core class.
		/// </summary>
		private DisplayLinkCore core;
		/// <summary>
		/// Indicates if the template should be drawn. If false, selection boxes 
		/// and boarders of items will no be drawn.
		/// </summary>
		private bool drawWithBoundingBox = true;
		/// <summary>
		/// Controls how far down and to the right items should be moved when being
		/// pasted in the current template.
		/// </summary>
		private int pasteOffset;
		/// <summary>
		/// The template being edited.
		/// </summary>
		private Template tpl;
		/// <summary>
		/// The previously edited template.
		/// </summary>
		private Template lastTemplate;
		/// <summary>
		/// Filename of the template being edited.
		/// </summary>
		private string filename;
		/// <summary>
		/// Color given to new items when no color was chosen before.
		/// </summary>
		private Color defaultItemColor;
		/// <summary>
		/// The properties window docked next to the template.
		/// </summary>
		private Form_Properties propWindow;
		/// <summary>
		/// The toolbox window docked next to the template.
		/// </summary>
		private Form_Toolbox toolbox;
		/// <summary>
		/// Indicates if the template has been modified since the last save.
		/// </summary>
		private bool modified;
		/// <summary>
		/// Indicates if the template has not been opened from a file.
		/// </summary>
		private bool isNewTemplate;
		/// <summary>
		/// Last distance in pixels used between duplicated items.
		/// </summary>
		private int _pixBetween;
		/// <summary>
		/// Controls when data items are clicked in the toolbox, what other data item 
		/// in the list should be used instead.
		/// </summary>
		private Dictionary<string, string>  controlClickSubstitutions = new Dictionary<string, string>()
        {
            { "SCBD_DV_RND", "SCBD_DV_HIDDEN_Round" },
            { "SCBD_DV_DD", "SCBD_DV_HIDDEN_DD" },
            { "SCBD_DV_CDN", "SCBD_DV_HIDDEN_Diver" },
            { "SCBD_DV_DNP", "SCBD_DV_HIDDEN_Dive" },
            { "SCBD_DV_LDN", "SCBD_DV_HIDDEN_Leader" }
        };
		/// <summary>
		/// Controls when data items are clicked in the toolbox, what other data item 
		/// in the list should be used instead.
		/// </summary>
		private Dictionary<string, string> shiftClickSubstitutions = new Dictionary<string, string>()
        {
            { "SCBD_DV_RND", "SCBD_DV_HIDDEN_RND" },
            { "SCBD_DV_CDN", "SCBD_DV_HIDDEN_DVR" },
            { "SCBD_DV_DVR_XofY", "SCBD_DV_SLASH_DVR_XofY" },
			{ "SCBD_DV_RND_XofY", "SCBD_DV_SLASH_RND_XofY" }
        };

		/// <summary>
		/// Filename of the template. Setting a filename also sets the window title.
		/// </summary>
		public string Filename
		{
			// An unset or empty filename reads as a display name instead of null. Use
			// IsNewTemplate, not this value, to tell whether the template has a file.
			get
			{
				if (string.IsNullOrEmpty(filename))
				{
					return "New Template";
				}
				return filename;
			}
			set
			{
				// Null or empty values are ignored, so the stored name and the window title keep
				// their previous values.
				if (!string.IsNullOrEmpty(value))
				{
					filename = value;
					// The window title becomes only the file name part, so "boards\score.tpl"
					// gives "score.tpl".
					this.Text = Path.GetFileName(filename);
				}
			}
		}


		/// <summary>
		/// A list of the colors currently used in the template, for text
		/// and shape items.
		/// </summary>
		public List<Color> UsedColors
		{
			get
			{
				// Each query is null when tpl or its Items is null, and the null-conditional chain
				// on the last line then returns null instead of an empty list. Only text items
				// contribute font colors.
				var textColors = tpl?.Items?.Where(item => item is TextTemplateItem).Select(x => ((TextTemplateItem)x).FontColor);
				// Fill colors come from text items and shape items. An item that is not a
				// TextTemplateItem is cast to the shape type, which the Where clause has already
				// guaranteed.
				var fillColors = tpl?.Items?.Where(item => item is TextTemplateItem || item is FormShapesItem).Select(x => (x as TextTemplateItem) == null ? ((FormShapesItem)x).BackgroundColor : (x as TextTemplateItem).BackgroundColor);
				// Outline colors use the same text-or-shape split as the fill colors above.
				var lineColors = tpl?.Items?.Where(item => item is TextTemplateItem || item is FormShapesItem).Select(x => (x as TextTemplateItem) == null ? ((FormShapesItem)x).OutlineColor : (x as TextTemplateItem).OutlineColor);

				// Transparent entries are dropped, then duplicates are removed by ARGB value
				// through ColorComparer, so a named color and an unnamed color with the same
				// channels count once.
				return textColors?.Concat(fillColors).Concat(lineColors).Where(color => color != Color.Transparent).Distinct(new ColorComparer()).ToList();
			}
		}

		/// <summary>
		/// Template custom comparator to comapre template item colors
		/// </summary>
		private class ColorComparer : IEqualityComparer<Color>
		{
			/// <summary>
			/// Compares two values to determine equality. 
			/// </summary>
			/// <param name="x"></param>
			/// <param name="y"></param>
			/// <returns></returns>
			public bool Equals(Color x, Color y)
			{
				// Color's own equality also compares the name and the known-color state, so
				// Color.Red and Color.FromArgb(255, 0, 0) would differ. Comparing ToArgb values
				// makes them equal.
				return x.ToArgb() == y.ToArgb();
			}
			/// <summary>
			/// Serves as a hash function for a particular type.
			/// </summary>
			/// <param name="obj"></param>
			/// <returns></returns>
			public int GetHashCode(Color obj)
			{
				// The hash comes from the same ARGB integer that Equals compares, so colors that
				// compare equal always hash alike, which Distinct depends on.
				return obj.ToArgb().GetHashCode();
			}
		}



		/// <summary>
		/// Size of the template. The setter is the only location this should 
		/// be set from throughout the code, in order to ensure the tempalte 
		/// ends up resized and refreshed correctly.
		/// </summary>
		public Size TemplateSize
		{
			// Built from the cached width and height fields, not read from the template object.
			get { return new Size(tplWidth, tplHeight); }
			set
			{
				// The fields are updated before ZoomFactor is assigned again, so the picture box
				// is sized from the new dimensions.
				this.tplWidth = value.Width;
				this.tplHeight = value.Height;
				// Assigning the current zoom back runs the ZoomFactor setter. The setter resizes
				// and re-centres the picture box for the new size and redraws.
				this.ZoomFactor = this.zoomFactor;
				// The template's render target is resized afterwards, and the explicit redraw
				// below fills it. The redraw inside the ZoomFactor setter ran before this resize.
				this.tpl.ResizeTargetBitmap(tplWidth, tplHeight, zoomFactor);
				this.DrawTemplate();
			}
		}

		/// <summary>
		/// Description of how the template is used.
		/// </summary>
		public string Description
		{
			get
			{
				// Reads and writes go straight to the template object. Setting the value marks the
				// template modified without a redraw.
				return tpl.Description;
			}
			set
			{
				tpl.Description = value;
				Modified = true;
			}
		}

		/// <summary>
		/// Get or set the background image of the template. This is only used 
		/// as the inital image and is not changed after loading the template.
		/// </summary>
		public Bitmap TemplateBackgroundImage
		{
			get
			{
				return tpl.BackgroundGraphic;
			}
			set
			{
				// The template is redrawn at once and marked modified. The getter returns the
				// template's own bitmap object.
				this.tpl.BackgroundGraphic = value;
				this.DrawTemplate();
				Modified = true;
			}
		}

		/// <summary>
		/// Get or set the background color of the template.
		/// </summary>
		public Color BackgroundColor
		{
			get
			{
				return this.tpl.Background;
			}
			set
			{
				// The color follows the same pattern as the background image: store it on the
				// template, redraw, then mark the template modified.
				this.tpl.Background = value;
				this.DrawTemplate();
				Modified = true;
			}
		}

		/// <summary>
		/// Set the data router used by the template to resolve data items.
		/// </summary>
		public Interfaces.DataRouter.IDataRouter DataRouter
		{
			set
			{
				// Write-only. AddItemsFromClickOrDrag later reads this router through tpl to get
				// sample values and formats for data items, so it must be set before data items
				// are placed.
				tpl.DataRouter = value;
			}
		}
		#endregion

		/// <summary>
		/// Default constructor
		/// </summary>
		/// <param name="width">Width of the template</param>
		/// <param name="height">Height of the template</param>
		public Form_Template(int width, int height)
        {
            // The size is cached in fields because the zoom, centring and centering-command math
            // reads tplWidth and tplHeight rather than the template object.
            tplWidth = width;
            tplHeight = height;
            tpl = new Template(tplWidth, tplHeight);

            // The template is made before the controls: under Mono the form is auto-scaled at the
            // end of InitializeComponent, and the Resize that follows re-applies the zoom to it.
            InitializeComponent();

            // Drop must be allowed on the picture box for toolbox drags to raise DragEnter and
            // DragDrop.
            pictureBox1.AllowDrop = true;

            // A new template starts with a black background and in edit mode.
            tpl.Background = System.Drawing.Color.Black;
            tpl.EditMode = true;
            // Marks the template as never saved, so CloseTemplate sends a save through the save-as
            // dialog.
            isNewTemplate = true;

            // The first active graphics output decides defaultItemColor, the fallback color for
            // newly placed text items.
            core = DisplayLinkCore.GetDisplayLinkCore();

            if (core.ActiveGraphicsOutputs.Count > 0)
            {
                // The multi, red, WhiteOnRed and RedOnWhite modes give red. Green gives pure
                // green. Any other mode, and the case with no active output, gives white.
                if (core.ActiveGraphicsOutputs[0].OutputColor == Interfaces.GraphicsOutput.OutputColor.multi ||
                    core.ActiveGraphicsOutputs[0].OutputColor == Interfaces.GraphicsOutput.OutputColor.red ||
                    core.ActiveGraphicsOutputs[0].OutputColor == Interfaces.GraphicsOutput.OutputColor.WhiteOnRed ||
                    core.ActiveGraphicsOutputs[0].OutputColor == Interfaces.GraphicsOutput.OutputColor.RedOnWhite)
                {
                    defaultItemColor = System.Drawing.Color.Red;
                }
                else if (core.ActiveGraphicsOutputs[0].OutputColor == Interfaces.GraphicsOutput.OutputColor.green)
                {
                    defaultItemColor = System.Drawing.Color.FromArgb(0, 255, 0);
                }
                else
                {
                    defaultItemColor = System.Drawing.Color.White;
                }
            }
            else
            {
                defaultItemColor = System.Drawing.Color.White;
            }
        }


		/// <summary>
		/// Subscribers receive the sender and an array of the selected items.
		/// </summary>
		internal EventHandler<SelectedObjectsChangedEventArgs> OnSelectedObjectsChanged;
		private void SelectedObjectsChanged(bool canUndo)
        {
            if (OnSelectedObjectsChanged != null)
            {
                SelectedObjectsChangedEventArgs args = new SelectedObjectsChangedEventArgs();

                // ToArray copies the list, so an array a subscriber keeps does not change when
                // focusedItems changes later.
                args.SelectedObjects = focusedItems.ToArray();
                OnSelectedObjectsChanged(this, args);
            }
        }

		internal EventHandler<EventArgs> OnZoomChanged;
		/// <summary>
		/// Wheel zoom reacts only when Control alone is held. Control together with Shift or Alt
		/// fails the equality test, and the wheel then only does the base scrolling.
		/// </summary>
		protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            if (Control.ModifierKeys == Keys.Control)
            {
                // Each 120 units of wheel delta turned with Control held is one zoom step, and a
                // partial delta stays in wheelPos until enough adds up. Rolling the wheel away from
                // the user lowers the zoom and rolling it toward the user raises it. For example, a
                // delta of 240 drops the zoom by 2.
                wheelPos += e.Delta;
                while (wheelPos >= 120)
                {
                    ZoomFactor--;
                    wheelPos -= 120;
                }
                while (wheelPos <= -120)
                {
                    ZoomFactor++;
                    wheelPos += 120;
                }
                // Refresh repaints the form. For each step that stayed in range, the ZoomFactor
                // setter has already redrawn the template.
                this.Refresh();
            }

            // This event is raised after every wheel event, with null event args, whether or not
            // Control was held and whether or not the zoom changed.
            if(OnZoomChanged != null)
            {
                OnZoomChanged(this, null);
            }
        }






		#region TemplatedActions

		/// <summary>
		/// Open a template file.
		/// </summary>
		/// <param name="filename">Filename of template.</param>
		/// <returns></returns>
		[SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", MessageId = "namespace"), SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", MessageId = "linkDialog")]
		public bool OpenTemplate(string filename)
        {
            // LoadFromFile builds a template at the current dimensions. On success, the old
            // template object is replaced. This method does not redraw, so the picture box shows
            // the new frame after the next DrawTemplate.
            try
            {
                tpl = Template.LoadFromFile(filename, tplWidth, tplHeight);
            }
            catch (SerializationException)
            {
                // A file that cannot be deserialized is opened again as text. A first line that
                // reads "Text" gets a message about an unsupported earlier template format.
                using (StreamReader reader = File.OpenText(filename))
                {
                    string firstLine = reader.ReadLine();
                    if (firstLine?.Trim() == "Text")
                    {
                        MessageBox.Show(this, "Invalid template file.\n\nDisplayLink 3 templates are not supported.");
                        return false;
                    }
                }
                // Any other unreadable file gets a generic message. In both cases tpl still holds
                // the template it held before the call, because the assignment never happened.
                MessageBox.Show(this, "Invalid template file.");
                return false;
            }
            catch (FileLoadException)
            {
                // A FileLoadException shows the link dialog instead of a message box and also
                // reports failure.
                Form_LinkDialog linkDialog = new Form_LinkDialog();
                linkDialog.ShowDialog();
                return false;
            }

            // LoadFromFile can still return null, which reports failure and leaves Filename and
            // isNewTemplate untouched.
            if (tpl != null)
            {
                // A loaded template is put into edit mode, like a new one.
                tpl.EditMode = true;
                // Setting Filename also retitles the window. Clearing isNewTemplate makes a later
                // save write straight to this file.
                this.Filename = filename;
                this.isNewTemplate = false;
                return true;
            }

            return false;
        }

		
		/// <summary>
		/// Save the template to a new file.
		/// </summary>
		/// <param name="filename">Filename of template.</param>
		public void SaveTemplate(string filename)
        {
            // Clearing Modified removes the '*' from the title. The UndoRedo notification lets
            // listeners re-read the undo state.
            tpl.SaveToFile(filename);
            this.Modified = false;
            this.isNewTemplate = false;
            this.RaisePropertyChanged("UndoRedo");
        }
		/// <summary>
		/// Indicates if the current template has been modified since the last save.
		/// </summary>
		public bool Modified
		{
            get
            {
                return modified;
            }
            set
            {
                // Only the false-to-true and true-to-false transitions change the title, so
                // setting true many times adds a single '*'. Clearing the flag removes every '*'
                // in the title.
                if (value == true && modified == false)
                {
                    this.Text = this.Text + "*";
                }
                else if (modified == true && value == false)
                {
                    this.Text = this.Text.Replace("*", "");
                }
                modified = value;
            }
        }
		/// <summary>
		/// Indicates if the current template is 'new'. In other words, the template has not been opened.
		/// </summary>
		public bool IsNewTemplate
		{
            get
            {
                return this.isNewTemplate;
            }
            set
            {
                this.isNewTemplate = value;
            }
        }
		/// <summary>
		/// Get or set the zoom level for the template.
		/// </summary>
		public int ZoomFactor
		{
            get
            {
                return zoomFactor;
            }
            set
            {
                // This keeps the zoom between 1 and MAX_ZOOM. An out-of-range value is clamped and
                // returns at once, without resizing the picture box or redrawing.
                if (value < 1)
                {
                    zoomFactor = 1;
                    return;
                }
                else if (value > MAX_ZOOM)
                {
                    zoomFactor = MAX_ZOOM;
                    return;
                }
                else
                    zoomFactor = value;

                // The template renders at the same zoom, and the picture box is sized to hold that
                // frame exactly: a 64 by 32 template at zoom 3 gives a 192 by 96 box.
                tpl.ZoomFactor = zoomFactor;
                pictureBox1.Width = tplWidth * zoomFactor;
                pictureBox1.Height = tplHeight * zoomFactor;

                // A picture box wider or taller than the panel is pinned near the top-left corner
                // and the panel scrolls. Otherwise it is centred. In a 496 by 411 panel, a 192 by 96
                // box sits at Left 152 and Top 157.
                if (pictureBox1.Width > panel1.Width || pictureBox1.Height > panel1.Height)
                {
                    pictureBox1.Left = 10;
                    pictureBox1.Top = 10;
                    // AutoScrollPosition is set with positive coordinates, and WinForms reports it
                    // back as negative. This scrolls the view part way into the enlarged picture.
                    panel1.AutoScrollPosition = new Point(panel1.Width / 2, panel1.Height / 2);
                }
                else
                {
                    pictureBox1.Left = (panel1.Width / 2) - (pictureBox1.Width / 2);
                    pictureBox1.Top = (panel1.Height / 2) - (pictureBox1.Height / 2);
                }

                // Every in-range assignment re-renders the template, including an assignment of
                // the value already held.
                DrawTemplate();
            }
        }

		
		/// <summary>
		/// Adds items to the template.
		/// </summary>
		/// <param name="item">Item to add</param>
		/// <param name="pt">Location in template.</param>
		internal void AddItemsFromClickOrDrag(ToolboxType item, Point pt)
        {
            // The undo state is saved once, before any item is added, however many duplicates
            // follow.
            tpl.SaveState();
            Modified = true;
            // A screen position becomes a template pixel by dividing by the zoom and adding 1. At
            // zoom 3, a click at (30, 17) places the item at (11, 6). At zoom 1, (0, 0) gives (1,
            // 1).
            Point drop = new Point(pt.X / zoomFactor + 1, pt.Y / zoomFactor + 1);
            // The new items become the whole selection, so MakeItemsSameWidth at the end works
            // only on what this call placed.
            this.focusedItems.Clear();

            #region Control / shift key substitutions

            // Control is tested before Shift, so with both held a code in the Control table takes
            // it. The replacement is looked up in the same application's available items. If the
            // replacement code is not there, the original toolbox item is kept.
            if ((Control.ModifierKeys & Keys.Control) == Keys.Control && controlClickSubstitutions.ContainsKey(item.Code))
            {
                var newCode = controlClickSubstitutions[item.Code];
                var applicationItems = DisplayLinkCore.GetDisplayLinkCore().AvailableItems.FirstOrDefault(kvp => kvp.Key == item.Application);

                if (applicationItems.Value.TryGetValue(newCode, out Interfaces.DataInput.TemplateDataItem newItem))
                {
                    // The substitute keeps the original application but takes the replacement code
                    // and its data item, so all the later branching works from the replacement.
                    item = new ToolboxType(newItem, item.Application, newCode);
                }
            }
            else if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift && shiftClickSubstitutions.ContainsKey(item.Code))
            {
                var newCode = shiftClickSubstitutions[item.Code];
                var applicationItems = DisplayLinkCore.GetDisplayLinkCore().AvailableItems.FirstOrDefault(kvp => kvp.Key == item.Application);

                if (applicationItems.Value.TryGetValue(newCode, out Interfaces.DataInput.TemplateDataItem newItem))
                {
                    item = new ToolboxType(newItem, item.Application, newCode);
                }
            }

            #endregion

            string lastFont;
            int lastSize;
            Color lastColor;
            Color lastTextOutline;
            Color lastTextBackground;
            Color lastShapeOutline;
            Color lastShapeBackground;

            // Styling comes from the last values used in the properties window, each with a
            // fallback when that value was never set (a null font name or an empty color). The
            // font size is taken as it is.
            if (propWindow != null)
            {
                lastFont = propWindow.LastFont == null ? "Arial" : propWindow.LastFont;
                lastSize = propWindow.LastFontSize;
                // The text color falls back to defaultItemColor, chosen in the constructor from
                // the first graphics output.
                lastColor = propWindow.LastColor.IsEmpty ? this.defaultItemColor : propWindow.LastColor;
                lastTextOutline = propWindow.LastTextOutline.IsEmpty ? System.Drawing.Color.Transparent : propWindow.LastTextOutline;
                lastTextBackground = propWindow.LastTextBackground.IsEmpty ? System.Drawing.Color.Transparent : propWindow.LastTextBackground;
                // Shape outlines fall back to white. Every other outline and background color
                // falls back to transparent.
                lastShapeOutline = propWindow.LastShapeOutline.IsEmpty ? System.Drawing.Color.White : propWindow.LastShapeOutline;
                lastShapeBackground = propWindow.LastShapeBackground.IsEmpty ? System.Drawing.Color.Transparent : propWindow.LastShapeBackground;
            }
            else
            {
                lastFont = "Arial";
                // Without a properties window, the fixed defaults below apply, with a font size of
                // 12.
                lastSize = 12;
                lastColor = this.defaultItemColor;
                lastTextOutline = System.Drawing.Color.Transparent;
                lastTextBackground = System.Drawing.Color.Transparent;
                lastShapeOutline = System.Drawing.Color.White;
                lastShapeBackground = System.Drawing.Color.Transparent;
            }

            // Items from the "Core Items" application are built by toolbox code. Items from any
            // other application are built by the data format of their TemplateDataItem.
            if (item.Application == "Core Items")
            {
                switch (item.Code)
                {
                    #region Static items

                    case "CORE_ST":
                        {
                            // Static text is centred in its box and starts with the text "Text".
                            // Width and height are set to -1, as for the other text-based items
                            // placed here.
                            TextTemplateItem curItem = new TextTemplateItem();
                            curItem.Left = drop.X;
                            curItem.Top = drop.Y;
                            curItem.Alignment = ContentAlignment.MiddleCenter;
                            curItem.TextToDraw = "Text";
                            curItem.Width = -1;
                            curItem.Height = -1;
                            curItem.FontName = lastFont;
                            curItem.FontSize = lastSize;
                            curItem.FontColor = lastColor;
                            curItem.BackgroundColor = lastTextBackground;
                            curItem.OutlineColor = lastTextOutline;
                            curItem.EditMode = true;
                            tpl.Items.Add(curItem);
                            focusedItems.Add(curItem);
                        }
                        break;
                    case "CORE_QM":
                        // A data text item: SourceClass, Code, Source and Index link it to its
                        // data, and its TextToDraw starts as "Message".
                        FormDataItem item_QM = new FormDataItem();
                        item_QM.SourceClass = "Core Items";
                        item_QM.Source = 1;
                        item_QM.Code = item.Code;
                        item_QM.Index = 1;
                        item_QM.Left = drop.X;
                        item_QM.Top = drop.Y;
                        item_QM.TextToDraw = "Message";
                        item_QM.Width = -1;
                        item_QM.Height = -1;
                        item_QM.FontName = lastFont;
                        item_QM.FontSize = lastSize;
                        item_QM.FontColor = lastColor;
                        item_QM.BackgroundColor = lastTextBackground;
                        item_QM.OutlineColor = lastTextOutline;
                        item_QM.EditMode = true;

                        tpl.Items.Add(item_QM);
                        focusedItems.Add(item_QM);
                        break;
                    // The three shape codes share one branch. The shape kind comes from the
                    // toolbox entry's Module number, converted to TemplateShape with
                    // Enum.ToObject, which does not check that the value is defined.
                    case "CORE_SH_R":
                    case "CORE_SH_E":
                    case "CORE_SH_RR":
                        FormShapesItem item_R = new FormShapesItem();
                        item_R.Left = drop.X;
                        item_R.Top = drop.Y;
                        item_R.Width = 10;
                        item_R.Height = 10;
                        item_R.OutlineColor = lastShapeOutline;
                        item_R.BackgroundColor = lastShapeBackground;
                        item_R.Thickness = 1;
                        item_R.Shape = (TemplateShape)Enum.ToObject(typeof(TemplateShape), item.TemplateDataItem.Module);

                        tpl.Items.Add(item_R);
                        focusedItems.Add(item_R);
                        break;
                    // A line differs from the shapes above only by a height of 0, which gives a
                    // 10-pixel horizontal item.
                    case "CORE_SH_L":
                        FormShapesItem item_L = new FormShapesItem();
                        item_L.Left = drop.X;
                        item_L.Top = drop.Y;
                        item_L.Width = 10;
                        item_L.Height = 0;
                        item_L.OutlineColor = lastShapeOutline;
                        item_L.BackgroundColor = lastShapeBackground;
                        item_L.Thickness = 1;
                        item_L.Shape = (TemplateShape)Enum.ToObject(typeof(TemplateShape), item.TemplateDataItem.Module);

                        tpl.Items.Add(item_L);
                        focusedItems.Add(item_L);
                        break;
                    // A static graphic item starts at 44 by 22 template pixels, with no source
                    // fields set.
                    case "CORE_GR":
                        FormGraphicItem item_GR = new FormGraphicItem();
                        item_GR.Left = drop.X;
                        item_GR.Top = drop.Y;
                        item_GR.Width = 44;
                        item_GR.Height = 22;

                        tpl.Items.Add(item_GR);
                        focusedItems.Add(item_GR);
                        break;
                    // Both codes produce the same data text item, differing only in Code. Unlike
                    // CORE_QM, this branch sets no Index or TextToDraw.
                    case "CORE_GTD2":
                    case "CORE_GTD":
                        FormDataItem item_GTD = new FormDataItem();
                        item_GTD.SourceClass = "Core Items";
                        item_GTD.Code = item.Code;
                        item_GTD.Left = drop.X;
                        item_GTD.Top = drop.Y;
                        item_GTD.Source = 1;
                        item_GTD.Width = -1;
                        item_GTD.Height = -1;
                        item_GTD.FontName = lastFont;
                        item_GTD.FontSize = lastSize;
                        item_GTD.FontColor = lastColor;
                        item_GTD.BackgroundColor = lastTextBackground;
                        item_GTD.OutlineColor = lastTextOutline;
                        item_GTD.EditMode = true;
                        tpl.Items.Add(item_GTD);
                        focusedItems.Add(item_GTD);
                        break;
                    // Same fields as the two codes above, under its own code.
                    case "CORE_GD":
                        FormDataItem item_GD = new FormDataItem();
                        item_GD.SourceClass = "Core Items";
                        item_GD.Code = item.Code;
                        item_GD.Left = drop.X;
                        item_GD.Top = drop.Y;
                        item_GD.Source = 1;
                        item_GD.Width = -1;
                        item_GD.Height = -1;
                        item_GD.FontName = lastFont;
                        item_GD.FontSize = lastSize;
                        item_GD.FontColor = lastColor;
                        item_GD.BackgroundColor = lastTextBackground;
                        item_GD.OutlineColor = lastTextOutline;
                        item_GD.EditMode = true;
                        tpl.Items.Add(item_GD);
                        focusedItems.Add(item_GD);
                        break;
                    // An unknown core code adds nothing, but the undo state and the modified flag
                    // above are already set, and the selection is already cleared.
                    default:
                        break;

                        #endregion
                }
            }
            else
            {
				#region Data Items
			
                // A graphic-format data item can be placed as a run of duplicates, each one index
                // further on.
                if (item.TemplateDataItem.Format == Interfaces.DataInput.TemplateDataFormat.Graphic)
                {
                    //placing a graphic/flag.
                    int howManyDuplicates = 1;
                    int howManyDuplicates_currentX = drop.X;
                    int howManyDuplicates_currentY = drop.Y;

                    int startingIndex = item.TemplateDataItem.Module;//mainly used by welvanix aquatics 
                    int distanceBetween = 0;
                    bool horizontalOrVertical = false;// false is vert, true is hor

                    // Only a duplicable item shows the count dialog. Other items keep the defaults
                    // above and produce one item at the drop point, because a vertical step with
                    // spacing 0 starts at drop.Y.
                    if (item.TemplateDataItem.CanBeDuplicated)
                    {
                        FormMultipleModules popupWindow = new FormMultipleModules();

                        popupWindow.numStarting.Value = startingIndex;
                        popupWindow.numHowMany.Value = howManyDuplicates;
                        // The count's text is selected so that typing replaces it.
                        popupWindow.numHowMany.Select(0, ("" + (popupWindow.numHowMany.Value)).Length);
                        // The spacing from the previous placement is offered again. _pixBetween is
                        // shared by every duplicate dialog in this form.
                        popupWindow.numPixBetween.Value = _pixBetween;

                        // Cancelling sets the count to 0, so the loop adds nothing, although the
                        // undo state has already been saved.
                        if (popupWindow.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            howManyDuplicates = (int)popupWindow.numHowMany.Value;
                            startingIndex = (int)popupWindow.numStarting.Value;

                            // The chosen spacing is kept for the next dialog as well as used now.
                            _pixBetween = distanceBetween = (int)popupWindow.numPixBetween.Value;
                            horizontalOrVertical = popupWindow.horizontalRadio.Checked;
                        }
                        else
                            howManyDuplicates = 0;
                        // The dialog is disposed on both paths, since a form shown with ShowDialog
                        // is not disposed when it closes.
                        popupWindow.Dispose();
                    }

                    // Each pass builds a complete item. The Left and Top set first are replaced by
                    // the layout step further down.
                    for (int i = 0; i < howManyDuplicates; i++)
                    {
                        FormDataGraphicItem item_Gfx = new FormDataGraphicItem();
                        item_Gfx.Left = drop.X;
                        item_Gfx.Top = drop.Y;
                        item_Gfx.Width = 44;
                        item_Gfx.Height = 22;
                        item_Gfx.SourceClass = item.Application;
                        item_Gfx.Code = item.Code;
                        item_Gfx.Source = 1;
                        item_Gfx.Index = 1;
                        item_Gfx.RepeatOffset = 0;
                        item_Gfx.EditMode = true;

                        // For the source class tested here, indexes 11 and 12 are moved up by 12.
                        // Starting at 9 with five items gives indexes 9, 10, 23, 24 and 13.
                        if (item_Gfx.SourceClass == "WELVANIX Aquatic Sports" && item_Gfx.Code.Contains("SW_CF"))
                        {
                            //this skips 11 and 12
                            if ((startingIndex + i) >= 11 && (startingIndex + i) <= 12)
                                item_Gfx.Index = startingIndex + i + 12;
                            else
                                item_Gfx.Index = startingIndex + i;
                        }
                        else if (item_Gfx.SourceClass == "WELVANIX Aquatic Sports" && item_Gfx.Code.Contains("DV_CF"))
                        {
                            // This case and the general case below both give consecutive indexes
                            // from the starting index.
                            item_Gfx.Index = startingIndex + i;
                        }
                        else
                        {
                            item_Gfx.Index = startingIndex + i;
                        }

                        // A horizontal run starts distanceBetween to the right of the drop point,
                        // then steps by item width plus spacing. With drop X 10, width 44 and
                        // spacing 2, the Lefts are 12, 58 and 104. A vertical run works the same
                        // way along Top, using Height.
                        if (horizontalOrVertical == true)
                        {
                            item_Gfx.Left = howManyDuplicates_currentX + distanceBetween;
                            item_Gfx.Top = drop.Y;
                        }
                        else
                        {
                            item_Gfx.Left = drop.X;
                            item_Gfx.Top = howManyDuplicates_currentY + distanceBetween;
                        }

                        // Both running edges are updated whatever the direction, and the next pass
                        // reads only the one that matches the direction.
                        howManyDuplicates_currentX = item_Gfx.Left + item_Gfx.Width;
                        howManyDuplicates_currentY = item_Gfx.Top + item_Gfx.Height;

                        tpl.Items.Add(item_Gfx);
                        focusedItems.Add(item_Gfx);

                    }
                }
                else if (item.TemplateDataItem.Format == Interfaces.DataInput.TemplateDataFormat.Character)
                {
                    //placing a CHARACTER item
                    CharacterTemplateItem item_C = new CharacterTemplateItem();
                    // A character item is a fixed 22 by 22 cell at font size 16, centred, with
                    // Index 1.
                    item_C.Left = drop.X;
                    item_C.Top = drop.Y;
                    item_C.Width = 22;
                    item_C.Height = 22;

                    item_C.SourceClass = item.Application;
                    item_C.Code = item.Code;

                    // The font comes from the data item's extra options when they are present.
                    // Otherwise FontName keeps the value the new item starts with.
                    if (item.TemplateDataItem?.Options is Interfaces.DataInput.ExtraDataOtpions cp)
                    {
                        item_C.FontName = cp.TrueFontName;
                    }
                    item_C.FontSize = 16;
                    item_C.FontColor = lastColor;
                    item_C.BackgroundColor = lastTextBackground;
                    item_C.OutlineColor = lastTextOutline;
                    item_C.Alignment = ContentAlignment.MiddleCenter;

                    item_C.Source = 1;
                    item_C.Index = 1;
                    item_C.EditMode = true;

                    tpl.Items.Add(item_C);
                    focusedItems.Add(item_C);
                }
                else if (item.TemplateDataItem.Format == Interfaces.DataInput.TemplateDataFormat.unitTicker)
                {
                    //placing a UNIT TICKER
                    FormDataItem item_UT = new FormDataItem();

                    // A unit ticker takes its Index straight from the toolbox Module and starts at
                    // 100 by 50 in Arial, not in the last used font. Its DataFormat lets
                    // itemCanChangeHeight allow height changes.
                    item_UT.SourceClass = item.Application;
                    item_UT.Code = item.Code;
                    item_UT.Index = item.TemplateDataItem.Module;
                    item_UT.Left = drop.X;
                    item_UT.Top = drop.Y;
                    item_UT.Source = 1;
                    item_UT.DataFormat = Interfaces.DataInput.TemplateDataFormat.unitTicker;
                    item_UT.FontName = "Arial";
                    item_UT.FontSize = lastSize;
                    item_UT.FontColor = lastColor;
                    item_UT.BackgroundColor = lastTextBackground;
                    item_UT.OutlineColor = lastTextOutline;
                    item_UT.EditMode = true;
                    item_UT.Width = 100;
                    item_UT.Height = 50;

                    tpl.Items.Add(item_UT);
                    focusedItems.Add(item_UT);
                }
                else if (item.TemplateDataItem.Format == Interfaces.DataInput.TemplateDataFormat.drawingShape)
                {
                    // A data shape of this format is placed only when it is duplicable. Otherwise
                    // this branch adds nothing.
                    if (item.TemplateDataItem.CanBeDuplicated)
                    {
                        //placing a ARROW
                        int howManyDuplicates = 1;
                        int howManyDuplicates_currentX = drop.X;
                        int howManyDuplicates_currentY = drop.Y;

                        int startingIndex = item.TemplateDataItem.Module;
                        int distanceBetween = 0;
                        bool horizontalOrVertical = false;// false is vert, true is hor

                        FormMultipleModules popupWindow = new FormMultipleModules();

                        popupWindow.numStarting.Value = startingIndex;
                        popupWindow.numHowMany.Value = howManyDuplicates;

                        // For the application tested here, the count goes up to 30. Other
                        // applications keep the dialog's own maximum.
                        if (item.Application == "WELVANIX MultiSport")
                            popupWindow.numHowMany.Maximum = 30;
                       
                        popupWindow.numHowMany.Select(0, ("" + (popupWindow.numHowMany.Value)).Length);
                        popupWindow.numPixBetween.Value = _pixBetween;

                        if (popupWindow.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            howManyDuplicates = (int)popupWindow.numHowMany.Value;
                            startingIndex = (int)popupWindow.numStarting.Value;

                            _pixBetween = distanceBetween = (int)popupWindow.numPixBetween.Value;
                            horizontalOrVertical = popupWindow.horizontalRadio.Checked;
                        }
                        else
                            howManyDuplicates = 0;
                        popupWindow.Dispose();

                        for (int i = 0; i < howManyDuplicates; i++)
                        {
                            FormDataShapesItem item_CL = new FormDataShapesItem();
                            item_CL.Left = drop.X;
                            item_CL.Top = drop.Y;
                            item_CL.Code = item.Code;

                            item_CL.Height = 9;
                            // Each arrow starts 9 pixels high with fixed colors, not the last used
                            // ones. No width is set in this branch.
                            item_CL.FontColor = System.Drawing.Color.FromArgb(128, 255, 128);
                            item_CL.OutlineColor = System.Drawing.Color.Black;
                            item_CL.BackgroundColor = System.Drawing.Color.FromArgb(231, 24, 24);

                            item_CL.Thickness = 1;
                            item_CL.SourceClass = item.Application;
                            item_CL.Source = 1;
                            item_CL.Index = 1;
                            item_CL.RepeatOffset = 0;
                            item_CL.EditMode = true;
                            item_CL.Shape = TemplateShape.Arrow;

                            // With extra options, every copy shares the starting Index and counts
                            // up in RepeatOffset 0, 1, 2 and so on. Without them, Index counts up
                            // from the start and RepeatOffset stays 0.
                            if (item.TemplateDataItem.Options is Interfaces.DataInput.ExtraDataOtpions)
                            {
                                // if it isnt clocks, 1-8 are keyboard modules. but crew is a data that needs the modules, so it doesnt work like that.
                                item_CL.Index = startingIndex;
                                item_CL.RepeatOffset = i;
                            }
                            else
                            {
                                item_CL.Index = startingIndex + i;
                            }
                            item_CL.Source = 1;

                            if (horizontalOrVertical == true)
                            {
                                item_CL.Left = howManyDuplicates_currentX + distanceBetween;
                                item_CL.Top = drop.Y;
                            }
                            else
                            {
                                item_CL.Left = drop.X;
                                item_CL.Top = howManyDuplicates_currentY + distanceBetween;
                            }


                            // The running edge uses the item's Width as the new item has it, since
                            // this branch never sets one.
                            howManyDuplicates_currentX = item_CL.Left + item_CL.Width;
                            howManyDuplicates_currentY = item_CL.Top + item_CL.Height;

                            tpl.Items.Add(item_CL);
                            focusedItems.Add(item_CL);
                        }
                    }
                }
                else if (item.TemplateDataItem.Format == Interfaces.DataInput.TemplateDataFormat.drawingShapeSingle)
                {
                    //placing a single data shape
                    FormDataShapesItem item_DS = new FormDataShapesItem();
                    // A single data shape is one arrow at the drop point, 25 high, with a
                    // transparent outline and its Index taken from Module.
                    item_DS.Left = drop.X;
                    item_DS.Top = drop.Y;
                    item_DS.Code = item.Code;

                    item_DS.Height = 25;
                    item_DS.FontColor = System.Drawing.Color.FromArgb(128, 255, 128);
                    item_DS.OutlineColor = System.Drawing.Color.Transparent;
                    item_DS.BackgroundColor = System.Drawing.Color.FromArgb(231, 24, 24);

                    item_DS.Thickness = 1;
                    item_DS.SourceClass = item.Application;
                    item_DS.Source = 1;
                    item_DS.Index = item.TemplateDataItem.Module;
                    item_DS.RepeatOffset = 0;
                    item_DS.EditMode = true;
                    item_DS.Shape = TemplateShape.Arrow;

                    tpl.Items.Add(item_DS);
                    focusedItems.Add(item_DS);
                }
                else
                {
                    //placing a data item
                    int howManyDuplicates = 1;
                    // These hold the measured size of each copy's sample text, which is used only
                    // to space the next copy.
                    int itemHeight = 0;
                    int itemWidth = 0;
                    int howManyDuplicates_current_left = drop.X;
                    int howManyDuplicates_current_top = drop.Y;
                    int startingIndex = item.TemplateDataItem.Module;
                    int distanceBetween = 0;
                    bool horizontalOrVertical = false;// false is vert, true is hor

                    

                    if (item.TemplateDataItem.CanBeDuplicated)
                    {
                        FormMultipleModules popupWindow = new FormMultipleModules();

                        popupWindow.numStarting.Value = startingIndex;
                        popupWindow.numHowMany.Value = howManyDuplicates;

                        if (item.Application == "WELVANIX MultiSport")
                            popupWindow.numHowMany.Maximum = 30;

                        popupWindow.numHowMany.Select(0, ("" + (popupWindow.numHowMany.Value)).Length);

                        popupWindow.numPixBetween.Value = _pixBetween;

                        if (popupWindow.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            howManyDuplicates = (int)popupWindow.numHowMany.Value;
                            startingIndex = (int)popupWindow.numStarting.Value;

                            _pixBetween = distanceBetween = (int)popupWindow.numPixBetween.Value;
                            horizontalOrVertical = popupWindow.horizontalRadio.Checked;
                        }
                        else
                            howManyDuplicates = 0;
                        popupWindow.Dispose();
                    }

                    // Read once before the loop. A non-null value switches the index rule below to
                    // RepeatOffset counting, unless an earlier branch matched first.
                    Interfaces.DataInput.ExtraDataOtpions extraOptions = item.TemplateDataItem.Options as Interfaces.DataInput.ExtraDataOtpions;

                    for (int i = 0; i < howManyDuplicates; i++)
                    {
                        FormDataItem item_T = new FormDataItem();

                        item_T.SourceClass = item.Application;
                        item_T.Code = item.Code;

                        // Codes are matched with Contains, so any code holding one of these
                        // fragments matches. Here indexes 11 and 12 become 23 and 24, so a run of
                        // five from 9 gives 9, 10, 23, 24, 13. In the next branch, 10 and 11
                        // become 27 and 28, so four from 9 give 9, 27, 28, 12.
                        if (item_T.SourceClass == "WELVANIX Aquatic Sports" &&
                            (item_T.Code.Contains("SW_LN") || item_T.Code.Contains("SW_PL") || item_T.Code.Contains("SW_TM") || item_T.Code.Contains("SW_NM") || item_T.Code.Contains("SW_AF") || item_T.Code.Contains("SW_SPL") || item_T.Code.Contains("SW_LANE_LENGTHS")))
                        {
                            // SW_LN = Lane Number
                            // SW_PL = Place
                            // SW_TM = Time
                            // SW_NM = Name
                            // SW_AF = Affiliation
                            // SW_SPL = Split
                            // SW_LANE_LENGTHS = Lane Lengths

                            // Skip Diving from the index
                            if ((startingIndex + i) >= 11 && (startingIndex + i) <= 12)
                                item_T.Index = startingIndex + i + 12;
                            else
                                item_T.Index = startingIndex + i;
                        }
                        else if (item_T.SourceClass == "WELVANIX Aquatic Sports" &&
                            (item_T.Code.Contains("DV_JN") || item_T.Code.Contains("DV_JA")))
                        {
                            // DV_JN = JUDGE NUMB  
                            // DV_JA == AFFILIATION 

                            // Skip 10 and 11
                            if ((startingIndex + i) >= 10 && (startingIndex + i) <= 11)
                                item_T.Index = startingIndex + i + 17;
                            else
                                item_T.Index = startingIndex + i;
                        }
                        else if (extraOptions != null)
                        {
                            // if it isnt clocks, 1-8 are keyboard modules. but crew is a data that needs the modules, so it doesnt work like that.
                            item_T.Index = startingIndex;
                            // The copies share one Index and count up in RepeatOffset, so five
                            // copies from 3 all get Index 3, with offsets 0 to 4.
                            item_T.RepeatOffset = i;
                        }
                        else
                        {
                            item_T.Index = startingIndex + i; 
                        }
                        
                        item_T.Source = 1;

                        // For this source class, RepeatOffset is set back to 0 after the index
                        // rules, overriding any count-up set by the extra-options branch.
                        if (item_T.SourceClass == "WELVANIX Aquatic Sports")
                        {
                            item_T.RepeatOffset = 0;
                        }

                        // The layout matches the graphic run, but the step uses the measured text
                        // size from below instead of a fixed item size.
                        if (horizontalOrVertical == true)
                        {
                            item_T.Left = howManyDuplicates_current_left + distanceBetween;
                            item_T.Top = drop.Y;
                        }
                        else
                        {
                            item_T.Left = drop.X;
                            item_T.Top = howManyDuplicates_current_top + distanceBetween;
                        }

                        // Width and height stay -1 on the item. The measurement below only feeds
                        // the spacing of the next copy.
                        item_T.Width = -1;
                        item_T.Height = -1;
                        item_T.FontName = lastFont;
                        item_T.FontSize = lastSize;
                        item_T.FontColor = lastColor;
                        item_T.BackgroundColor = lastTextBackground;
                        item_T.OutlineColor = lastTextOutline;
                        item_T.EditMode = true;

                        // The router supplies the sample value for this exact index and repeat
                        // offset, and that text is what gets measured. tpl.DataRouter must be set
                        // by this point.
                        string defaultValue = tpl.DataRouter.GetDataItemDefaultFromClass(item_T.SourceClass, item_T.Code, item_T.Source, item_T.Index, item_T.RepeatOffset, item_T.Options);
                        Interfaces.DataInput.TemplateDataFormat? format = tpl.DataRouter.GetDataItemFormatFromClass(item_T.SourceClass, item_T.Code);

                        // Text and integer data are right-aligned. Other formats keep the
                        // Alignment the new item starts with, which also decides the measuring
                        // flags below.
                        if (format == Interfaces.DataInput.TemplateDataFormat.Text ||
                            format == Interfaces.DataInput.TemplateDataFormat.IntegerNumber)
                        {
                            item_T.Alignment = ContentAlignment.MiddleRight;
                        }

                        // Text is measured with native GDI calls on a Graphics object over the
                        // template's current frame bitmap.
                        using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(tpl.Frame))
                        {
                            // CreateFont takes bold as weight 700, and italic and underline as 0
                            // or 1.
                            int weight = item_T.FontBold ? 700 : 0;
                            uint italic = (uint)(item_T.FontItalic ? 1 : 0);
                            uint underline = (uint)(item_T.FontUnderline ? 1 : 0);
                            uint strikeout = 0;
                            IntPtr hFont = IntPtr.Zero;
                            // Fonts whose name contains the tested string get height 0, which
                            // CreateFont treats as a default height. Other fonts pass FontSize as
                            // the height.
                            int normalFontSize = item_T.FontName.Contains("DisplayLink") ? 0 : item_T.FontSize;
                            uint alignment = 0;
                            // The first switch sets the horizontal bits from the alignment's
                            // column and the second sets the vertical bits from its row, so
                            // MiddleRight gives 0x0002 | 0x0004.
                            switch (item_T.Alignment)
                            {
                                case ContentAlignment.TopCenter:
                                case ContentAlignment.MiddleCenter:
                                case ContentAlignment.BottomCenter:
                                    alignment |= 0x0001;
                                    break;
                                case ContentAlignment.TopRight:
                                case ContentAlignment.MiddleRight:
                                case ContentAlignment.BottomRight:
                                    alignment |= 0x0002;
                                    break;
                                default:
                                    alignment |= 0x0000;
                                    break;
                            }
                            switch (item_T.Alignment)
                            {
                                case ContentAlignment.BottomLeft:
                                case ContentAlignment.BottomCenter:
                                case ContentAlignment.BottomRight:
                                    alignment |= 0x0008;
                                    break;
                                case ContentAlignment.MiddleLeft:
                                case ContentAlignment.MiddleCenter:
                                case ContentAlignment.MiddleRight:
                                    alignment |= 0x0004;
                                    break;
                                case ContentAlignment.TopLeft:
                                case ContentAlignment.TopCenter:
                                case ContentAlignment.TopRight:
                                    alignment |= 0x0000;
                                    break;
                            }

                            alignment |= 0x0810;

                            if (hFont == IntPtr.Zero)
                            {
                                // The font is created through the native API at proof quality. The
                                // finally block below deletes it once the measuring is done.
                                hFont = GDINativeMethods.CreateFont(
                                    normalFontSize,
                                    0,
                                    0,
                                    0,
                                    weight,
                                    italic,
                                    underline,
                                    strikeout,
                                    0,
                                    0,
                                    0,
                                    FontQuality.Proof,
                                    0,
                                    item_T.FontName);
                            }
                           
                            // While the HDC is held, the Graphics object cannot be used. The
                            // finally block gives it back and deletes the font even if a GDI call
                            // throws.
                            IntPtr hdc = graphics.GetHdc();
                            try
                            {
                                GDINativeMethods.SetGraphicsMode(hdc, GraphicsMode.Advanced);

                                // The font must be selected into the DC before DrawText, so that
                                // the measurement uses it.
                                GDINativeMethods.SelectObject(hdc, hFont);

                                // clipRect starts 10 wide and 0 high at the origin. DrawText is
                                // called with one more flag, and the rectangle it writes back is
                                // read as the size of the text.
                                RECT clipRect = new RECT(0, 0, 10, 0);

                                if (item_T.Height == -1 || item_T.Width == -1)
                                {
                                    GDINativeMethods.DrawText(hdc, defaultValue, -1, ref clipRect, alignment | 0x0400);
                                    // itemWidth and itemHeight take the measured extent, so a
                                    // rectangle returned as (0, 0, 37, 18) gives 37 by 18.
                                    if (item_T.Width != (clipRect.right - clipRect.left))
                                        itemWidth = (clipRect.right - clipRect.left);

                                    if (item_T.Height != (clipRect.bottom - clipRect.top))
                                        itemHeight = clipRect.bottom - clipRect.top;

                                    // A visible outline adds 2 to the height used for spacing, so
                                    // 18 becomes 20.
                                    if (item_T.OutlineColor != Color.Transparent)
                                    {
                                        itemHeight += 2;
                                    }
                                }

                                // The running edges advance from this copy. With Top 30 and a
                                // spacing height of 20, the next vertical copy sits at 50 plus the
                                // spacing.
                                howManyDuplicates_current_left = item_T.Left + itemWidth;
                                howManyDuplicates_current_top = item_T.Top + itemHeight;
                            }
                            finally
                            {
                                // The DC is released before the using block disposes the Graphics
                                // object.
                                graphics.ReleaseHdc(hdc);
                                GDINativeMethods.DeleteObject(hFont);
                            }
                        }

                        tpl.Items.Add(item_T);
                        focusedItems.Add(item_T);
                    }
                }
				#endregion
            }
            
            // The template is drawn first. For a run of several items, all placed items are then
            // made the same width and the template is drawn again.
            DrawTemplate();
            if (focusedItems.Count > 1)
            {
                Template.MakeItemsSameWidth(focusedItems);
                DrawTemplate();
            }

            // Listeners get the new selection, and click-and-place mode ends whether the item came
            // from a click or from a drag.
            SelectedObjectsChanged(true);
            ClickAndPlaceEnabled = false;
        }
		        
        /// <summary>
        /// Draw the template and update the template viewer.
        /// </summary>
        public void DrawTemplate()
        {
            // Rendering receives the selection and the bounding-box flag, so selection boxes and
            // item borders follow focusedItems and drawWithBoundingBox.
            tpl.Render(focusedItems, drawWithBoundingBox, true);

            // After each render, the picture box is pointed at the template's frame bitmap.
            pictureBox1.Image = tpl.Frame;

            // The "UndoRedo" change is raised on every redraw, so its listeners hear about every
            // change that redraws, not only undo and redo.
            this.RaisePropertyChanged("UndoRedo");
        }


		#endregion

		#region Event Handlers
		private void Form_Template_Load(object sender, EventArgs e)
        {
            // The first draw happens on load, after the constructor or OpenTemplate has set up
            // tpl, and listeners then get the current selection.
            this.DrawTemplate();
            SelectedObjectsChanged(false);
        }

        private void Form_Template_Resize(object sender, EventArgs e)
        {
            // Assigning the current zoom again re-centres or re-pins the picture box for the new
            // panel size and redraws.
            this.ZoomFactor = this.zoomFactor;
        }

        /// <summary>
        /// Leaves the arrow keys, with any modifiers, to the key handling that moves the selected
        /// items. Mono would move the focus to the next control with them.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            // Masking with KeyCode makes Shift+Left and the other arrows with modifiers fall into
            // the same cases.
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Left:
                case Keys.Right:
                case Keys.Up:
                case Keys.Down:
                    return false;
            }
            return base.ProcessDialogKey(keyData);
        }

        internal void Form1_KeyDown(object sender, KeyEventArgs e)
        {
			// While the properties window is the active content, keys other than Alt combinations
			// are left to that window. Under Mono the dock panel tracks no active content, so the
			// focus tells.
			if (e.Modifiers != Keys.Alt && (this.DockPanel.ActiveContent is Form_Properties || (propWindow != null && propWindow.ContainsFocus)))
			{
				//case templates are focused but properties is front, for example
				return;
			}
			
			switch (e.KeyCode)
            {
                // Each arrow press saves an undo state and moves every unlocked selected item by
                // one template pixel, whatever the zoom. Locked items stay in place.
                case Keys.Down:
                    tpl.SaveState();
                    foreach (var item in focusedItems)
                    {
                        if (!item.Locked)
                        {
                            item.Top += 1;
                        }
                    }
                    this.DrawTemplate();
                    Modified = true;
                    SelectedObjectsChanged(true);
                    // Handled stops further processing of the key once the items have moved.
                    // KeyPreview lets the form see the key first.
                    e.Handled = true;
                    break;

                case Keys.Left:
                    tpl.SaveState();
                    foreach (var item in focusedItems)
                    {
                        if (!item.Locked)
                        {
                            item.Left -= 1;
                        }
                    }
                    this.DrawTemplate();
                    Modified = true;
                    SelectedObjectsChanged(true);
                    e.Handled = true;
                    break;

                case Keys.Right:
                    tpl.SaveState();
                    foreach (var item in focusedItems)
                    {
                        if (!item.Locked)
                        {
                            item.Left += 1;
                        }
                    }
                    this.DrawTemplate();
                    Modified = true;
                    SelectedObjectsChanged(true);
                    e.Handled = true;
                    break;

                case Keys.Up:
                    tpl.SaveState();
                    foreach (var item in focusedItems)
                    {
                        if (!item.Locked)
                        {
                            item.Top -= 1;
                        }
                    }
                    this.DrawTemplate();
                    Modified = true;
                    SelectedObjectsChanged(true);
                    e.Handled = true;
                    break;

                // Delete removes only unlocked items from the template but empties the whole
                // selection, so locked items stay on the template, unselected.
                case Keys.Delete:
                    tpl.SaveState();
                    foreach (var item in focusedItems)
                    {
                        if (!item.Locked)
                        {
                            tpl.Items.Remove(item);
                        }
                    }
                    focusedItems.Clear();
                    SelectedObjectsChanged(true);
                    this.DrawTemplate();
                    Modified = true;
                    e.Handled = true;
                    break;
                default:
                    break;
            }
        }
		#region Mouse Events
		/// <summary>
		/// Handle all mouse down actions on the picturebox:
		/// 1. Select items for movement or resizing
		/// 2. Multi-select items 
		/// 3. Select none 
		/// 4. Click and place
		/// </summary>
		/// <param name="sender">Object that invoked the event.</param>
		/// <param name="e">Event arguments</param>
		private void pictureBox1_MouseDown(object sender, MouseEventArgs e)
        {
            // The form is activated first so this template becomes the active document before the
            // click is handled. Under Mono the dock panel does not give it the focus, so it is taken
            // here.
            base.Activate();
            Focus();
            if (e.Button == MouseButtons.Left)
            {
                // In click-and-place mode, a left click places the toolbox's selected item and
                // does not select anything. With nothing selected in the toolbox, the click is
                // swallowed and the mode stays on.
                if (ClickAndPlaceEnabled)
                {
                    if (toolbox.SelectedItem != null)
                    {
                        var item = toolbox.SelectedItem.Tag as ToolboxType;

                        ClickAndPlaceEnabled = false;
                        // The click position is in picture box pixels, and AddItemsFromClickOrDrag
                        // divides it by the zoom.
                        AddItemsFromClickOrDrag(item, e.Location);
                        this.pictureBox1.Cursor = Cursors.Default;
                    }
                    return;
                }
                else
                {
                    TemplateItem clickedItem = this.tpl.ItemAtPoint(e.Location);
                    if (clickedItem != null)
                    {
                        //Clicking on an item
                        if (Control.ModifierKeys == Keys.Shift || Control.ModifierKeys == Keys.Control)
                        {
                            // Shift or Control alone adds the item to the selection. A click never
                            // removes an item that is already selected.
                            if (focusedItems.Contains(clickedItem) == false)
                                focusedItems.Add(clickedItem);
                        }
                        else
                        {
                            // Without modifiers, an unselected item replaces the selection.
                            // Clicking an item that is already in a multi-selection keeps the
                            // whole group, so the group moves together in the drag that follows.
                            if (focusedItems.Contains(clickedItem) == false)
                            {
                                focusedItems.Clear();
                                focusedItems.Add(clickedItem);
                            }
                        }
                        
                        SelectedObjectsChanged(false);
                        // The carry is reset and the undo state is saved once, at the start of the
                        // press, before any movement or resizing.
                        mouseMoved = new Size();
                        movingItem = true;
                        tpl.SaveState();
                    }
                    else
                    {
                        //Not clicking on an item
                        selectionRectangleStarted = true;
                        // Empty space starts a rubber-band selection: the rectangle is reset, the
                        // selection is cleared, and MouseMove grows the rectangle from
                        // selectionRectangleStart.
                        tpl.Selection = new Rectangle();
                        focusedItems.Clear();
                    }
                    // Both the item drag and the rubber band start from the press point.
                    lastMousePos = selectionRectangleStart = e.Location;
                    DrawTemplate();
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                // A right click updates the selection like a plain left click, then sets up the
                // context menu for that selection.
                TemplateItem clickedItem = this.tpl.ItemAtPoint(e.Location);
                if (clickedItem == null)
                {
                    //Clicking on nothing
                    cutToolStripMenuItem.Enabled = false;
                    copyToolStripMenuItem.Enabled = false;
                    lockToolStripMenuItem.Enabled = false;
                }
                else
                {
                    if (focusedItems.Contains(clickedItem) == false)
                    {
                        focusedItems.Clear();
                        focusedItems.Add(clickedItem);
                    }
                    cutToolStripMenuItem.Enabled = true;
                    copyToolStripMenuItem.Enabled = true;
                    lockToolStripMenuItem.Enabled = true;

                    // The menu offers Lock when any selected item is unlocked, which matches
                    // LockUnlockItems, and offers Unlock only when all of them are locked.
                    bool lockItems = false;
                    foreach (TemplateItem itm in focusedItems)
                        if (itm.Locked == false)
                            lockItems = true;

                    if (lockItems)
                        lockToolStripMenuItem.Text = "Lock";
                    else
                        lockToolStripMenuItem.Text = "Unlock";

                }
                // Paste is enabled only when the clipboard holds a list of template items. Under Mono
                // an empty clipboard gives no data object.
                if (Clipboard.GetDataObject()?.GetDataPresent(typeof(List<TemplateItem>)) == true)
                    pasteToolStripMenuItem.Enabled = true;
                else
                    pasteToolStripMenuItem.Enabled = false;
                // The menu opens at the click, converted from picture box to screen coordinates.
                contextMenuStrip1.Show(pictureBox1.PointToScreen(e.Location));
            }
        }

        private void pictureBox1_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Modified = true;
                 if (selectionRectangleStarted)
                {
                    // The four branches order the corners so that FromLTRB always gets left <=
                    // right and top <= bottom. A start of (50, 40) with the mouse at (20, 60)
                    // gives left 20, top 40, right 50, bottom 60.
                    Rectangle selectionRectangle;
                    if (e.X < selectionRectangleStart.X)
                    {
                        if (e.Y < selectionRectangleStart.Y)
                        {
                            selectionRectangle = System.Drawing.Rectangle.FromLTRB(e.X, e.Y, selectionRectangleStart.X, selectionRectangleStart.Y);
                        }
                        else
                        {
                            selectionRectangle = System.Drawing.Rectangle.FromLTRB(e.X, selectionRectangleStart.Y, selectionRectangleStart.X, e.Y);
                        }
                    }
                    else
                    {
                        if (e.Y < selectionRectangleStart.Y)
                        {
                            selectionRectangle = System.Drawing.Rectangle.FromLTRB(selectionRectangleStart.X, e.Y, e.X, selectionRectangleStart.Y);
                        }
                        else
                        {
                            selectionRectangle = System.Drawing.Rectangle.FromLTRB(selectionRectangleStart.X, selectionRectangleStart.Y, e.X, e.Y);
                        }
                    }
                    // The rectangle is in picture box pixels. MouseUp scales item bounds by the
                    // zoom before testing them against it.
                    tpl.Selection = selectionRectangle;
                    tpl.DrawSelectionRectangle = true;
                    DrawTemplate();
                    return;
                }

                // movingItem is set only when the press landed on an item.
                if (movingItem)
                {
                    // This is the raw screen movement since the last event, before the division by
                    // the zoom.
                    Size movement = new Size();
                    movement.Width = e.X - lastMousePos.X;
                    movement.Height = e.Y - lastMousePos.Y;

                    // The edit modes were set while hovering, before the button went down, and the
                    // hover branch does not run during the drag. The edge that was grabbed
                    // therefore stays the edge being dragged.
                    if (heightEditMode != HeightEditMode.None || widthEditMode != WidthEditMode.None)
                    {
                        // The mouse cursor is in sizing mode, so we want to re-size the items instead of moving them.
                        foreach (TemplateItem item in focusedItems)
                        {
                            // Every unlocked selected item is resized by the same amount, not only
                            // the item under the cursor.
                            if (!item.Locked)
                            {
                                if (widthEditMode == WidthEditMode.Right)
                                {
                                    // The right edge grows by the carry-adjusted movement divided
                                    // by the zoom, but only if the width stays above 0.
                                    if (item.Width + (movement.Width + mouseMoved.Width) / zoomFactor > 0)
                                    {
                                        item.Width += (movement.Width + mouseMoved.Width) / zoomFactor;
                                    }
                                }
                                else if (widthEditMode == WidthEditMode.Left)
                                {
                                    // Dragging the left edge moves Left and shrinks Width by the
                                    // same amount, which keeps the right edge fixed. At zoom 2, a
                                    // 6-pixel drag to the right on a 10-wide item adds 3 to Left
                                    // and leaves Width 7.
                                    if (item.Width - ((movement.Width + mouseMoved.Width) / zoomFactor) > 0)
                                    {
                                        item.Left += (movement.Width + mouseMoved.Width) / zoomFactor;
                                        item.Width -= (movement.Width + mouseMoved.Width) / zoomFactor;
                                    }
                                }

                                if (heightEditMode == HeightEditMode.Top)
                                {
                                    // The top edge works like the left edge and the bottom edge
                                    // like the right, each refused when the height would reach 0
                                    // or less.
                                    if (item.Height - ((movement.Height + mouseMoved.Height) / zoomFactor) > 0)
                                    {
                                        item.Top += (movement.Height + mouseMoved.Height) / zoomFactor;
                                        item.Height -= (movement.Height + mouseMoved.Height) / zoomFactor;
                                    }
                                }
                                else if (heightEditMode == HeightEditMode.Bottom)
                                {
                                    if (item.Height + (movement.Height + mouseMoved.Height) / zoomFactor > 0)
                                    {
                                        item.Height += (movement.Height + mouseMoved.Height) / zoomFactor;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Move the items.
                        this.Cursor = Cursors.SizeAll;
                        // All unlocked selected items move by the same template distance, so their
                        // layout relative to each other is kept. MouseUp restores the default
                        // cursor.
                        foreach (TemplateItem item in focusedItems)
                        {
                            if (!item.Locked)
                            {
                                item.Left += (movement.Width + mouseMoved.Width) / zoomFactor;
                                item.Top += (movement.Height + mouseMoved.Height) / zoomFactor;
                            }
                        }
                    }

                    // The last position always advances by the full screen movement, and the part
                    // lost to rounding is kept in mouseMoved.
                    lastMousePos = e.Location;
                    // The remainder of the screen movement that did not add up to a whole template
                    // pixel is carried into the next move event. At zoom 3, a 7-pixel drag moves
                    // items 2 template pixels and leaves 1 pixel to carry. C# integer division and
                    // % both keep the sign of the dividend, so a -7 drag moves -2 and carries -1.
                    // The carry is updated on every move event, even when a resize step above was
                    // skipped by its positive-size guard.
                    mouseMoved.Width = (movement.Width + mouseMoved.Width) % zoomFactor;
                    mouseMoved.Height = (movement.Height + mouseMoved.Height) % zoomFactor;
                    DrawTemplate();
                    return;
                }
            }
            else
            {
                // Mouse is neither up or down, we're just rolling over the picturebox.
                TemplateItem hoverItem = tpl.ItemAtPoint(e.Location);

                // Without the left button held, the edit modes are worked out afresh from the
                // edges of the hovered item.
                widthEditMode = WidthEditMode.None;
                heightEditMode = HeightEditMode.None;

                if (hoverItem != null)
                {
                    // Width edges are tested first, left before right. When an item's scaled width
                    // is 4 pixels or less, both windows overlap and the left edge wins.
                    if (itemCanChangeWidth(hoverItem))
                    {
                        if (cursorOnLeftEdge(hoverItem, e.Location))
                            widthEditMode = WidthEditMode.Left;
                        else if (cursorOnRightEdge(hoverItem, e.Location))
                            widthEditMode = WidthEditMode.Right;
                    }
                    if (itemCanChangeHeight(hoverItem))
                    {
                        if (cursorOnTopEdge(hoverItem, e.Location))
                            heightEditMode = HeightEditMode.Top;
                        else if (cursorOnBottomEdge(hoverItem, e.Location))
                            heightEditMode = HeightEditMode.Bottom;
                    }

                    // A corner gives a diagonal cursor, a top or bottom edge alone gives the
                    // vertical cursor, a left or right edge alone gives the horizontal cursor, and
                    // the body of the item gives a hand.
                    if (heightEditMode != HeightEditMode.None)
                    {
                        if ((widthEditMode == WidthEditMode.Right && heightEditMode == HeightEditMode.Bottom) || (widthEditMode == WidthEditMode.Left && heightEditMode == HeightEditMode.Top))
                            this.Cursor = Cursors.SizeNWSE;
                        else if ((widthEditMode == WidthEditMode.Left && heightEditMode == HeightEditMode.Bottom) || (widthEditMode == WidthEditMode.Right && heightEditMode == HeightEditMode.Top))
                            this.Cursor = Cursors.SizeNESW;
                        else
                            this.Cursor = Cursors.SizeNS;
                    }
                    else if (widthEditMode != WidthEditMode.None)
                    {
                        this.Cursor = Cursors.SizeWE;
                    }
                    else
                    {
                        this.Cursor = Cursors.Hand;
                    }

                }
                else
                {
                    this.Cursor = Cursors.Default;
                    widthEditMode = WidthEditMode.None;
                    heightEditMode = HeightEditMode.None;
                }
            }
        }

        #region Comparing Screen Cursor Position to Item Edges
        //These methods compare the location of the cursor with the bounding box of the 
        //item underneath it
        private bool cursorOnLeftEdge(TemplateItem item, Point location)
        {
            // Each edge test allows 2 screen pixels either side of the edge scaled by the zoom. At
            // zoom 4, an item with Left 10 has its left edge at X 38 to 42.
            return (location.X >= (item.Left * zoomFactor) - 2) && (location.X <= (item.Left * zoomFactor) + 2);
        }

        private bool cursorOnRightEdge(TemplateItem item, Point location)
        {
            // The right edge is Left + Width, scaled and padded in the same way.
            return (location.X >= ((item.Left + item.Width) * zoomFactor) - 2) && (location.X <= ((item.Left + item.Width) * zoomFactor) + 2);
        }

        private bool cursorOnTopEdge(TemplateItem item, Point location)
        {
            return (location.Y >= (item.Top * zoomFactor) - 2) && (location.Y <= (item.Top * zoomFactor) + 2);
        }

        private bool cursorOnBottomEdge(TemplateItem item, Point location)
        {
            return (location.Y >= ((item.Top + item.Height) * zoomFactor) - 2) && (location.Y <= ((item.Top + item.Height) * zoomFactor) + 2);
        }
        #endregion

        //These methods determine whether an item can be resized.
        private bool itemCanChangeHeight(TemplateItem item)
        {
            // Locked items never resize. Height can change for shapes, for text items that are not
            // data text items, for unit-ticker data items and for static graphics. Every other
            // item keeps its height.
            if (item.Locked)
                return false;
            else if (item is FormShapesItem)
                return true;
            else if ((item is FormTextItem) && ((item is FormDataItem) == false))
                return true;
            else if ((item is FormDataItem) && ((item as FormDataItem).DataFormat == Interfaces.DataInput.TemplateDataFormat.unitTicker))
                return true;
            else if (item is FormGraphicItem)
                return true;
            return false;
        }

        private bool itemCanChangeWidth(TemplateItem item)
        {
            // Any unlocked item can change width.
            if (item.Locked)
                return false;
            return true;
        }
		#endregion
		#region Drag Events

		private void pictureBox1_DragDrop(object sender, DragEventArgs e)
        {
            // Only a copy drop that carries a toolbox entry is accepted. DragEnter below sets Copy
            // for exactly those drops.
            if (e.Effect == DragDropEffects.Copy && e.Data.GetDataPresent(typeof(ToolboxType)))
            {
                ToolboxType item = e.Data.GetData(typeof(ToolboxType)) as ToolboxType;
                // Drop coordinates arrive in screen pixels and are made relative to the picture
                // box before the item is placed.
                Point drop = (sender as PictureBox).PointToClient(new Point(e.X, e.Y));
                AddItemsFromClickOrDrag(item, drop);
                ClickAndPlaceEnabled = false;
            }
        }

		private void pictureBox1_DragEnter(object sender, DragEventArgs e)
        {
            // Other data leaves the effect as it is, and DragDrop then rejects it.
            if (e.Data.GetDataPresent(typeof(ToolboxType)))
            {
                e.Effect = DragDropEffects.Copy;
            }
        }

        #endregion
        private void pictureBox1_MouseUp(object sender, MouseEventArgs e)
        {
            // Ending a rubber band hides the rectangle and adds to the selection every item whose
            // zoom-scaled bounds touch it. MouseDown cleared the selection when the band started.
            if (selectionRectangleStarted)
            {
                selectionRectangleStarted = false;
                tpl.DrawSelectionRectangle = false;
                foreach (var item in tpl.Items)
                {
                    // Item bounds are multiplied by the zoom so they can be compared with the
                    // rectangle in picture box pixels. At zoom 2, an item at (5, 5) sized 10 by 4
                    // covers (10, 10) to (30, 18).
                    if (tpl.Selection.IntersectsWith(new Rectangle(item.Left * zoomFactor, item.Top * zoomFactor, item.Width * zoomFactor, item.Height * zoomFactor)))
                    {
                        if (focusedItems.Contains(item) == false)
                        {
                            focusedItems.Add(item);
                        }
                    }
                }
                SelectedObjectsChanged(false);

                this.DrawTemplate();
            }

            // Every mouse-up reports the selection and ends any move, whether or not a rubber band
            // was active.
            SelectedObjectsChanged(true);
            movingItem = false;
            this.Cursor = Cursors.Default;
        }

        public void CutItems()
        {
            tpl.SaveState();
            Modified = true;
            // After a cut, the first paste lands in the original place. After a copy, the first
            // paste is offset by 5.
            pasteOffset = 0;
            // The clipboard gets all selected items, locked ones included, before the unlocked
            // ones are removed from the template.
            CopySelectionToClipboard();
            foreach (TemplateItem item in focusedItems)
            {
                if (!item.Locked)
                    tpl.Items.Remove(item);
            }
            DrawTemplate();
        }

        public void CopyItems()
        {
            pasteOffset = 5;
            CopySelectionToClipboard();
        }

        /// <summary>
        /// Puts a copy of the selected items on the clipboard, as they are now. Under Mono the
        /// clipboard would copy them only when they are pasted.
        /// </summary>
        private void CopySelectionToClipboard()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                BinaryFormatter formatter = new BinaryFormatter();
                // The serialize-and-deserialize round trip produces a separate object graph, so
                // later edits to the selected items do not reach the clipboard. Every item type in
                // the selection must be serializable.
                formatter.Serialize(stream, focusedItems);
                stream.Position = 0;
                // The true argument keeps the data on the clipboard after the application exits.
                Clipboard.SetDataObject(new DataObject(formatter.Deserialize(stream)), true);
            }
        }

        public void PasteItems()
        {
            // An undo state is saved even when the clipboard holds no items.
            tpl.SaveState();
            IDataObject data = Clipboard.GetDataObject();
            if (data != null && data.GetDataPresent(typeof(List<TemplateItem>)))
            {
                Modified = true;
                // The pasted items replace the selection and are shifted by pasteOffset in
                // template pixels.
                List<TemplateItem> items = (List<TemplateItem>)data.GetData(typeof(List<TemplateItem>));
                focusedItems.Clear();
                foreach (TemplateItem item in items)
                {
                    item.Left += pasteOffset;
                    item.Top += pasteOffset;
                    tpl.Items.Add(item);
                    focusedItems.Add(item);
                }
            }
            // Each paste moves the next one 5 further. After a copy, repeated pastes land at +5,
            // +10 and +15. After a cut, they land at 0, +5 and +10.
            pasteOffset += 5;

            DrawTemplate();
        }

        public void SelectAll()
        {
            // The selection is replaced by every template item, locked ones included.
            focusedItems.Clear();
            foreach (var item in tpl.Items)
            {
                focusedItems.Add(item);
            }
            this.DrawTemplate();
            SelectedObjectsChanged(false);
        }

        public void SelectNone()
        {
            focusedItems.Clear();
            this.DrawTemplate();
            SelectedObjectsChanged(false);
        }

        public void LockUnlockItems()
        {
            tpl.SaveState();
            // If any selected item is unlocked, all of them are locked. Only an all-locked
            // selection is unlocked. An empty selection goes to UnlockItems, which changes no item
            // but still sets Modified.
            bool lockItems = false;
            foreach (var item in focusedItems)
            {
                if (item.Locked == false)
                {
                    lockItems = true;
                    break;
                }
            }
            if (lockItems)
                LockItems();
            else
                UnlockItems();
            this.DrawTemplate();
        }

        public void LockItems()
        {
            // These methods set Locked without saving an undo state or redrawing. LockUnlockItems
            // saves the state first and redraws afterwards.
            foreach (var item in focusedItems)
            {
                item.Locked = true;
            }
            Modified = true;
        }

        public void UnlockItems()
        {
            foreach (var item in focusedItems)
            {
                item.Locked = false;
            }
            Modified = true;
        }

        public bool DrawWithBoundingBox
        {
            get
            {
                return this.drawWithBoundingBox;
            }
            set
            {
                // Changing the flag redraws at once, so the boxes appear or disappear immediately.
                this.drawWithBoundingBox = value;
                DrawTemplate();
            }
        }

        public void AlignItemsLeft()
        {
            // Each layout command below follows the same order: save an undo state, let the static
            // Template helper change the selected items, redraw, then mark the template modified.
            // The selection is passed to the helper exactly as it is.
            tpl.SaveState();
            Template.AlignObjectsLeft(focusedItems);
            this.DrawTemplate();
            Modified = true;
        }

        public void AlignItemsRight()
        {
            tpl.SaveState();
            Template.AlignObjectsRight(focusedItems);
            this.DrawTemplate();
            Modified = true;
        }

        public void AlignItemsCenter()
        {
            tpl.SaveState();
            Template.AlignObjectsCenter(focusedItems);
            this.DrawTemplate();
            Modified = true;
        }

        public void AlignItemsTop()
        {
            tpl.SaveState();
            Template.AlignObjectsTop(focusedItems);
            this.DrawTemplate();
            Modified = true;
        }

        public void AlignItemsBottom()
        {
            tpl.SaveState();
            Template.AlignObjectsBottom(focusedItems);
            this.DrawTemplate();
            Modified = true;
        }

        public void AlignItemsMiddle()
        {
            tpl.SaveState();
            Template.AlignObjectsMiddle(focusedItems);
            this.DrawTemplate();
            Modified = true;
        }

        public void MakeItemsSameWidth()
        {
            tpl.SaveState();
            Template.MakeItemsSameWidth(focusedItems);
            this.DrawTemplate();
            Modified = true;
        }

        public void MakeItemsSameHeight()
        {
            tpl.SaveState();
            Template.MakeItemsSameHeight(focusedItems);
            this.DrawTemplate();
            Modified = true;
        }

        public void BringItemsToFront()
        {
            tpl.SaveState();
            // The ordering helpers receive the template's whole item list as well as the
            // selection.
            Template.BringItemToFront(focusedItems, tpl.Items);
            this.DrawTemplate();
            Modified = true;
        }

        public void SendItemsToBack()
        {
            tpl.SaveState();
            Template.SendItemToBack(focusedItems, tpl.Items);
            this.DrawTemplate();
            Modified = true;
        }

        public void CenterItemsHorizontal()
        {
            tpl.SaveState();
            // Centering receives the template's width or height in template pixels, not the zoomed
            // size of the picture box.
            Template.CenterHorizontal(focusedItems, this.tplWidth);
            this.DrawTemplate();
            Modified = true;
        }
        public void CenterItemsVertical()
        {
            tpl.SaveState();
            Template.CenterVertical(focusedItems, this.tplHeight);
            this.DrawTemplate();
            Modified = true;
        }

        public void HorizontalSpacingEqual()
        {
            tpl.SaveState();
            Template.HorizontalSpacingEqual(focusedItems);
            this.DrawTemplate();
            Modified = true;
        }

        public void VerticalSpacingEqual()
        {
            tpl.SaveState();
            Template.VerticalSpacingEqual(focusedItems);
            this.DrawTemplate();
            Modified = true;
        }

        public void HorizontalSpacingIncrease()
        {
            tpl.SaveState();
            Template.HorizontalSpacingIncrease(focusedItems);
            this.DrawTemplate();
            Modified = true;
        }

        public void VerticalSpacingIncrease()
        {
            tpl.SaveState();
            Template.VerticalSpacingIncrease(focusedItems);
            this.DrawTemplate();
            Modified = true;
        }

        public void HorizontalSpacingDecrease()
        {
            tpl.SaveState();
            Template.HorizontalSpacingDecrease(focusedItems);
            this.DrawTemplate();
            Modified = true;
        }

        public void VerticalSpacingDecrease()
        {
            tpl.SaveState();
            Template.VerticalSpacingDecrease(focusedItems);
            this.DrawTemplate();
            Modified = true;
        }

        public void HorizontalSpacingRemove()
        {
            tpl.SaveState();
            Template.HorizontalSpacingRemove(focusedItems);
            this.DrawTemplate();
            Modified = true;
        }

        public void VerticalSpacingRemove()
        {
            tpl.SaveState();
            Template.VerticalSpacingRemove(focusedItems);
            this.DrawTemplate();
            Modified = true;
        }

        #endregion

        internal void Form_Template_Activated(object sender, EventArgs e)
        {
            // Activating a template reports its selection again, so listeners show this document's
            // items.
            SelectedObjectsChanged(false);
        }

        private void panel1_Click(object sender, EventArgs e)
        {
            // Clicking the grey area around the picture activates this document.
            this.Activate();
        }

        private void Form_Template_Shown(object sender, EventArgs e)
        {
            // The properties and toolbox windows are found by tab text among the dock panel's
            // contents. If several match, the last one is kept. If none matches, the field keeps
            // its previous value.
            foreach (var item in DockPanel.Contents.Where(prop => prop.DockHandler.TabText.Contains("Properties")))
            {
                this.propWindow = (Form_Properties)item;
            }

            foreach (var item in DockPanel.Contents.Where(tbox => tbox.DockHandler.TabText.Contains("Items")))
            {
                this.toolbox = (Form_Toolbox)item;
            }
        }

        /// <summary>
        /// Open file save as dialog.
        /// </summary>
        /// <returns></returns>
        private string saveAs()
        {
            // The chosen path is stored through Filename, which retitles the window, before it is
            // returned. A cancelled dialog returns null and changes nothing.
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();

            saveFileDialog1.Filter = "Template Files (*.tpl)|*.tpl";
            saveFileDialog1.Title = "Open Template...";
            saveFileDialog1.AddExtension = true;
            saveFileDialog1.RestoreDirectory = true;

            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                Filename = saveFileDialog1.FileName;
                return saveFileDialog1.FileName;
            }
            else
                return null;
        }

        /// <summary>
        /// Properly close the current template. Will prompt the user
        /// to save if the file has been modified.
        /// </summary>
        /// <returns></returns>
        internal DialogResult CloseTemplate()
        {
            // The asterisk is stripped, so the prompt names the plain title.
            string currentTitle = this.Text.Replace("*", "");

            DialogResult result = MessageBox.Show(this, string.Format("Do you want to save changes to {0}", currentTitle), "DisplayLink",
            MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            // Yes on a template without a file asks for a path first, and cancelling that dialog
            // cancels the close. Yes on a template with a file saves over it. No returns No
            // without saving.
            if (result == DialogResult.Yes && isNewTemplate)
                if (saveAs() == null)
                {
                    return DialogResult.Cancel;
                }
                else
                {
                    // saveAs has already stored the path in filename through the Filename setter.
                    this.SaveTemplate(filename);
                    return DialogResult.Yes;
                }
            else if (result == DialogResult.Yes)
            {
                this.SaveTemplate(filename);
                return DialogResult.Yes;
            }
            else if (result == DialogResult.Cancel)
                return DialogResult.Cancel;
            return DialogResult.No;
        }

        private void Form_Template_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only a close started by the user can prompt. Other close reasons skip straight to
            // clearing the selection.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                // The save prompt appears only for a modified template.
                if (modified && CloseTemplate() == DialogResult.Cancel)
                {
                    // If modified, and the user chooses cancel, no need to 
                    // continue trying to close.
                    e.Cancel = true;
                    return;
                }

            }
            // Clearing the selection and reporting it lets listeners drop this template's items as
            // the form closes.
            focusedItems.Clear();
            SelectedObjectsChanged(false);
        }

        internal void ForceClose()
        {
            // The field is cleared directly, bypassing the Modified setter, so FormClosing sees no
            // changes and closes without a prompt.
            modified = false;
            Close();
        }

        private void cutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CutItems();
        }

        private void copToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CopyItems();
        }

        private void pasteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PasteItems();
        }

        private void lockToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LockUnlockItems();
        }

        #region Undo Redo

        public void SaveState()
        {
            // Lets callers outside this form save an undo state on the template before they change
            // items.
            tpl.SaveState();
        }

        public void Undo()
        {
            // Undo and redo both leave the template marked modified and redraw it.
            tpl.Undo();
            this.DrawTemplate();
            Modified = true;
            this.RaisePropertyChanged("UndoRedo");
        }

        public void Redo()
        {
            tpl.Redo();
            this.DrawTemplate();
            Modified = true;
            this.RaisePropertyChanged("UndoRedo");
        }

        public bool CanUndo()
        {
            return tpl.CanUndo();
        }

        public bool CanRedo()
        {
            return tpl.CanRedo();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void RaisePropertyChanged(string propertyName)
        {
            // The handler is copied to a local first, so a subscriber removed between the null
            // check and the call cannot cause a null reference.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            // The designer components, such as the context menu, are disposed with the form.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem cutToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem copyToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem pasteToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem lockToolStripMenuItem;

        /// <summary>
        /// In the designer layout, the panel fills the form and scrolls, and ZoomFactor resizes and
        /// positions the picture box inside it. KeyPreview lets the form's KeyDown handler see keys
        /// before the focused control does.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form_Template));
            this.panel1 = new System.Windows.Forms.Panel();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pasteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.lockToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.panel1.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.AutoScroll = true;
            this.panel1.BackColor = System.Drawing.SystemColors.ControlDark;
            this.panel1.Controls.Add(this.pictureBox1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(496, 411);
            this.panel1.TabIndex = 0;
            this.panel1.Click += new System.EventHandler(this.panel1_Click);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cutToolStripMenuItem,
            this.copyToolStripMenuItem,
            this.pasteToolStripMenuItem,
            this.toolStripSeparator1,
            this.lockToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(103, 98);
            // 
            // cutToolStripMenuItem
            // 
            this.cutToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("cutToolStripMenuItem.Image")));
            this.cutToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Black;
            this.cutToolStripMenuItem.Name = "cutToolStripMenuItem";
            this.cutToolStripMenuItem.Size = new System.Drawing.Size(102, 22);
            this.cutToolStripMenuItem.Text = "Cut";
            this.cutToolStripMenuItem.Click += new System.EventHandler(this.cutToolStripMenuItem_Click);
            // 
            // copyToolStripMenuItem
            // 
            this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            this.copyToolStripMenuItem.Size = new System.Drawing.Size(102, 22);
            this.copyToolStripMenuItem.Text = "Copy";
            this.copyToolStripMenuItem.Click += new System.EventHandler(this.copToolStripMenuItem_Click);
            // 
            // pasteToolStripMenuItem
            // 
            this.pasteToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("pasteToolStripMenuItem.Image")));
            this.pasteToolStripMenuItem.Name = "pasteToolStripMenuItem";
            this.pasteToolStripMenuItem.Size = new System.Drawing.Size(102, 22);
            this.pasteToolStripMenuItem.Text = "Paste";
            this.pasteToolStripMenuItem.Click += new System.EventHandler(this.pasteToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(99, 6);
            // 
            // lockToolStripMenuItem
            // 
            this.lockToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("lockToolStripMenuItem.Image")));
            this.lockToolStripMenuItem.Name = "lockToolStripMenuItem";
            this.lockToolStripMenuItem.Size = new System.Drawing.Size(102, 22);
            this.lockToolStripMenuItem.Text = "Lock";
            this.lockToolStripMenuItem.Click += new System.EventHandler(this.lockToolStripMenuItem_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.pictureBox1.Location = new System.Drawing.Point(12, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(100, 50);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.DragDrop += new System.Windows.Forms.DragEventHandler(this.pictureBox1_DragDrop);
            this.pictureBox1.DragEnter += new System.Windows.Forms.DragEventHandler(this.pictureBox1_DragEnter);
            this.pictureBox1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseDown);
            this.pictureBox1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseMove);
            this.pictureBox1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseUp);
            // 
            // Form_Template
            // 
            this.AllowEndUserDocking = false;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(496, 411);
            this.Controls.Add(this.panel1);
            this.DockAreas = WeifenLuo.WinFormsUI.Docking.DockAreas.Document;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.KeyPreview = true;
            this.Name = "Form_Template";
            this.ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.Document;
            this.Text = "Form_Template";
            this.Activated += new System.EventHandler(this.Form_Template_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_Template_FormClosing);
            this.Load += new System.EventHandler(this.Form_Template_Load);
            this.Shown += new System.EventHandler(this.Form_Template_Shown);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Form1_KeyDown);
            this.Resize += new System.EventHandler(this.Form_Template_Resize);
            this.panel1.ResumeLayout(false);
            this.contextMenuStrip1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
