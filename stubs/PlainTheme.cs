// Stand-in for a DockPanelSuite theme package. DockPanelSuite 3.1.1 shows nothing until its dock
// panel has a theme, and no theme package is served here, so this small theme of our own supplies
// the parts the panel asks for: tab strips that draw the tabs with their text and a close button
// for the active document, captions for the tool windows, splitters and a docking outline.
// Dragging windows to other docks is not supported.
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace WeifenLuo.WinFormsUI.Docking
{
	/// <summary>
	/// Plain theme drawn with the colours of a <see cref="DockPanelSkin"/>.
	/// </summary>
	public class PlainTheme : ThemeBase
	{
		/// <summary>
		/// Creates the theme.
		/// </summary>
		/// <param name="skin">Colours and fonts of the tabs and captions.</param>
		public PlainTheme(DockPanelSkin skin)
		{
			Skin = skin;
			Extender.DockPaneStripFactory = new Factory(this);
			Extender.DockPaneCaptionFactory = new Factory(this);
			Extender.AutoHideStripFactory = new Factory(this);
			Extender.AutoHideWindowFactory = new Factory(this);
			Extender.DockWindowFactory = new Factory(this);
			Extender.DockPaneSplitterControlFactory = new Factory(this);
			Extender.WindowSplitterControlFactory = new Factory(this);
			Extender.DockOutlineFactory = new Factory(this);
			Extender.DockIndicatorFactory = new Factory(this);
			Extender.PaneIndicatorFactory = new Factory(this);
			Extender.PanelIndicatorFactory = new Factory(this);
		}

		/// <summary>
		/// Makes every part of the theme.
		/// </summary>
		private class Factory : DockPanelExtender.IDockPaneStripFactory, DockPanelExtender.IDockPaneCaptionFactory,
			DockPanelExtender.IAutoHideStripFactory, DockPanelExtender.IAutoHideWindowFactory, DockPanelExtender.IDockWindowFactory,
			DockPanelExtender.IDockPaneSplitterControlFactory, DockPanelExtender.IWindowSplitterControlFactory,
			DockPanelExtender.IDockOutlineFactory, DockPanelExtender.IDockIndicatorFactory,
			DockPanelExtender.IPaneIndicatorFactory, DockPanelExtender.IPanelIndicatorFactory
		{
			private readonly PlainTheme theme;

			public Factory(PlainTheme theme)
			{
				this.theme = theme;
			}

			public DockPaneStripBase CreateDockPaneStrip(DockPane pane) { return new PlainPaneStrip(pane, theme.Skin); }
			public DockPaneCaptionBase CreateDockPaneCaption(DockPane pane) { return new PlainPaneCaption(pane, theme.Skin); }
			public AutoHideStripBase CreateAutoHideStrip(DockPanel panel) { return new PlainAutoHideStrip(panel); }
			public DockPanel.AutoHideWindowControl CreateAutoHideWindow(DockPanel panel) { return new DockPanel.AutoHideWindowControl(panel); }
			public DockWindow CreateDockWindow(DockPanel dockPanel, DockState dockState) { return new PlainDockWindow(dockPanel, dockState); }
			public DockPane.SplitterControlBase CreateSplitterControl(DockPane pane) { return new DockPane.SplitterControlBase(pane); }
			public SplitterBase CreateSplitterControl(ISplitterHost host) { return new PlainWindowSplitter(host); }
			public DockOutlineBase CreateDockOutline() { return new PlainDockOutline(); }
			public DockPanel.DockDragHandler.DockIndicator CreateDockIndicator(DockPanel.DockDragHandler handler) { return new DockPanel.DockDragHandler.DockIndicator(handler); }

			// Indicators are only shown while a window is dragged to another dock, which the
			// editor does not allow.
			public DockPanel.IPaneIndicator CreatePaneIndicator(ThemeBase theme) { return null; }
			public DockPanel.IPanelIndicator CreatePanelIndicator(DockStyle style, ThemeBase theme) { return null; }
		}

		/// <summary>
		/// Tabs of a pane: documents along the top, with a close button for the active document at
		/// the right, and tool windows along the bottom.
		/// </summary>
		private class PlainPaneStrip : DockPaneStripBase
		{
			private readonly DockPanelSkin skin;

			public PlainPaneStrip(DockPane pane, DockPanelSkin skin) : base(pane)
			{
				this.skin = skin;
				SetStyle(ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
				Font = skin.DockPaneStripSkin.TextFont;
			}

			private DockPaneStripGradient Gradient
			{
				get { return Appearance == DockPane.AppearanceStyle.Document ? skin.DockPaneStripSkin.DocumentGradient : skin.DockPaneStripSkin.ToolWindowGradient; }
			}

			protected override int MeasureHeight()
			{
				return Font.Height + 8;
			}

			protected override void EnsureTabVisible(IDockContent content)
			{
			}

			/// <summary>
			/// Redraws the tabs when the pane's contents or its active content change. Under Mono the
			/// panel has no focus hook, so the active document is worked out again here.
			/// </summary>
			protected override void OnRefreshChanges()
			{
				Invalidate();
				DockPane.DockPanel.SuspendLayout(true);
				DockPane.DockPanel.ResumeLayout(true, true);
			}

			/// <summary>
			/// Bounds of the close button, or an empty rectangle when the pane shows none.
			/// </summary>
			private Rectangle CloseButtonBounds
			{
				get
				{
					IDockContent content = DockPane.ActiveContent;
					if (Appearance != DockPane.AppearanceStyle.Document || content == null || !content.DockHandler.CloseButtonVisible)
					{
						return Rectangle.Empty;
					}
					return new Rectangle(Width - Height, 2, Height - 4, Height - 4);
				}
			}

			/// <summary>
			/// Closes the active document when its close button is clicked; the document may still
			/// ask to save first.
			/// </summary>
			protected override void OnMouseUp(MouseEventArgs e)
			{
				base.OnMouseUp(e);
				if (e.Button == MouseButtons.Left && CloseButtonBounds.Contains(e.Location))
				{
					DockPane.CloseActiveContent();
				}
			}

			protected override int HitTest(Point point)
			{
				if (CloseButtonBounds.Contains(point))
				{
					return -1;
				}
				for (int i = 0; i < Tabs.Count; i++)
				{
					if (GetTabBounds(Tabs[i]).Contains(point))
					{
						return i;
					}
				}
				return -1;
			}

			public override GraphicsPath GetOutline(int index)
			{
				GraphicsPath path = new GraphicsPath();
				path.AddRectangle(RectangleToScreen(GetTabBounds(Tabs[index])));
				return path;
			}

			protected override Rectangle GetTabBounds(Tab tab)
			{
				int left = 2;
				foreach (Tab current in Tabs)
				{
					int width = TextRenderer.MeasureText(current.Content.DockHandler.TabText, Font).Width + 16;
					if (current == tab)
					{
						return new Rectangle(left, 2, width, Height - 4);
					}
					left += width + 2;
				}
				return Rectangle.Empty;
			}

			protected override void OnPaint(PaintEventArgs e)
			{
				DockPaneStripGradient gradient = Gradient;
				using (SolidBrush background = new SolidBrush(gradient.DockStripGradient.StartColor))
				{
					e.Graphics.FillRectangle(background, ClientRectangle);
				}
				foreach (Tab tab in Tabs)
				{
					Rectangle bounds = GetTabBounds(tab);
					TabGradient tabGradient = tab.Content == DockPane.ActiveContent ? gradient.ActiveTabGradient : gradient.InactiveTabGradient;
					using (SolidBrush brush = new SolidBrush(tabGradient.StartColor))
					{
						e.Graphics.FillRectangle(brush, bounds);
					}
					e.Graphics.DrawRectangle(SystemPens.ControlDark, bounds);
					TextRenderer.DrawText(e.Graphics, tab.Content.DockHandler.TabText, Font, bounds, tabGradient.TextColor,
						TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
				}
				Rectangle close = CloseButtonBounds;
				if (!close.IsEmpty)
				{
					e.Graphics.DrawRectangle(SystemPens.ControlDark, close);
					close.Inflate(-4, -4);
					e.Graphics.DrawLine(SystemPens.ControlText, close.Left, close.Top, close.Right, close.Bottom);
					e.Graphics.DrawLine(SystemPens.ControlText, close.Left, close.Bottom, close.Right, close.Top);
				}
			}
		}

		/// <summary>
		/// Caption of a tool window pane, showing the active window's text.
		/// </summary>
		private class PlainPaneCaption : DockPaneCaptionBase
		{
			private readonly DockPanelSkin skin;

			public PlainPaneCaption(DockPane pane, DockPanelSkin skin) : base(pane)
			{
				this.skin = skin;
				SetStyle(ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
				Font = skin.DockPaneStripSkin.TextFont;
			}

			protected override int MeasureHeight()
			{
				return Font.Height + 6;
			}

			protected override void OnPaint(PaintEventArgs e)
			{
				DockPaneStripToolWindowGradient gradient = skin.DockPaneStripSkin.ToolWindowGradient;
				TabGradient caption = DockPane.IsActivated ? gradient.ActiveCaptionGradient : gradient.InactiveCaptionGradient;
				using (LinearGradientBrush brush = new LinearGradientBrush(ClientRectangle, caption.StartColor, caption.EndColor, caption.LinearGradientMode))
				{
					e.Graphics.FillRectangle(brush, ClientRectangle);
				}
				TextRenderer.DrawText(e.Graphics, DockPane.CaptionText, Font, ClientRectangle, caption.TextColor,
					TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
			}
		}

		/// <summary>
		/// Strip of auto-hidden windows. The editor hides none, and under Mono the strip would
		/// cover the whole panel, so it takes no room.
		/// </summary>
		private class PlainAutoHideStrip : AutoHideStripBase
		{
			public PlainAutoHideStrip(DockPanel panel) : base(panel)
			{
			}

			protected override int MeasureHeight()
			{
				return Font.Height + 8;
			}

			protected override IDockContent HitTest(Point point)
			{
				return null;
			}

			protected override Rectangle GetTabBounds(Tab tab)
			{
				return Rectangle.Empty;
			}

			protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
			{
				base.SetBoundsCore(0, 0, 0, 0, specified);
			}
		}

		/// <summary>
		/// Dock window; the base class does all the work.
		/// </summary>
		private class PlainDockWindow : DockWindow
		{
			public PlainDockWindow(DockPanel dockPanel, DockState dockState) : base(dockPanel, dockState)
			{
			}
		}

		/// <summary>
		/// Splitter beside a dock window, dragged to resize it.
		/// </summary>
		private class PlainWindowSplitter : SplitterBase
		{
			private readonly ISplitterHost host;

			public PlainWindowSplitter(ISplitterHost host)
			{
				this.host = host;
			}

			protected override void StartDrag()
			{
				host.DockPanel.BeginDrag(host, host.DragControl.RectangleToScreen(Bounds));
			}
		}

		/// <summary>
		/// Outline of a drop target; nothing to show, as windows are not dragged between docks.
		/// </summary>
		private class PlainDockOutline : DockOutlineBase
		{
			protected override void OnShow()
			{
			}

			protected override void OnClose()
			{
			}
		}
	}
}
