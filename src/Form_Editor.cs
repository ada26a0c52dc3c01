/*
 * Runs the main template editor window. It docks the toolbox, the property grid and one tab per
 * open template, and it sends every menu and toolbar command to whichever template tab is active.
 * The property grid's change events, the selection events and the undo state of that template are
 * fed back into which buttons are enabled, what the zoom menu shows and what the lock button says.
 * Recent files are kept under five "Editor" keys of the shared core's config. In standalone editor
 * mode it also shows licence status, checks for a newer build on a worker thread and can download
 * and launch an installer. Closing asks each template in turn, and when not in standalone mode it
 * hides the window instead of closing it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Cache;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using LanviTia.AutomaticUpdates;
using LanviTia.TenDukeClients.DesktopCommon.Enum;
using LanviTia.TenDukeClients.Services.Interfaces;
using Welvanix.DisplayLink.CentralCore;
using Welvanix.DisplayLink.Graphics.Templates;
using Welvanix.DisplayLink.Interfaces.DataRouter;
using Welvanix.DisplayLink.MainCommon;
using Welvanix.DisplayLink.MainCommon.Forms;
using WeifenLuo.WinFormsUI.Docking;
using TextBox = System.Windows.Forms.TextBox;

namespace Welvanix.DisplayLink.UI.Editor
{
  /// <summary>
  /// The active template is held in currentDocument, which is null when no template tab is active;
  /// most command handlers test it and do nothing without a document.
  /// </summary>
  public class Form_Editor : Form
  {
    /// <summary>
    /// May be null: the status-label switch then lands in its default case, and string
    /// concatenation prints "Licensed to: " with nothing after it.
    /// </summary>
    private readonly ILicensingService _licensingService;
    /// <summary>
    /// True when the editor runs as its own application. It shows the layout and activation menus
    /// and the licence label, starts the update check and the version notice on load, and lets
    /// closing really close the form instead of hiding it.
    /// </summary>
    private readonly bool templateEditorOnlyMode;

    private Form_Properties Properties;
    private Form_Toolbox Toolbox;

    /// <summary>
    /// Kept in step with the dock panel's active document by dockPanel1_ActiveDocumentChanged,
    /// which also moves the undo/redo subscription to it.
    /// </summary>
    private Form_Template currentDocument;
    /// <summary>
    /// Numbers the titles of unsaved templates; NewTemplate raises it before its size check, so a
    /// refused call still uses up a number.
    /// </summary>
    private int currentNewTemplate;

    private DisplayLinkCore dlc;

    /// <summary>
    /// Template height and width in pixels, taken from the first active graphics output; both stay
    /// 0 until an output exists, and NewTemplate makes nothing while either is 0.
    /// </summary>
    private int tplHeight;
    private int tplWidth;
    /// <summary>
    /// Version, download URL and target path are written by CheckForUpdate on its worker thread and
    /// read later by the download-completed handler.
    /// </summary>
    private Version _currentVersion;
    private WebClient _webClient;
    private string _downloadString;
    private string _fileSaveLocation;
    /// <summary>
    /// Product key passed to the update service for both the latest-version query and the
    /// download-link query.
    /// </summary>
    private const string _productName = "TemplateEditorPlus";
    private IContainer components;
    private MenuStrip menuStrip1;
    private StatusStrip statusStrip1;
    private DockPanel dockPanel1;
    private ToolStrip toolStrip2;
    private ToolStripButton centerHorizToolStripButton;
    private ToolStripButton centerVertToolStripButton;
    private ToolStripMenuItem fileToolStripMenuItem1;
    private ToolStripMenuItem newToolStripMenuItem1;
    private ToolStripMenuItem openToolStripMenuItem1;
    private ToolStripSeparator toolStripSeparator10;
    private ToolStripMenuItem saveToolStripMenuItem1;
    private ToolStripMenuItem saveAsToolStripMenuItem;
    private ToolStripSeparator toolStripSeparator11;
    private ToolStripMenuItem exitToolStripMenuItem;
    private ToolStripMenuItem editToolStripMenuItem1;
    private ToolStripMenuItem undoToolStripMenuItem;
    private ToolStripMenuItem redoToolStripMenuItem;
    private ToolStripSeparator toolStripSeparator13;
    private ToolStripMenuItem cutToolStripMenuItem;
    private ToolStripMenuItem copyToolStripMenuItem;
    private ToolStripMenuItem pasteToolStripMenuItem;
    private ToolStripSeparator toolStripSeparator14;
    private ToolStripMenuItem selectAllToolStripMenuItem;
    private ToolStripMenuItem selectNoneToolStripMenuItem;
    private ToolStripMenuItem viewToolStripMenuItem;
    private ToolStripMenuItem zoomToolStripMenuItem;
    private ToolStripMenuItem x1ToolStripMenuItem;
    private ToolStripMenuItem x2ToolStripMenuItem;
    private ToolStripMenuItem x3ToolStripMenuItem;
    private ToolStripMenuItem x4ToolStripMenuItem;
    private ToolStripMenuItem x5ToolStripMenuItem;
    private ToolStripMenuItem x6ToolStripMenuItem;
    private ToolStripMenuItem showBoundingBoxesToolStripMenuItem;
    private ToolStripMenuItem toolStripMenuItem1;
    private ToolStripMenuItem toolStripMenuItem2;
    private ToolStripMenuItem setDescriptionToolStripMenuItem;
    private ToolStripMenuItem setBackgroundColorToolStripMenuItem;
    private ToolStripSeparator toolStripSeparator12;
    private ToolStripMenuItem mruTopLevel;
    private ToolStripMenuItem mruFile1;
    private ToolStripMenuItem mruFile2;
    private ToolStripMenuItem mruFile3;
    private ToolStripMenuItem mruFile4;
    private ToolStripMenuItem mruFile5;
    private ToolStripMenuItem gridlinesToolStripMenuItem;
    private ToolStripMenuItem showGToolStripMenuItem;
    private ToolStripMenuItem setGridSizeToolStripMenuItem;
    private ToolStripMenuItem toolStripMenuItem3;
    private ToolStripMenuItem setTemplateSizeToolStripMenuItem;
    private ToolStripMenuItem makeTransparentToolStripMenuItem;
    private ToolStripMenuItem setBackgroundImageToolStripMenuItem;
    private ToolStripMenuItem clearBackgroundImageToolStripMenuItem;
    private ToolStrip groupFunctionsToolStrip;
    private ToolStripButton bringToFrontToolStripButton;
    private ToolStripButton sendToBackToolStripButton;
    private ToolStripSeparator toolStripSeparator4;
    private ToolStripButton alignLeftToolStripButton;
    private ToolStripButton alignCenterToolStripButton;
    private ToolStripButton alignRightToolStripButton;
    private ToolStripSeparator toolStripSeparator5;
    private ToolStripButton alignTopToolStripButton;
    private ToolStripButton alignMiddleToolStripButton;
    private ToolStripButton alignBottomToolStripButton;
    private ToolStripSeparator toolStripSeparator6;
    private ToolStripButton sameWidthToolStripButton;
    private ToolStripButton sameHeightToolStripButton;
    private ToolStripSeparator toolStripSeparator9;
    private ToolStripButton horizSpaceEqualToolStripButton;
    private ToolStripButton horizSpaceIncreaseToolStripButton;
    private ToolStripButton horizSpaceDecreaseToolStripButton;
    private ToolStripButton horizSpaceRemoveToolStripButton;
    private ToolStripSeparator toolStripSeparator8;
    private ToolStripButton vertSpaceEqualToolStripButton;
    private ToolStripButton vertSpaceIncreaseToolStripButton;
    private ToolStripButton vertSpaceDecreaseToolStripButton;
    private ToolStripButton vertSpaceRemoveToolStripButton;
    private ToolStripMenuItem configureTemplateLayoutsToolStripMenuItem;
    private ToolStrip toolStrip1;
    private ToolStripButton newToolStripButton;
    private ToolStripButton openToolStripButton;
    private ToolStripButton saveToolStripButton;
    private ToolStripButton saveAlltoolStripButton;
    private ToolStripSeparator toolStripSeparator;
    private ToolStripButton cutToolStripButton;
    private ToolStripButton copyToolStripButton;
    private ToolStripButton pasteToolStripButton;
    private ToolStripSeparator toolStripSeparator1;
    private ToolStripButton undoToolStripButton;
    private ToolStripButton redoToolStripButton;
    private ToolStripSeparator toolStripSeparator3;
    private ToolStripButton zoomInToolStripButton;
    private ToolStripButton zoomOutToolStripButton;
    private ToolStripSeparator toolStripSeparator2;
    private ToolStripButton lockToolStripButton;
    private ToolStripButton groupToolStripButton;
    private ToolStripPanel toolStripPanel1;
    /// <summary>
    /// Index i holds the menu item for config key "mru" + (i + 1), so fillMruList and updateMruList
    /// must keep the same 1-to-5 numbering.
    /// </summary>
    private List<ToolStripMenuItem> mruMenu = new List<ToolStripMenuItem>();
    private ToolStripSeparator toolStripSeparator7;
    private ToolStripMenuItem activationToolStripMenuItem;
    private ToolStripStatusLabel toolStripStatusLabel1;

    /// <summary>
    /// Build order matters: InitializeComponent creates every control used below, and Properties
    /// must exist before SetTemplateSize writes its TemplateSize.
    /// </summary>
    public Form_Editor(ILicensingService licensingService, bool templateEditorOnlyMode = false)
    {
      InitializeComponent();
      _licensingService = licensingService;
      this.templateEditorOnlyMode = templateEditorOnlyMode;

      // dlc is the shared core object; it supplies the graphics outputs, the toolbox item list,
      // the config store and the data router given to each template.
      dlc = DisplayLinkCore.GetDisplayLinkCore();
      if (templateEditorOnlyMode)
      {
        configureTemplateLayoutsToolStripMenuItem.Visible = true;
        activationToolStripMenuItem.Visible = true;

        var v = new Version(FileVersionInfo.GetVersionInfo(Assembly.GetEntryAssembly().Location).FileVersion).ToString(3);
        Text = "Template Editor "+ v;

        SetToolStripStatusLabel1Text();
      }
      else
      {
        // Outside standalone mode there is no licence text, so the label is hidden rather than
        // left with its designer text.
        toolStripStatusLabel1.Visible = false;
      }
      Properties = new Form_Properties();
      // Changing fires before the grid writes a value and Changed after it, so the active document
      // gets SaveState first and a redraw and Modified flag afterwards.
      Properties.OnPropertyValueChanging += OnPropertyValueChanging;
      Properties.OnPropertyValueChanged += PropertyValueChanged;
      Properties.NeedMakeSameWidth += NeedMakeSameWidth;

      Toolbox = new Form_Toolbox();
      // The toolbox lists whatever item types the core reports; a click or double-click on one is
      // routed to the active document below.
      Toolbox.ToolboxItems = dlc.AvailableItems;

      Toolbox.OnItemClick += ToolboxItemClick;
      Toolbox.OnItemDoubleClick += ToolboxItemDoubleClick;

      // Fills tplWidth/tplHeight and the Set Template Size submenu; with no active output yet,
      // only the submenu is cleared and the size stays 0.
      SetTemplateSize();

      // Paste stays off until a cut or copy in this session turns it on; nothing turns it off
      // again.
      pasteToolStripButton.Enabled = false;
      mruMenu.Add(mruFile1);
      mruMenu.Add(mruFile2);
      mruMenu.Add(mruFile3);
      mruMenu.Add(mruFile4);
      mruMenu.Add(mruFile5);

      // Must follow the five Add calls, because fillMruList indexes mruMenu[0] to mruMenu[4].
      fillMruList();
      // Removing and adding toolStrip2 again moves it to the end of the panel's control
      // collection.
      toolStripPanel1.Controls.Remove(toolStrip2);
      toolStripPanel1.Controls.Add(toolStrip2);
      toolStrip1.Location = new Point(3, 0);
      // Mono's tool strip panel fills its rows in TabIndex order, so toolStrip1 goes first. Each
      // strip takes its preferred width before the first layout, which otherwise leaves it where
      // it first stood.
      toolStrip1.TabIndex = 6;
      foreach (ToolStrip toolStrip in new[] { toolStrip1, toolStrip2, groupFunctionsToolStrip })
      {
        toolStrip.Width = toolStrip.PreferredSize.Width;
      }
    }

    /// <summary>
    /// Status text by activation state: Unknown leaves the label as it is, Licensed shows
    /// organisation and expiry, Trial shows days left in red, and any other state shows only the
    /// organisation.
    /// </summary>
    private void SetToolStripStatusLabel1Text()
    {
      // In the light edition no licence text is set at all.
      if (DisplayLinkCore.IsLight) return;
      switch (_licensingService?.ActivationState)
      {
        case ActivationState.Unknown:
          break;

        case ActivationState.Licensed:
          // new TimeSpan(90, 0, 0) is 90 hours, so the red expiry warning appears once fewer than
          // 90 hours remain.
          if (_licensingService.BaseFeatureExpirationDate - DateTime.Now < new TimeSpan(90, 0, 0))
          {
            toolStripStatusLabel1.ForeColor = Color.Red;
            // "%d" formats the TimeSpan's whole days: 60 hours left prints "Expires in: 2 day(s)".
            toolStripStatusLabel1.Text = string.Format("Licensed to: {0} (Expires in: {1:%d} day(s))",
              _licensingService.OrganizationName, _licensingService.BaseFeatureExpirationDate - DateTime.Now);
          }
          else if(_licensingService.BaseFeatureExpirationDate == null)
          {
            toolStripStatusLabel1.ForeColor = Color.Black;
            toolStripStatusLabel1.Text = "Licensed to: " + _licensingService.OrganizationName + " (Expires: NEVER)";
          }
          else
          {
            toolStripStatusLabel1.ForeColor = Color.Black;
            // "{1:d}" prints the expiry date in the current culture's short date format.
            toolStripStatusLabel1.Text = string.Format("Licensed to: {0} (Expires: {1:d})", _licensingService.OrganizationName,  _licensingService.BaseFeatureExpirationDate);
          }
          break;

        case ActivationState.Trial:
          toolStripStatusLabel1.ForeColor = Color.Red;
          toolStripStatusLabel1.Text = string.Format("Trial Mode ends in: {0} Day(s)", _licensingService.TrialPeriodDaysRemaining);
          break;
        default:
          toolStripStatusLabel1.Text = "Licensed to: " + _licensingService?.OrganizationName;
          break;
      }
    }

    /// <summary>
    /// Raised by the property grid; forwards to the active document without a null check, so it
    /// relies on a document being open while the grid is in use.
    /// </summary>
    private void NeedMakeSameWidth(object sender, EventArgs e)
    {
      currentDocument.MakeItemsSameWidth();
    }

    /// <summary>
    /// base.OnLoad raises Load first, so EditorForm_Load has already docked the toolbox and
    /// property grid when the layout dialog opens.
    /// </summary>
    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);

      // With no graphics output there is no template size, so the user is sent to the layout
      // dialog before anything else runs.
      if (dlc.ActiveGraphicsOutputs.Count == 0)
      {
        OpenConfigureTemplateLayouts();
        // No layout was entered: the editor is closing.
        if (dlc.ActiveGraphicsOutputs.Count == 0) return;
      }

      if (templateEditorOnlyMode)
      {
        // The update check makes network calls and sleeps, so it runs on a thread-pool task to
        // keep the window responsive.
        Task.Factory.StartNew(CheckForUpdate);

        // Shown on each start until the user picks the second button; the code treats
        // DialogResult.No as "don't warn again" and stores that flag in the config.
        if (!dlc.Config.GetValue("RememberedQuestions", "AlreadyAskedAboutVersion462", false) &&
            MyMessageBox.ShowDialog("This version of Template Editor creates templates that are compatible with DisplayLink Plus v4.6.2 and higher.\n" +
                                    "Please make sure your installation of DL+ is up to date.\n" +
                                    "Visit lanvitia.com/dlplus for the latest downloads.", "Check your DL+ Version", "Thanks!",
                "Thanks, don't warn me again.", string.Empty) == DialogResult.No)
        {
          dlc.Config.SetValue("RememberedQuestions", "AlreadyAskedAboutVersion462", true);
        }
      }
    }

    private void CheckForUpdate()
    {
      // DefaultCachePolicy applies to every WebRequest in the process, so later requests also
      // bypass the cache.
      WebRequest.DefaultCachePolicy = new RequestCachePolicy(RequestCacheLevel.NoCacheNoStore);
      // Each availability probe ends the check quietly on failure; the half-second sleeps only
      // pause between the steps.
      if (AutomaticUpdateCheck.IsInternetConnected())
      {
        Thread.Sleep(500);
      }
      else return;

      if (AutomaticUpdateCheck.IsUpdateServerAvailable())
      {
        Thread.Sleep(500);
      }
      else return;

      // The running version comes from the entry assembly's file version, the same source the
      // window title uses.
      var fvi = System.Diagnostics.FileVersionInfo.GetVersionInfo(Assembly.GetEntryAssembly().Location);
      _currentVersion = new Version(fvi.FileVersion);
      if (Debugger.IsAttached)
      {
        // Under a debugger the version is taken two builds lower, so a latest release equal to the
        // running build still counts as newer and the download path can be exercised.
        _currentVersion = new Version(_currentVersion.Major, _currentVersion.Minor, _currentVersion.Build - 2);
      }

      // Check for updates
      if (AutomaticUpdateCheck.GetLatestVersion(_productName) > _currentVersion)
      {
        // New Version Available
        _downloadString = AutomaticUpdateCheck.GetLatestDownload(_productName, UpdateType.Full);
        // This MessageBox is shown from the worker thread, so it has no owner window and can
        // appear behind the editor.
        if (MessageBox.Show("A new version of TemplateEditor is available." + Environment.NewLine + Environment.NewLine +
                    "Would you like to download new version now?", "Download now?", MessageBoxButtons.YesNo) == DialogResult.Yes)
        {
          // A new WebClient is made per accepted offer; the progress handler is empty, so only
          // completion is acted on.
          _webClient = new WebClient();
          _webClient.DownloadProgressChanged += _webClient_DownloadProgressChanged;
          _webClient.DownloadFileCompleted += _webClient_DownloadFileCompleted;
          _webClient.CachePolicy = new RequestCachePolicy(RequestCacheLevel.NoCacheNoStore);
          var dlg = new SaveFileDialog();
          // Starts in the user's Downloads folder, with the file name taken from the last segment
          // of the download URL's path.
          dlg.InitialDirectory = GetDownloadsPath();
          var uri = new Uri(_downloadString);
          dlg.FileName = Path.GetFileName(uri.LocalPath);

          // The save dialog must belong to the UI thread, so it is shown through Invoke with the
          // editor as owner and its result is unboxed back to DialogResult.
          if ((DialogResult)Invoke(new Func<DialogResult>(() => dlg.ShowDialog(this))) == DialogResult.OK)
          {
            _fileSaveLocation = dlg.FileName;
            // Returns at once; DownloadFileCompleted runs when the file is written or the transfer
            // fails.
            _webClient.DownloadFileAsync(uri, _fileSaveLocation);
          }
        }
      }
    }

    /// <summary>
    /// On success the user may launch the downloaded file and the editor closes; on failure the
    /// error text is shown and the editor stays open.
    /// </summary>
    void _webClient_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
    {
      if (e.Error == null)
      {
        if (MessageBox.Show("Download Complete. Install new version now?", "Install now?", MessageBoxButtons.YesNo) == DialogResult.Yes)
        {
          var process = new Process()
          {
            StartInfo =
                 {
                     FileName = _fileSaveLocation,
                 }
          };
          // Starts the downloaded file through the shell, so an installer runs as a separate
          // process.
          process.Start();
          // The download was started by the update check in the background, so this runs on
          // another thread, and the editor is closed on its own thread.
          Invoke(new Action(Close));
        }
      }
      else
      {
        // e.Error.Message carries the WebClient's reason, for example a network or file-access
        // error.
        MessageBox.Show("The new version could not be downloaded." + Environment.NewLine + Environment.NewLine + e.Error.Message, "Download failed");
      }
    }

    void _webClient_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
    {
    }

    /// <summary>
    /// Returns the Downloads folder: through the shell's known-folder API on Windows 6.0 and later,
    /// otherwise as a sibling of the Personal folder.
    /// </summary>
    static string GetDownloadsPath()
    {
      IntPtr pathPtr;
      if (Environment.OSVersion.Version.Major >= 6) // Vista or higher
      {
        // An HRESULT of 0 (S_OK) means pathPtr holds a shell-allocated string; any other result
        // falls through to the fallback path.
        int hr = NativeMethods.SHGetKnownFolderPath(ref NativeMethods.FolderDownloads, 0, IntPtr.Zero, out pathPtr);
        if (hr == 0)
        {
          string path = Marshal.PtrToStringUni(pathPtr);
          // The string is copied into managed memory first, then the native buffer is released
          // with FreeCoTaskMem, which the known-folder API requires.
          Marshal.FreeCoTaskMem(pathPtr);
          return path;
        }
      }
      // Fallback: the parent of the Personal folder plus "Downloads", so a Documents folder inside
      // a user profile yields that profile's Downloads folder.
      return Path.Combine(Path.GetDirectoryName(Environment.GetFolderPath(Environment.SpecialFolder.Personal)), "Downloads");
    }

    /// <summary>
    /// Rebuilds the Set Template Size submenu from the current outputs each time; Clear comes first
    /// so a later call after the layouts change does not repeat entries.
    /// </summary>
    public void SetTemplateSize()
    {
      if (dlc.ActiveGraphicsOutputs.Count > 0)
      {
        tplWidth = dlc.ActiveGraphicsOutputs[0].DisplaySize.Width;
        tplHeight = dlc.ActiveGraphicsOutputs[0].DisplaySize.Height;
        Properties.TemplateSize = new Size(tplWidth, tplHeight);
      }

      setTemplateSizeToolStripMenuItem.DropDownItems.Clear();
      for (int i = 0; i < dlc.ActiveGraphicsOutputs.Count; i++)
      {
        var gom = dlc.ActiveGraphicsOutputs[i];
        var tsmi = new ToolStripMenuItem(string.Format("{0} [{1}x{2}]", gom.Name, gom.DisplaySize.Width, gom.DisplaySize.Height));
        // The output's index is stored in Tag so tsmi_Click can look up the same output's size.
        tsmi.Tag = i;
        tsmi.Click += tsmi_Click;
        setTemplateSizeToolStripMenuItem.DropDownItems.Add(tsmi);
      }
    }

    /// <summary>
    /// Lets the active document save its state while the property still holds its old value.
    /// </summary>
    private void OnPropertyValueChanging(object sender, PropertyChangingEventArgs propertyChangingEventArgs)
    {
      if (currentDocument != null) currentDocument.SaveState();
    }

    /// <summary>
    /// Resizes only the active template, to the size of the output whose index is in the clicked
    /// item's Tag.
    /// </summary>
    private void tsmi_Click(object sender, EventArgs e)
    {
      if (currentDocument != null)
      {
        var size = dlc.ActiveGraphicsOutputs[(int)(sender as ToolStripMenuItem).Tag].DisplaySize;
        currentDocument.TemplateSize = size;
      }
    }

    /// <summary>
    /// Docks both tool windows into the dock panel when the form loads.
    /// </summary>
    private void EditorForm_Load(object sender, EventArgs e)
    {
      Toolbox.Show(dockPanel1);
      Properties.Show(dockPanel1);
    }

    /// <summary>
    /// Reads keys mru1 to mru5; an empty value hides that slot, and the top menu is enabled only if
    /// at least one slot holds a path.
    /// </summary>
    private void fillMruList()
    {
      var noFiles = true;
      for (int i = 1; i <= 5; i++)
      {
        var fn = dlc.Config.GetValue("Editor", "mru" + i, string.Empty);
        if (fn == string.Empty) mruMenu[i - 1].Visible = false;
        else
        {
          // we have files
          mruMenu[i - 1].Text = string.Format("&{0} {1}", i, Path.GetFileName(fn));
          // The full path goes in Tag for mruFile1_Click, while the visible text shows only the
          // file name after an "&n" access key.
          mruMenu[i - 1].Tag = fn;
          mruMenu[i - 1].Visible = true;
          noFiles = false;
        }
      }
      if (noFiles)
      {
        mruTopLevel.Enabled = false;
      }
      else mruTopLevel.Enabled = true;
    }

    /// <summary>
    /// Moves fileToAdd to mru1 and shifts the older entries down until its old slot is reached.
    /// With A,B,C,D,E and C added: mru1=C, mru2=A, mru3=B, then C is found and the loop stops,
    /// giving C,A,B,D,E. A new path F shifts all five and E falls off.
    /// </summary>
    private void updateMruList(string fileToAdd)
    {
      // first add this to the list
      string toAdd = fileToAdd;

      for (int i = 1; i <= 5; i++)
      {
        var fn = dlc.Config.GetValue("Editor", "mru" + i, string.Empty);
        dlc.Config.SetValue("Editor", "mru" + i, toAdd);
        // Stopping where the file was already listed means the same path never appears twice.
        if (fileToAdd == fn) break;
        toAdd = fn;
      }
      fillMruList();
    }

    /// <summary>
    /// Moves the undo/redo subscription from the old active document to the new one, so only the
    /// visible template drives those buttons.
    /// </summary>
    private void dockPanel1_ActiveDocumentChanged(object sender, EventArgs e)
    {
      // Hook onto the property changed event of the new document
      if (currentDocument != null) currentDocument.PropertyChanged -= CurrentDocumentOnPropertyChanged;
      // The as-cast gives null when the active content is not a template, or there is none, which
      // turns the commands off.
      currentDocument = dockPanel1.ActiveDocument as Form_Template;
      if (currentDocument != null)
      {
        currentDocument.PropertyChanged += CurrentDocumentOnPropertyChanged;
        // Mono raises no Activated for a docked form, so the new document shows its selection here.
        currentDocument.Form_Template_Activated(this, EventArgs.Empty);

        // update undo/redo ui
        undoToolStripButton.Enabled = currentDocument.CanUndo();
        redoToolStripButton.Enabled = currentDocument.CanRedo();
        undoToolStripMenuItem.Enabled = currentDocument.CanUndo();
        redoToolStripMenuItem.Enabled = currentDocument.CanRedo();
      }
    }

    /// <summary>
    /// Only the "UndoRedo" property name refreshes the buttons; other notifications from the
    /// document are ignored here.
    /// </summary>
    private void CurrentDocumentOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
    {
      if (propertyChangedEventArgs.PropertyName == "UndoRedo")
      {
        // update undo/redo ui
        undoToolStripButton.Enabled = currentDocument.CanUndo();
        redoToolStripButton.Enabled = currentDocument.CanRedo();
        undoToolStripMenuItem.Enabled = currentDocument.CanUndo();
        redoToolStripMenuItem.Enabled = currentDocument.CanRedo();
      }
    }

    /// <summary>
    /// ZoomChanged refreshes the zoom buttons and menu checks from the document's resulting
    /// ZoomFactor.
    /// </summary>
    private void zoomInToolStripButton_Click(object sender, EventArgs e)
    {
      if (currentDocument != null) currentDocument.ZoomFactor++;
      ZoomChanged(null, null);
    }

    private void zoomOutToolStripButton_Click(object sender, EventArgs e)
    {
      if (currentDocument != null) currentDocument.ZoomFactor--;
      ZoomChanged(null, null);
    }

    private void cutToolStripButton_Click(object sender, EventArgs e)
    {
      if (currentDocument != null) currentDocument.CutItems();
      // Paste is enabled even when no document was open to copy from.
      pasteToolStripButton.Enabled = true;
    }

    private void copyToolStripButton_Click(object sender, EventArgs e)
    {
      if (currentDocument != null) currentDocument.CopyItems();
      pasteToolStripButton.Enabled = true;
    }

    private void pasteToolStripButton_Click(object sender, EventArgs e)
    {
      if (currentDocument != null) currentDocument.PasteItems();
    }

    /// <summary>
    /// Creates an untitled template at the size of the first output and docks it as a new tab.
    /// </summary>
    public void NewTemplate()
    {
      currentNewTemplate++;
      // Without a known template size no template is made, though the counter has already moved
      // on.
      if (tplWidth == 0 || tplHeight == 0) return;

      var tpl = new Form_Template(tplWidth, tplHeight);
      // The core object is the template's data router.
      tpl.DataRouter = dlc;

      tpl.Text = string.Format("NewTemplate{0}.tpl", currentNewTemplate);
      // Integer division picks the whole zoom that fits beside the two panels: with a 2000-pixel
      // form, 500 pixels of panels and a 480-pixel template, (2000 - 500) / 480 = 3.
      tpl.ZoomFactor = (Width - (Properties.Width + Toolbox.Width))/tplWidth;
      tpl.OnSelectedObjectsChanged += SelectedObjectsChanged;
      tpl.OnZoomChanged += ZoomChanged;
      tpl.Show(dockPanel1);
      ZoomChanged(null, null);
    }

    private void newToolStripMenuItem_Click(object sender, EventArgs e)
    {
      NewTemplate();
    }

    /// <summary>
    /// Finds an open tab by exact comparison of its template Filename with the given path; returns
    /// null if none match.
    /// </summary>
    private IDockContent FindDocument(string text)
    {
      foreach (IDockContent content in dockPanel1.Documents)
      {
        if ((content as Form_Template)?.Filename == text) return content;
      }
      return null;
    }

    /// <summary>
    /// A path that is already open just brings its tab forward; otherwise a template is loaded and
    /// docked, or nothing happens if OpenTemplate returns false.
    /// </summary>
    public void OpenTemplate(string templateFilename)
    {
      string filename = Path.GetFileName(templateFilename);

      IDockContent doc = FindDocument(templateFilename);
      if (doc != null)
      {
        doc.DockHandler.Show();
        return;
      }

      // Created at the current output size before loading; the loaded file can then set its own
      // content.
      Form_Template tpl = new Form_Template(tplWidth, tplHeight);
      if (tpl.OpenTemplate(templateFilename))
      {
        tpl.DataRouter = dlc;

        tpl.Text = filename;
        tpl.ZoomFactor = 3; // assume 3x for now (7.5" display is 960x608
        tpl.OnSelectedObjectsChanged += SelectedObjectsChanged;
        tpl.OnZoomChanged += ZoomChanged;
        tpl.Show(dockPanel1);
        ZoomChanged(null, null);

        // A loaded template that still reports IsNewTemplate is left out of the recent-files list.
        if (!tpl.IsNewTemplate) updateMruList(templateFilename);
      }
    }

    private void openToolStripButton_Click(object sender, EventArgs e)
    {
      OpenFileDialog dlg = new OpenFileDialog();
      dlg.Filter = "Template Files (*.tpl)|*.tpl";
      dlg.Title = "Open Template...";
      dlg.Multiselect = false;
      dlg.RestoreDirectory = true;
      if (dlg.ShowDialog() == DialogResult.OK)
        OpenTemplate(dlg.FileName);
    }

    /// <summary>
    /// Asks for a path, starting in the "DisplayLink Library" folder under the user's documents,
    /// sets it on the template and saves there; returns that path, or null if the dialog is
    /// cancelled.
    /// </summary>
    private string saveAs(Form_Template tpl)
    {
      var dlg = new SaveFileDialog();
      dlg.Filter = "Template Files (*.tpl)|*.tpl";
      dlg.Title = "Save Template As...";
      dlg.AddExtension = true;
      dlg.RestoreDirectory = true;
      dlg.InitialDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "DisplayLink Library");
      if (dlg.ShowDialog() == DialogResult.OK)
      {
        tpl.Filename = dlg.FileName;
        tpl.SaveTemplate(tpl.Filename);
        return dlg.FileName;
      }
      return null;
    }

    /// <summary>
    /// New templates go through Save As and reach the recent list only if the user picks a path;
    /// saved templates are written to their existing file and moved to the top of the list.
    /// </summary>
    private void saveToolStripButton_Click(object sender, EventArgs e)
    {
      if (currentDocument != null)
      {
        if (currentDocument.IsNewTemplate)
        {
          string fileSaved = saveAs(currentDocument);
          if (fileSaved != null) updateMruList(fileSaved);
        }
        else
        {
          currentDocument.SaveTemplate(currentDocument.Filename);
          updateMruList(currentDocument.Filename);
        }
      }
    }

    /// <summary>
    /// Every untitled template prompts for a path; already saved templates are written only when
    /// Modified is set.
    /// </summary>
    private void saveAlltoolStripButton_Click(object sender, EventArgs e)
    {
      foreach (IDockContent doc in dockPanel1.Documents)
      {
        Form_Template tpl = doc as Form_Template;
        if (tpl.IsNewTemplate)
        {
          string fileSaved = saveAs(tpl);
          if (fileSaved != null) updateMruList(fileSaved);
        }
        else if (tpl.Modified)
        {
          tpl.SaveTemplate(tpl.Filename);
          updateMruList(tpl.Filename);
        }
      }
    }

    private void bringToFrontToolStripButton_Click(object sender, EventArgs e)
    {
      if (currentDocument != null) currentDocument.BringItemsToFront();
    }

    private void sendToBackToolStripButton_Click(object sender, EventArgs e)
    {
      if (currentDocument != null) currentDocument.SendItemsToBack();
    }

    private void alignLeftToolStripButton_Click(object sender, EventArgs e)
    {
      if (currentDocument != null) currentDocument.AlignItemsLeft();
    }

    private void alignCenterToolStripButton_Click(object sender, EventArgs e)
    {
      if (currentDocument != null) currentDocument.AlignItemsCenter();
    }

    private void alignRightToolStripButton_Click(object sender, EventArgs e)
    {
      if (currentDocument != null) currentDocument.AlignItemsRight();
    }

    private void alignTopToolStripButton_Click(object sender, EventArgs e)
    {
      if (currentDocument != null) currentDocument.AlignItemsTop();
    }

    private void alignMiddleToolStripButton_Click(object sender, EventArgs e)
    {
      if (currentDocument != null) currentDocument.AlignItemsMiddle();
    }

    private void alignBottomToolStripButton_Click(object sender, EventArgs e)
    {
      if (currentDocument != null) currentDocument.AlignItemsBottom();
    }

    private void centerHorizToolStripButton_Click(object sender, EventArgs e)
    {
      if (currentDocument != null) currentDocument.CenterItemsHorizontal();
    }

    private void centerVertToolStripButton_Click(object sender, EventArgs e)
    {
      if (currentDocument != null) currentDocument.CenterItemsVertical();
    }

    private void sameWidthToolStripButton_Click(object sender, EventArgs e)
    {
      if (currentDocument != null) currentDocument.MakeItemsSameWidth();
    }

    private void sameHeightToolStripButton_Click(object sender, EventArgs e)
    {
      if (currentDocument != null) currentDocument.MakeItemsSameHeight();
    }

    /// <summary>
    /// Zoom In is disabled at MAX_ZOOM and Zoom Out at 1, and the zoom menu entry whose Tag equals
    /// the current factor is checked.
    /// </summary>
    private void ZoomChanged(object sender, EventArgs e)
    {
      if (currentDocument != null)
      {
        if (currentDocument.ZoomFactor == Form_Template.MAX_ZOOM)
        {
          zoomInToolStripButton.Enabled = false;
          zoomOutToolStripButton.Enabled = true;
        }
        else if (currentDocument.ZoomFactor == 1)
        {
          zoomInToolStripButton.Enabled = true;
          zoomOutToolStripButton.Enabled = false;
        }
        else
        {
          zoomInToolStripButton.Enabled = true;
          zoomOutToolStripButton.Enabled = true;
        }

        // The loop reads the first MAX_ZOOM entries of the zoom drop-down, whose Tags are "1" to
        // "6" in order, so that menu must hold at least MAX_ZOOM entries.
        for (int i = 0; i < Form_Template.MAX_ZOOM; i++)
        {
          if (Convert.ToInt32(zoomToolStripMenuItem.DropDownItems[i].Tag) == currentDocument.ZoomFactor)
            (zoomToolStripMenuItem.DropDownItems[i] as ToolStripMenuItem).Checked = true;
          else
            (zoomToolStripMenuItem.DropDownItems[i] as ToolStripMenuItem).Checked = false;
        }
      }
    }

    /// <summary>
    /// Selection events from the active template fill the property grid; events from any other
    /// template clear it. Both cases then refresh the toolbar state.
    /// </summary>
    private void SelectedObjectsChanged(object sender, SelectedObjectsChangedEventArgs e)
    {
      if (sender == currentDocument)
      {
        //Editor interface event called, update everything
        Properties.SelectedObjects = e.SelectedObjects;
        Properties.UsedColors = currentDocument.UsedColors;

        // set focus to Name property of textbox
        if (e.SelectedObjects != null)
        {
          // One plain text item (a TextTemplateItem that is not a DataTextTemplateItem) gets its
          // text field focused in the grid; other selections leave focus alone.
          if (e.SelectedObjects.Length == 1 && e.SelectedObjects[0] is TextTemplateItem && !(e.SelectedObjects[0] is DataTextTemplateItem))
          {
            Properties.FocusTextBox();
          }
        }
      }
      else
      {
        Properties.SelectedObjects = new object[] { };
      }
      SetToolStripItems(e.SelectedObjects);
    }

    private void SetToolStripItems(object[] selectedObjects)
    {
      // With no document the ?? keeps the menu's current check, so the bounding-box item does not
      // flip.
      showBoundingBoxesToolStripMenuItem.Checked = currentDocument?.DrawWithBoundingBox ?? showBoundingBoxesToolStripMenuItem.Checked;
      // Called before the switches below because it also resets the Lock/Unlock text; its result
      // says whether any selected item is locked.
      bool anyLockedItems = UpdateLockButton();
      int numSelected = selectedObjects != null ? selectedObjects.Count() : 0;
      // Copy and Lock work for any selection, but a single locked item disables cut, ordering,
      // centering and all multi-item layout actions.
      if (numSelected > 0)
      {
        copyToolStripButton.Enabled = true;
        lockToolStripButton.Enabled = true;
        if (anyLockedItems)
        {
          cutToolStripButton.Enabled = false;
          centerHorizToolStripButton.Enabled = false;
          centerVertToolStripButton.Enabled = false;
          bringToFrontToolStripButton.Enabled = false;
          sendToBackToolStripButton.Enabled = false;
          groupToolStripButton.Enabled = false;

          alignLeftToolStripButton.Enabled = false;
          alignCenterToolStripButton.Enabled = false;
          alignRightToolStripButton.Enabled = false;
          alignTopToolStripButton.Enabled = false;
          alignMiddleToolStripButton.Enabled = false;
          alignBottomToolStripButton.Enabled = false;
          sameHeightToolStripButton.Enabled = false;
          sameWidthToolStripButton.Enabled = false;

          horizSpaceEqualToolStripButton.Enabled = false;
          horizSpaceIncreaseToolStripButton.Enabled = false;
          horizSpaceDecreaseToolStripButton.Enabled = false;
          horizSpaceRemoveToolStripButton.Enabled = false;
          vertSpaceEqualToolStripButton.Enabled = false;
          vertSpaceIncreaseToolStripButton.Enabled = false;
          vertSpaceDecreaseToolStripButton.Enabled = false;
          vertSpaceRemoveToolStripButton.Enabled = false;
        }
        else
        {
          cutToolStripButton.Enabled = true;
          centerHorizToolStripButton.Enabled = true;
          centerVertToolStripButton.Enabled = true;
          bringToFrontToolStripButton.Enabled = true;
          sendToBackToolStripButton.Enabled = true;
          // Grouping, aligning, equal sizing and spacing need at least two unlocked items: with
          // one selected these stay off, with two or more they turn on.
          groupToolStripButton.Enabled = (numSelected > 1);

          alignLeftToolStripButton.Enabled = (numSelected > 1);
          alignCenterToolStripButton.Enabled = (numSelected > 1);
          alignRightToolStripButton.Enabled = (numSelected > 1);
          alignTopToolStripButton.Enabled = (numSelected > 1);
          alignMiddleToolStripButton.Enabled = (numSelected > 1);
          alignBottomToolStripButton.Enabled = (numSelected > 1);
          sameHeightToolStripButton.Enabled = (numSelected > 1);
          sameWidthToolStripButton.Enabled = (numSelected > 1);

          horizSpaceEqualToolStripButton.Enabled = (numSelected > 1);
          horizSpaceIncreaseToolStripButton.Enabled = (numSelected > 1);
          horizSpaceDecreaseToolStripButton.Enabled = (numSelected > 1);
          horizSpaceRemoveToolStripButton.Enabled = (numSelected > 1);
          vertSpaceEqualToolStripButton.Enabled = (numSelected > 1);
          vertSpaceIncreaseToolStripButton.Enabled = (numSelected > 1);
          vertSpaceDecreaseToolStripButton.Enabled = (numSelected > 1);
          vertSpaceRemoveToolStripButton.Enabled = (numSelected > 1);
        }
      }
      else
      {
        cutToolStripButton.Enabled = false;
        copyToolStripButton.Enabled = false;
        lockToolStripButton.Enabled = false;
        groupToolStripButton.Enabled = false;

        alignLeftToolStripButton.Enabled = false;
        alignCenterToolStripButton.Enabled = false;
        alignRightToolStripButton.Enabled = false;
        alignTopToolStripButton.Enabled = false;
        alignMiddleToolStripButton.Enabled = false;
        alignBottomToolStripButton.Enabled = false;
        sameHeightToolStripButton.Enabled = false;
        sameWidthToolStripButton.Enabled = false;

        centerHorizToolStripButton.Enabled = false;
        centerVertToolStripButton.Enabled = false;
        bringToFrontToolStripButton.Enabled = false;
        sendToBackToolStripButton.Enabled = false;

        horizSpaceEqualToolStripButton.Enabled = false;
        horizSpaceIncreaseToolStripButton.Enabled = false;
        horizSpaceDecreaseToolStripButton.Enabled = false;
        horizSpaceRemoveToolStripButton.Enabled = false;

        vertSpaceEqualToolStripButton.Enabled = false;
        vertSpaceIncreaseToolStripButton.Enabled = false;
        vertSpaceDecreaseToolStripButton.Enabled = false;
        vertSpaceRemoveToolStripButton.Enabled = false;
      }
    }

    /// <summary>
    /// Counts the TemplateItems in the grid's selection. Three items with one locked read "Lock"
    /// and return true; all locked read "Unlock"; an empty selection reads "Unlock" and returns
    /// false.
    /// </summary>
    private bool UpdateLockButton()
    {
      var templateItems = Properties?.SelectedObjects?.Where(o => o is TemplateItem).ToArray();
      int numLocked = templateItems?.Count(o => ((TemplateItem)o).Locked) ?? 0;
      int numUnlocked = (templateItems?.Count() ?? 0) - numLocked;
      lockToolStripButton.Text = numUnlocked > 0 ? "Lock" : "Unlock";
      return numLocked > 0;
    }

    /// <summary>
    /// After a grid edit the document is redrawn, marked modified, and the grid's used-colour list
    /// is refreshed from it.
    /// </summary>
    private void PropertyValueChanged(object sender, PropertyValueChangedEventArgs e)
    {
      if (currentDocument != null)
      {
        currentDocument.DrawTemplate();
        currentDocument.Modified = true;
        Properties.UsedColors = currentDocument.UsedColors;
      }
    }

    /// <summary>
    /// A single click only arms placement; the document places the item on its next canvas click.
    /// </summary>
    private void ToolboxItemClick(object sender, EventArgs e)
    {
      if (currentDocument != null) currentDocument.ClickAndPlaceEnabled = true;
    }

    private void ToolboxItemDoubleClick(object sender, EventArgs e)
    {
      if (currentDocument != null)
      {
        var type = Toolbox.SelectedItem.Tag as ToolboxType;
        // A double-click adds the selected toolbox type at fixed point (10, 10) at once.
        currentDocument.AddItemsFromClickOrDrag(type, new Point(10, 10));
      }
    }

    private void lockToolStripButton_Click(object sender, EventArgs e)
    {
      if (currentDocument != null)
      {
        // Lock state is toggled first, then the toolbar and grid are refreshed from the same
        // selection so the button text and enabled states match.
        currentDocument.LockUnlockItems();
        SetToolStripItems(Properties.SelectedObjects);
        Properties.RefreshPropertyGrid();
      }
    }

    /// <summary>
    /// KeyPreview is on, so this sees keys before focused controls; F1 opens the help topic, and
    /// other keys go to the active document.
    /// </summary>
    private void Form_Editor_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.KeyCode == Keys.F1)
      {
        Help.ShowHelp(this, "DisplayLink.chm", HelpNavigator.Topic, @"html\hs40.htm");
        return;
      }

      if (currentDocument != null) currentDocument.Form1_KeyDown(sender, e);
    }

    /// <summary>
    /// Returning false for the arrow keys stops the form from using them to move focus, so they
    /// stay available to the key handlers.
    /// </summary>
    protected override bool ProcessDialogKey(Keys keyData)
    {
      switch (keyData)
      {
        case Keys.Left:
        case Keys.Right:
        case Keys.Up:
        case Keys.Down:
          return false;

        default:
          return base.ProcessDialogKey(keyData);
      }
    }

    private void selectAllToolStripMenuItem_Click(object sender, EventArgs e)
    {
      if (currentDocument != null) currentDocument.SelectAll();
    }

    private void selectNoneToolStripMenuItem_Click(object sender, EventArgs e)
    {
      if (currentDocument != null) currentDocument.SelectNone();
    }

    /// <summary>
    /// Flips the active document's bounding-box flag and sets the clicked menu item's check to
    /// match; with no document nothing changes.
    /// </summary>
    private void showBoundingBoxesToolStripMenuItem_Click(object sender, EventArgs e)
    {
      if (currentDocument != null)
      {
        if (currentDocument.DrawWithBoundingBox)
        {
          currentDocument.DrawWithBoundingBox = false;
          (sender as ToolStripMenuItem).Checked = false;
        }
        else
        {
          currentDocument.DrawWithBoundingBox = true;
          (sender as ToolStripMenuItem).Checked = true;
        }
      }
    }

    /// <summary>
    /// Asks each template from the last to the first; unmodified ones close without a prompt.
    /// Cancel on any prompt returns false at once and leaves the rest open, while those already
    /// handled stay closed.
    /// </summary>
    private bool CloseAllDocuments()
    {
      // A snapshot is taken because ForceClose changes dockPanel1.Documents during the loop.
      var docs = dockPanel1.Documents.ToArray();
      for (int x = docs.Count() - 1; x >= 0; x--)
      {
        if (docs[x] != null)
        {
          var content = docs[x];
          DialogResult result = (content as Form_Template).Modified ? (content as Form_Template).CloseTemplate() : DialogResult.No;
          if (result == DialogResult.Cancel)
          {
            return false;
          }
          else (content as Form_Template).ForceClose();
        }
      }
      return true;
    }
    /// <summary>
    /// Closing first closes every template. In standalone mode the form then closes; otherwise it
    /// is hidden and the object survives, and a cancelled prompt cancels the close.
    /// </summary>
    protected override void OnFormClosing(FormClosingEventArgs e)
    {
      if (CloseAllDocuments())
      {
        if (!templateEditorOnlyMode)
        {
          e.Cancel = true;
          Hide();
          return;
        }
      }
      else
      {
        e.Cancel = true;
      }

      // base.OnFormClosing, which raises FormClosing, is reached only when the form is really
      // closing or the close was cancelled by a template.
      base.OnFormClosing(e);
    }

    private void saveAsToolStripMenuItem_Click(object sender, EventArgs e)
    {
      if (currentDocument != null) saveAs(currentDocument);
    }

    /// <summary>
    /// Each zoom entry holds its factor as a string Tag, so "3" sets zoom 3; the buttons and checks
    /// are then refreshed.
    /// </summary>
    private void zoomToolStripMenuItem_Click(object sender, EventArgs e)
    {
      if (currentDocument != null)
        currentDocument.ZoomFactor = Convert.ToInt32((sender as ToolStripMenuItem).Tag);
      ZoomChanged(null, null);
    }



    /// <summary>
    /// This override does not call base.OnFormClosed, so FormClosed event handlers attached to this
    /// form are not raised.
    /// </summary>
    protected override void OnFormClosed(FormClosedEventArgs e)
    {
    }

    private void setDescriptionToolStripMenuItem_Click(object sender, EventArgs e)
    {
      if (currentDocument == null) return;
      // The dialog starts with the current description, and the text is written back only on OK.
      TextEntryDialog dlg = new TextEntryDialog("Set Description", "Enter Description: ", "");
      dlg.TextBox = currentDocument.Description;
      if (dlg.ShowDialog() == DialogResult.OK) currentDocument.Description = dlg.TextBox;
    }

    private void setBackgroundColorToolStripMenuItem_Click(object sender, EventArgs e)
    {
      if (currentDocument == null) return;
      System.Windows.Forms.ColorDialog dlg = new ColorDialog();
      dlg.AnyColor = true;
      dlg.FullOpen = true;
      dlg.Color = currentDocument.BackgroundColor;
      if (dlg.ShowDialog() == DialogResult.OK)
      {
        // A chosen colour replacing Transparent is forced to alpha 255, so leaving transparency
        // always gives an opaque background.
        if (currentDocument.BackgroundColor == Color.Transparent)
          currentDocument.BackgroundColor = Color.FromArgb(255, dlg.Color);
        else
          currentDocument.BackgroundColor = dlg.Color;
      }
    }

    private void exitToolStripMenuItem_Click(object sender, EventArgs e)
    {
      Close();
    }

    /// <summary>
    /// Save All from the File menu runs the same loop as the toolbar button.
    /// </summary>
    private void toolStripMenuItem1_Click(object sender, EventArgs e)
    {
      saveAlltoolStripButton_Click(sender, e);
    }
    private void toolStripMenuItem3_Click(object sender, EventArgs e)
    {
      Help.ShowHelp(this, "DisplayLink.chm", HelpNavigator.Topic, @"html\hs40.htm");
    }
    /// <summary>
    /// Shared by all five recent-file items; the full path comes from the clicked item's Tag set by
    /// fillMruList.
    /// </summary>
    private void mruFile1_Click(object sender, EventArgs e)
    {
      if ((sender as ToolStripMenuItem).Tag != null) OpenTemplate((sender as ToolStripMenuItem).Tag as string);
    }

    private void makeTransparentToolStripMenuItem_Click(object sender, EventArgs e)
    {
      if (currentDocument != null) currentDocument.BackgroundColor = Color.Transparent;
    }

    private void undoToolStripButton_Click(object sender, EventArgs e)
    {
      if (currentDocument != null) currentDocument.Undo();
    }

    private void redoToolStripButton_Click(object sender, EventArgs e)
    {
      if (currentDocument != null) currentDocument.Redo();
    }

    private void undoToolStripMenuItem_Click(object sender, EventArgs e)
    {
      if (currentDocument != null) currentDocument.Undo();
    }

    private void redoToolStripMenuItem_Click(object sender, EventArgs e)
    {
      if (currentDocument != null) currentDocument.Redo();
    }

    private void clearBackgroundImageToolStripMenuItem_Click(object sender, EventArgs e)
    {
      if (currentDocument != null) currentDocument.TemplateBackgroundImage = null;
    }

    /// <summary>
    /// Evaluated as the Options menu opens, so Clear Background Image is enabled only when the
    /// active template has an image.
    /// </summary>
    private void toolStripMenuItem2_DropDownOpening(object sender, EventArgs e)
    {
      clearBackgroundImageToolStripMenuItem.Enabled = currentDocument?.TemplateBackgroundImage != null;
    }

    private void setBackgroundImageToolStripMenuItem_Click(object sender, EventArgs e)
    {
      OpenFileDialog dlg = new OpenFileDialog();
      dlg.Title = "Select Graphic File...";
      dlg.Filter = "Image Files (*.BMP;*.JPG;*.JPEG;*.GIF;*.PNG)|*.BMP;*.JPG;*.JPEG;*.GIF;*.PNG|All files (*.*)|*.*";
      dlg.Multiselect = false;
      dlg.RestoreDirectory = true;
      // The file dialog opens even without a document; its choice is then dropped.
      if (dlg.ShowDialog() == DialogResult.OK && currentDocument != null)
      {
        // The loaded image is cast to Bitmap before it is set as the template background.
        currentDocument.TemplateBackgroundImage = (Bitmap) ImageFast.FromFile(dlg.FileName);
      }
    }

    private void horizSpaceEqualToolStripButton_Click(object sender, EventArgs e)
    {
      currentDocument?.HorizontalSpacingEqual();
    }

    private void HorizSpaceIncreaseToolStripButton_Click(object sender, EventArgs e)
    {
      currentDocument?.HorizontalSpacingIncrease();
    }

    private void HorizSpaceDecreaseToolStripButton_Click(object sender, EventArgs e)
    {
      currentDocument?.HorizontalSpacingDecrease();
    }

    private void VertSpaceEqualToolStripButton_Click(object sender, EventArgs e)
    {
      currentDocument?.VerticalSpacingEqual();
    }

    private void VertSpaceIncreaseToolStripButton_Click(object sender, EventArgs e)
    {
      currentDocument?.VerticalSpacingIncrease();
    }

    private void VertSpaceDecreaseToolStripButton_Click(object sender, EventArgs e)
    {
      currentDocument?.VerticalSpacingDecrease();
    }

    private void horizSpaceRemoveToolStripButton_Click(object sender, EventArgs e)
    {
      currentDocument?.HorizontalSpacingRemove();
    }

    private void vertSpaceRemoveToolStripButton_Click(object sender, EventArgs e)
    {
      currentDocument?.VerticalSpacingRemove();
    }

    /// <summary>
    /// Same path as the start-up check in OnLoad.
    /// </summary>
    private void configureTemplateLayoutsToolStripMenuItem_Click(object sender, EventArgs e)
    {
      OpenConfigureTemplateLayouts();
    }

    /// <summary>
    /// On OK the output modules are set up again, the template size and size submenu are rebuilt,
    /// and an untitled template is created if none is active. Abort closes the editor; any other
    /// result changes nothing.
    /// </summary>
    public void OpenConfigureTemplateLayouts()
    {
      var dlg = new Form_ConfigureTemplateLayouts();
      dlg.ShowDialog();
      if (dlg.DialogResult == DialogResult.OK)
      {
        // Reinitialize modules and update size
        dlc.InitializeOutputModules();
        SetTemplateSize();

        if (currentDocument == null)
        {
          NewTemplate();
        }
      }
      else if (dlg.DialogResult == DialogResult.Abort)
      {
        // Closed once the message loop runs again, as Mono cannot close a form from its Load.
        BeginInvoke(new Action(Close));
      }
    }

    private void activationToolStripMenuItem_Click(object sender, EventArgs e)
    {
      OpenLicensingWindow();
    }

    public void RestartClient()
    {
      try
      {
        ProcessStartInfo startInfo = new ProcessStartInfo()
        {
          Arguments = "/C ping 127.0.0.1 -n  4 && " + "\"" + Assembly.GetEntryAssembly().Location + "\"",
          WindowStyle = ProcessWindowStyle.Hidden,
          CreateNoWindow = true,
          UseShellExecute = false,
          FileName = "cmd.exe"
        };
        Process.Start(startInfo);
        Close();
      }
      catch (Exception exception)
      {
        // Failures to start the restart command are written to the console and the editor stays
        // open.
        Console.WriteLine(exception);
      }
    }



    /// <summary>
    /// Shows the activation dialog; only a licence change that ends in the Licensed state offers a
    /// restart. Exceptions from the dialog or the service are discarded.
    /// </summary>
    private void OpenLicensingWindow()
    {
      try
      {
        var dlg = new LicenseActivationForm(_licensingService, null);
        dlg.ShowDialog(this);

        if ((dlg.LicenseChanged) &&
          _licensingService.ActivationState == ActivationState.Licensed)
        {
          if (MessageBox.Show(this, "DisplayLink+ Template Editor is activated, a restart may be required to reflect changes in newly licensed features" + "\r\n\r\n" +
            "Would you like to restart now?", "Activated", MessageBoxButtons.YesNo) == DialogResult.Yes)
            RestartClient();

          return;
        }
      }
      catch (Exception)
      {
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the menus, the three tool strips inside toolStripPanel1, the dock panel and its
    /// theme, and the status strip. It sets KeyPreview so the form's KeyDown sees keys first, and
    /// it wires every click handler used above, including one handler shared by the zoom entries
    /// and one by the recent-file entries.
    /// </summary>
    private void InitializeComponent()
    {
      ComponentResourceManager resources = new ComponentResourceManager(typeof(Form_Editor));
      DockPanelSkin dockPanelSkin1 = new DockPanelSkin();
      AutoHideStripSkin autoHideStripSkin1 = new AutoHideStripSkin();
      DockPanelGradient dockPanelGradient1 = new DockPanelGradient();
      TabGradient tabGradient1 = new TabGradient();
      DockPaneStripSkin dockPaneStripSkin1 = new DockPaneStripSkin();
      DockPaneStripGradient dockPaneStripGradient1 = new DockPaneStripGradient();
      TabGradient tabGradient2 = new TabGradient();
      DockPanelGradient dockPanelGradient2 = new DockPanelGradient();
      TabGradient tabGradient3 = new TabGradient();
      DockPaneStripToolWindowGradient dockPaneStripToolWindowGradient1 = new DockPaneStripToolWindowGradient();
      TabGradient tabGradient4 = new TabGradient();
      TabGradient tabGradient5 = new TabGradient();
      DockPanelGradient dockPanelGradient3 = new DockPanelGradient();
      TabGradient tabGradient6 = new TabGradient();
      TabGradient tabGradient7 = new TabGradient();
      menuStrip1 = new MenuStrip();
      fileToolStripMenuItem1 = new ToolStripMenuItem();
      newToolStripMenuItem1 = new ToolStripMenuItem();
      openToolStripMenuItem1 = new ToolStripMenuItem();
      toolStripSeparator10 = new ToolStripSeparator();
      saveToolStripMenuItem1 = new ToolStripMenuItem();
      saveAsToolStripMenuItem = new ToolStripMenuItem();
      toolStripMenuItem1 = new ToolStripMenuItem();
      toolStripSeparator12 = new ToolStripSeparator();
      mruTopLevel = new ToolStripMenuItem();
      mruFile1 = new ToolStripMenuItem();
      mruFile2 = new ToolStripMenuItem();
      mruFile3 = new ToolStripMenuItem();
      mruFile4 = new ToolStripMenuItem();
      mruFile5 = new ToolStripMenuItem();
      toolStripSeparator11 = new ToolStripSeparator();
      exitToolStripMenuItem = new ToolStripMenuItem();
      editToolStripMenuItem1 = new ToolStripMenuItem();
      undoToolStripMenuItem = new ToolStripMenuItem();
      redoToolStripMenuItem = new ToolStripMenuItem();
      toolStripSeparator13 = new ToolStripSeparator();
      cutToolStripMenuItem = new ToolStripMenuItem();
      copyToolStripMenuItem = new ToolStripMenuItem();
      pasteToolStripMenuItem = new ToolStripMenuItem();
      toolStripSeparator14 = new ToolStripSeparator();
      selectAllToolStripMenuItem = new ToolStripMenuItem();
      selectNoneToolStripMenuItem = new ToolStripMenuItem();
      toolStripMenuItem2 = new ToolStripMenuItem();
      setDescriptionToolStripMenuItem = new ToolStripMenuItem();
      setBackgroundColorToolStripMenuItem = new ToolStripMenuItem();
      makeTransparentToolStripMenuItem = new ToolStripMenuItem();
      setTemplateSizeToolStripMenuItem = new ToolStripMenuItem();
      setBackgroundImageToolStripMenuItem = new ToolStripMenuItem();
      clearBackgroundImageToolStripMenuItem = new ToolStripMenuItem();
      toolStripSeparator7 = new ToolStripSeparator();
      configureTemplateLayoutsToolStripMenuItem = new ToolStripMenuItem();
      activationToolStripMenuItem = new ToolStripMenuItem();
      viewToolStripMenuItem = new ToolStripMenuItem();
      zoomToolStripMenuItem = new ToolStripMenuItem();
      x1ToolStripMenuItem = new ToolStripMenuItem();
      x2ToolStripMenuItem = new ToolStripMenuItem();
      x3ToolStripMenuItem = new ToolStripMenuItem();
      x4ToolStripMenuItem = new ToolStripMenuItem();
      x5ToolStripMenuItem = new ToolStripMenuItem();
      x6ToolStripMenuItem = new ToolStripMenuItem();
      showBoundingBoxesToolStripMenuItem = new ToolStripMenuItem();
      gridlinesToolStripMenuItem = new ToolStripMenuItem();
      showGToolStripMenuItem = new ToolStripMenuItem();
      setGridSizeToolStripMenuItem = new ToolStripMenuItem();
      toolStripMenuItem3 = new ToolStripMenuItem();
      statusStrip1 = new StatusStrip();
      dockPanel1 = new DockPanel();
      toolStrip2 = new ToolStrip();
      bringToFrontToolStripButton = new ToolStripButton();
      sendToBackToolStripButton = new ToolStripButton();
      toolStripSeparator4 = new ToolStripSeparator();
      centerHorizToolStripButton = new ToolStripButton();
      centerVertToolStripButton = new ToolStripButton();
      alignLeftToolStripButton = new ToolStripButton();
      alignCenterToolStripButton = new ToolStripButton();
      alignRightToolStripButton = new ToolStripButton();
      toolStripSeparator5 = new ToolStripSeparator();
      alignTopToolStripButton = new ToolStripButton();
      alignMiddleToolStripButton = new ToolStripButton();
      alignBottomToolStripButton = new ToolStripButton();
      toolStripSeparator6 = new ToolStripSeparator();
      groupFunctionsToolStrip = new ToolStrip();
      sameWidthToolStripButton = new ToolStripButton();
      sameHeightToolStripButton = new ToolStripButton();
      toolStripSeparator9 = new ToolStripSeparator();
      horizSpaceEqualToolStripButton = new ToolStripButton();
      horizSpaceIncreaseToolStripButton = new ToolStripButton();
      horizSpaceDecreaseToolStripButton = new ToolStripButton();
      horizSpaceRemoveToolStripButton = new ToolStripButton();
      toolStripSeparator8 = new ToolStripSeparator();
      vertSpaceEqualToolStripButton = new ToolStripButton();
      vertSpaceIncreaseToolStripButton = new ToolStripButton();
      vertSpaceDecreaseToolStripButton = new ToolStripButton();
      vertSpaceRemoveToolStripButton = new ToolStripButton();
      toolStrip1 = new ToolStrip();
      newToolStripButton = new ToolStripButton();
      openToolStripButton = new ToolStripButton();
      saveToolStripButton = new ToolStripButton();
      saveAlltoolStripButton = new ToolStripButton();
      toolStripSeparator = new ToolStripSeparator();
      cutToolStripButton = new ToolStripButton();
      copyToolStripButton = new ToolStripButton();
      pasteToolStripButton = new ToolStripButton();
      toolStripSeparator1 = new ToolStripSeparator();
      undoToolStripButton = new ToolStripButton();
      redoToolStripButton = new ToolStripButton();
      toolStripSeparator3 = new ToolStripSeparator();
      zoomInToolStripButton = new ToolStripButton();
      zoomOutToolStripButton = new ToolStripButton();
      toolStripSeparator2 = new ToolStripSeparator();
      lockToolStripButton = new ToolStripButton();
      groupToolStripButton = new ToolStripButton();
      toolStripPanel1 = new ToolStripPanel();
      toolStripStatusLabel1 = new ToolStripStatusLabel();
      menuStrip1.SuspendLayout();
      statusStrip1.SuspendLayout();
      toolStrip2.SuspendLayout();
      groupFunctionsToolStrip.SuspendLayout();
      toolStrip1.SuspendLayout();
      toolStripPanel1.SuspendLayout();
      SuspendLayout();
      // 
      // menuStrip1
      // 
      menuStrip1.Items.AddRange(new ToolStripItem[] {
        fileToolStripMenuItem1,
        editToolStripMenuItem1,
        toolStripMenuItem2,
        viewToolStripMenuItem,
        toolStripMenuItem3});
      menuStrip1.Location = new Point(0, 0);
      menuStrip1.Name = "menuStrip1";
      menuStrip1.Padding = new Padding(4, 1, 0, 1);
      menuStrip1.Size = new Size(2218, 24);
      menuStrip1.TabIndex = 1;
      menuStrip1.Text = "menuStrip1";
      // 
      // fileToolStripMenuItem1
      // 
      fileToolStripMenuItem1.DropDownItems.AddRange(new ToolStripItem[] {
        newToolStripMenuItem1,
        openToolStripMenuItem1,
        toolStripSeparator10,
        saveToolStripMenuItem1,
        saveAsToolStripMenuItem,
        toolStripMenuItem1,
        toolStripSeparator12,
        mruTopLevel,
        toolStripSeparator11,
        exitToolStripMenuItem});
      fileToolStripMenuItem1.Name = "fileToolStripMenuItem1";
      fileToolStripMenuItem1.Size = new Size(37, 22);
      fileToolStripMenuItem1.Text = "&File";
      // 
      // newToolStripMenuItem1
      // 
      newToolStripMenuItem1.Image = (System.Drawing.Image)resources.GetObject("newToolStripMenuItem1.Image");
      newToolStripMenuItem1.ImageTransparentColor = Color.Magenta;
      newToolStripMenuItem1.Name = "newToolStripMenuItem1";
      newToolStripMenuItem1.ShortcutKeys = Keys.Control | Keys.N;
      newToolStripMenuItem1.Size = new Size(186, 22);
      newToolStripMenuItem1.Text = "&New";
      newToolStripMenuItem1.Click += newToolStripMenuItem_Click;
      // 
      // openToolStripMenuItem1
      // 
      openToolStripMenuItem1.Image = (System.Drawing.Image)resources.GetObject("openToolStripMenuItem1.Image");
      openToolStripMenuItem1.ImageTransparentColor = Color.Magenta;
      openToolStripMenuItem1.Name = "openToolStripMenuItem1";
      openToolStripMenuItem1.ShortcutKeys = Keys.Control | Keys.O;
      openToolStripMenuItem1.Size = new Size(186, 22);
      openToolStripMenuItem1.Text = "&Open";
      openToolStripMenuItem1.Click += openToolStripButton_Click;
      // 
      // toolStripSeparator10
      // 
      toolStripSeparator10.Name = "toolStripSeparator10";
      toolStripSeparator10.Size = new Size(183, 6);
      // 
      // saveToolStripMenuItem1
      // 
      saveToolStripMenuItem1.Image = (System.Drawing.Image)resources.GetObject("saveToolStripMenuItem1.Image");
      saveToolStripMenuItem1.ImageTransparentColor = Color.Magenta;
      saveToolStripMenuItem1.Name = "saveToolStripMenuItem1";
      saveToolStripMenuItem1.ShortcutKeys = Keys.Control | Keys.S;
      saveToolStripMenuItem1.Size = new Size(186, 22);
      saveToolStripMenuItem1.Text = "&Save";
      saveToolStripMenuItem1.Click += saveToolStripButton_Click;
      // 
      // saveAsToolStripMenuItem
      // 
      saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
      saveAsToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.Shift | Keys.S;
      saveAsToolStripMenuItem.Size = new Size(186, 22);
      saveAsToolStripMenuItem.Text = "Save &As";
      saveAsToolStripMenuItem.Click += saveAsToolStripMenuItem_Click;
      // 
      // toolStripMenuItem1
      // 
      toolStripMenuItem1.Image = (System.Drawing.Image)resources.GetObject("toolStripMenuItem1.Image");
      toolStripMenuItem1.ImageTransparentColor = Color.Black;
      toolStripMenuItem1.Name = "toolStripMenuItem1";
      toolStripMenuItem1.Size = new Size(186, 22);
      toolStripMenuItem1.Text = "Save A&ll";
      toolStripMenuItem1.Click += toolStripMenuItem1_Click;
      // 
      // toolStripSeparator12
      // 
      toolStripSeparator12.Name = "toolStripSeparator12";
      toolStripSeparator12.Size = new Size(183, 6);
      // 
      // mruTopLevel
      // 
      mruTopLevel.DropDownItems.AddRange(new ToolStripItem[] {
        mruFile1,
        mruFile2,
        mruFile3,
        mruFile4,
        mruFile5});
      mruTopLevel.Enabled = false;
      mruTopLevel.Name = "mruTopLevel";
      mruTopLevel.Size = new Size(186, 22);
      mruTopLevel.Text = "Recent &Files";
      // 
      // mruFile1
      // 
      mruFile1.Name = "mruFile1";
      mruFile1.Size = new Size(107, 22);
      mruFile1.Text = "1 File1";
      mruFile1.Visible = false;
      mruFile1.Click += mruFile1_Click;
      // 
      // mruFile2
      // 
      mruFile2.Name = "mruFile2";
      mruFile2.Size = new Size(107, 22);
      mruFile2.Text = "2 File2";
      mruFile2.Visible = false;
      mruFile2.Click += mruFile1_Click;
      // 
      // mruFile3
      // 
      mruFile3.Name = "mruFile3";
      mruFile3.Size = new Size(107, 22);
      mruFile3.Text = "3 File3";
      mruFile3.Visible = false;
      mruFile3.Click += mruFile1_Click;
      // 
      // mruFile4
      // 
      mruFile4.Name = "mruFile4";
      mruFile4.Size = new Size(107, 22);
      mruFile4.Text = "4 File4";
      mruFile4.Visible = false;
      mruFile4.Click += mruFile1_Click;
      // 
      // mruFile5
      // 
      mruFile5.Name = "mruFile5";
      mruFile5.Size = new Size(107, 22);
      mruFile5.Text = "5 File5";
      mruFile5.Visible = false;
      mruFile5.Click += mruFile1_Click;
      // 
      // toolStripSeparator11
      // 
      toolStripSeparator11.Name = "toolStripSeparator11";
      toolStripSeparator11.Size = new Size(183, 6);
      // 
      // exitToolStripMenuItem
      // 
      exitToolStripMenuItem.Name = "exitToolStripMenuItem";
      exitToolStripMenuItem.Size = new Size(186, 22);
      exitToolStripMenuItem.Text = "&Close";
      exitToolStripMenuItem.Click += exitToolStripMenuItem_Click;
      // 
      // editToolStripMenuItem1
      // 
      editToolStripMenuItem1.DropDownItems.AddRange(new ToolStripItem[] {
        undoToolStripMenuItem,
        redoToolStripMenuItem,
        toolStripSeparator13,
        cutToolStripMenuItem,
        copyToolStripMenuItem,
        pasteToolStripMenuItem,
        toolStripSeparator14,
        selectAllToolStripMenuItem,
        selectNoneToolStripMenuItem});
      editToolStripMenuItem1.Name = "editToolStripMenuItem1";
      editToolStripMenuItem1.Size = new Size(39, 22);
      editToolStripMenuItem1.Text = "&Edit";
      // 
      // undoToolStripMenuItem
      // 
      undoToolStripMenuItem.Image = (System.Drawing.Image)resources.GetObject("undoToolStripMenuItem.Image");
      undoToolStripMenuItem.Name = "undoToolStripMenuItem";
      undoToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.Z;
      undoToolStripMenuItem.Size = new Size(164, 22);
      undoToolStripMenuItem.Text = "&Undo";
      undoToolStripMenuItem.Click += undoToolStripMenuItem_Click;
      // 
      // redoToolStripMenuItem
      // 
      redoToolStripMenuItem.Image = (System.Drawing.Image)resources.GetObject("redoToolStripMenuItem.Image");
      redoToolStripMenuItem.Name = "redoToolStripMenuItem";
      redoToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.Y;
      redoToolStripMenuItem.Size = new Size(164, 22);
      redoToolStripMenuItem.Text = "&Redo";
      redoToolStripMenuItem.Click += redoToolStripMenuItem_Click;
      // 
      // toolStripSeparator13
      // 
      toolStripSeparator13.Name = "toolStripSeparator13";
      toolStripSeparator13.Size = new Size(161, 6);
      // 
      // cutToolStripMenuItem
      // 
      cutToolStripMenuItem.Image = (System.Drawing.Image)resources.GetObject("cutToolStripMenuItem.Image");
      cutToolStripMenuItem.ImageTransparentColor = Color.Magenta;
      cutToolStripMenuItem.Name = "cutToolStripMenuItem";
      cutToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.X;
      cutToolStripMenuItem.Size = new Size(164, 22);
      cutToolStripMenuItem.Text = "Cu&t";
      cutToolStripMenuItem.Click += cutToolStripButton_Click;
      // 
      // copyToolStripMenuItem
      // 
      copyToolStripMenuItem.Image = (System.Drawing.Image)resources.GetObject("copyToolStripMenuItem.Image");
      copyToolStripMenuItem.ImageTransparentColor = Color.Magenta;
      copyToolStripMenuItem.Name = "copyToolStripMenuItem";
      copyToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.C;
      copyToolStripMenuItem.Size = new Size(164, 22);
      copyToolStripMenuItem.Text = "&Copy";
      copyToolStripMenuItem.Click += copyToolStripButton_Click;
      // 
      // pasteToolStripMenuItem
      // 
      pasteToolStripMenuItem.Image = (System.Drawing.Image)resources.GetObject("pasteToolStripMenuItem.Image");
      pasteToolStripMenuItem.ImageTransparentColor = Color.Magenta;
      pasteToolStripMenuItem.Name = "pasteToolStripMenuItem";
      pasteToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.V;
      pasteToolStripMenuItem.Size = new Size(164, 22);
      pasteToolStripMenuItem.Text = "&Paste";
      pasteToolStripMenuItem.Click += pasteToolStripButton_Click;
      // 
      // toolStripSeparator14
      // 
      toolStripSeparator14.Name = "toolStripSeparator14";
      toolStripSeparator14.Size = new Size(161, 6);
      // 
      // selectAllToolStripMenuItem
      // 
      selectAllToolStripMenuItem.Name = "selectAllToolStripMenuItem";
      selectAllToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.A;
      selectAllToolStripMenuItem.Size = new Size(164, 22);
      selectAllToolStripMenuItem.Text = "Select &All";
      selectAllToolStripMenuItem.Click += selectAllToolStripMenuItem_Click;
      // 
      // selectNoneToolStripMenuItem
      // 
      selectNoneToolStripMenuItem.Name = "selectNoneToolStripMenuItem";
      selectNoneToolStripMenuItem.Size = new Size(164, 22);
      selectNoneToolStripMenuItem.Text = "Select &None";
      selectNoneToolStripMenuItem.Click += selectNoneToolStripMenuItem_Click;
      // 
      // toolStripMenuItem2
      // 
      toolStripMenuItem2.DropDownItems.AddRange(new ToolStripItem[] {
        setDescriptionToolStripMenuItem,
        setBackgroundColorToolStripMenuItem,
        makeTransparentToolStripMenuItem,
        setTemplateSizeToolStripMenuItem,
        setBackgroundImageToolStripMenuItem,
        clearBackgroundImageToolStripMenuItem,
        toolStripSeparator7,
        configureTemplateLayoutsToolStripMenuItem,
        activationToolStripMenuItem});
      toolStripMenuItem2.Name = "toolStripMenuItem2";
      toolStripMenuItem2.Size = new Size(61, 22);
      toolStripMenuItem2.Text = "Options";
      toolStripMenuItem2.DropDownOpening += toolStripMenuItem2_DropDownOpening;
      // 
      // setDescriptionToolStripMenuItem
      // 
      setDescriptionToolStripMenuItem.Name = "setDescriptionToolStripMenuItem";
      setDescriptionToolStripMenuItem.Size = new Size(222, 22);
      setDescriptionToolStripMenuItem.Text = "Set Description";
      setDescriptionToolStripMenuItem.Click += setDescriptionToolStripMenuItem_Click;
      // 
      // setBackgroundColorToolStripMenuItem
      // 
      setBackgroundColorToolStripMenuItem.Name = "setBackgroundColorToolStripMenuItem";
      setBackgroundColorToolStripMenuItem.Size = new Size(222, 22);
      setBackgroundColorToolStripMenuItem.Text = "Set Background Color";
      setBackgroundColorToolStripMenuItem.Click += setBackgroundColorToolStripMenuItem_Click;
      // 
      // makeTransparentToolStripMenuItem
      // 
      makeTransparentToolStripMenuItem.Name = "makeTransparentToolStripMenuItem";
      makeTransparentToolStripMenuItem.Size = new Size(222, 22);
      makeTransparentToolStripMenuItem.Text = "Make Transparent";
      makeTransparentToolStripMenuItem.Click += makeTransparentToolStripMenuItem_Click;
      // 
      // setTemplateSizeToolStripMenuItem
      // 
      setTemplateSizeToolStripMenuItem.Name = "setTemplateSizeToolStripMenuItem";
      setTemplateSizeToolStripMenuItem.Size = new Size(222, 22);
      setTemplateSizeToolStripMenuItem.Text = "Set Template Size";
      // 
      // setBackgroundImageToolStripMenuItem
      // 
      setBackgroundImageToolStripMenuItem.Name = "setBackgroundImageToolStripMenuItem";
      setBackgroundImageToolStripMenuItem.Size = new Size(222, 22);
      setBackgroundImageToolStripMenuItem.Text = "Set Background Image";
      setBackgroundImageToolStripMenuItem.Click += setBackgroundImageToolStripMenuItem_Click;
      // 
      // clearBackgroundImageToolStripMenuItem
      // 
      clearBackgroundImageToolStripMenuItem.Name = "clearBackgroundImageToolStripMenuItem";
      clearBackgroundImageToolStripMenuItem.Size = new Size(222, 22);
      clearBackgroundImageToolStripMenuItem.Text = "Clear Background Image";
      clearBackgroundImageToolStripMenuItem.Click += clearBackgroundImageToolStripMenuItem_Click;
      // 
      // toolStripSeparator7
      // 
      toolStripSeparator7.Name = "toolStripSeparator7";
      toolStripSeparator7.Size = new Size(219, 6);
      toolStripSeparator7.Visible = false;
      // 
      // configureTemplateLayoutsToolStripMenuItem
      // 
      configureTemplateLayoutsToolStripMenuItem.Name = "configureTemplateLayoutsToolStripMenuItem";
      configureTemplateLayoutsToolStripMenuItem.Size = new Size(222, 22);
      configureTemplateLayoutsToolStripMenuItem.Text = "Configure Template Layouts";
      configureTemplateLayoutsToolStripMenuItem.Visible = false;
      configureTemplateLayoutsToolStripMenuItem.Click += configureTemplateLayoutsToolStripMenuItem_Click;
      // 
      // activationToolStripMenuItem
      // 
      activationToolStripMenuItem.Name = "activationToolStripMenuItem";
      activationToolStripMenuItem.Size = new Size(222, 22);
      activationToolStripMenuItem.Text = "Activation";
      activationToolStripMenuItem.Visible = false;
      activationToolStripMenuItem.Click += activationToolStripMenuItem_Click;
      // 
      // viewToolStripMenuItem
      // 
      viewToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
        zoomToolStripMenuItem,
        showBoundingBoxesToolStripMenuItem,
        gridlinesToolStripMenuItem});
      viewToolStripMenuItem.Name = "viewToolStripMenuItem";
      viewToolStripMenuItem.Size = new Size(44, 22);
      viewToolStripMenuItem.Text = "&View";
      // 
      // zoomToolStripMenuItem
      // 
      zoomToolStripMenuItem.AutoSize = false;
      zoomToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
        x1ToolStripMenuItem,
        x2ToolStripMenuItem,
        x3ToolStripMenuItem,
        x4ToolStripMenuItem,
        x5ToolStripMenuItem,
        x6ToolStripMenuItem});
      zoomToolStripMenuItem.Image = (System.Drawing.Image)resources.GetObject("zoomToolStripMenuItem.Image");
      zoomToolStripMenuItem.ImageTransparentColor = Color.Black;
      zoomToolStripMenuItem.Name = "zoomToolStripMenuItem";
      zoomToolStripMenuItem.Size = new Size(191, 22);
      zoomToolStripMenuItem.Text = "Zoom Level";
      // 
      // x1ToolStripMenuItem
      // 
      x1ToolStripMenuItem.Name = "x1ToolStripMenuItem";
      x1ToolStripMenuItem.Size = new Size(86, 22);
      x1ToolStripMenuItem.Tag = "1";
      x1ToolStripMenuItem.Text = "x1";
      x1ToolStripMenuItem.Click += zoomToolStripMenuItem_Click;
      // 
      // x2ToolStripMenuItem
      // 
      x2ToolStripMenuItem.Name = "x2ToolStripMenuItem";
      x2ToolStripMenuItem.Size = new Size(86, 22);
      x2ToolStripMenuItem.Tag = "2";
      x2ToolStripMenuItem.Text = "x2";
      x2ToolStripMenuItem.Click += zoomToolStripMenuItem_Click;
      // 
      // x3ToolStripMenuItem
      // 
      x3ToolStripMenuItem.Name = "x3ToolStripMenuItem";
      x3ToolStripMenuItem.Size = new Size(86, 22);
      x3ToolStripMenuItem.Tag = "3";
      x3ToolStripMenuItem.Text = "x3";
      x3ToolStripMenuItem.Click += zoomToolStripMenuItem_Click;
      // 
      // x4ToolStripMenuItem
      // 
      x4ToolStripMenuItem.Name = "x4ToolStripMenuItem";
      x4ToolStripMenuItem.Size = new Size(86, 22);
      x4ToolStripMenuItem.Tag = "4";
      x4ToolStripMenuItem.Text = "x4";
      x4ToolStripMenuItem.Click += zoomToolStripMenuItem_Click;
      // 
      // x5ToolStripMenuItem
      // 
      x5ToolStripMenuItem.Name = "x5ToolStripMenuItem";
      x5ToolStripMenuItem.Size = new Size(86, 22);
      x5ToolStripMenuItem.Tag = "5";
      x5ToolStripMenuItem.Text = "x5";
      x5ToolStripMenuItem.Click += zoomToolStripMenuItem_Click;
      // 
      // x6ToolStripMenuItem
      // 
      x6ToolStripMenuItem.Name = "x6ToolStripMenuItem";
      x6ToolStripMenuItem.Size = new Size(86, 22);
      x6ToolStripMenuItem.Tag = "6";
      x6ToolStripMenuItem.Text = "x6";
      x6ToolStripMenuItem.Click += zoomToolStripMenuItem_Click;
      // 
      // showBoundingBoxesToolStripMenuItem
      // 
      showBoundingBoxesToolStripMenuItem.Checked = true;
      showBoundingBoxesToolStripMenuItem.CheckState = CheckState.Checked;
      showBoundingBoxesToolStripMenuItem.Name = "showBoundingBoxesToolStripMenuItem";
      showBoundingBoxesToolStripMenuItem.Size = new Size(192, 22);
      showBoundingBoxesToolStripMenuItem.Text = "Show Bounding Boxes";
      showBoundingBoxesToolStripMenuItem.Click += showBoundingBoxesToolStripMenuItem_Click;
      // 
      // gridlinesToolStripMenuItem
      // 
      gridlinesToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
        showGToolStripMenuItem,
        setGridSizeToolStripMenuItem});
      gridlinesToolStripMenuItem.Name = "gridlinesToolStripMenuItem";
      gridlinesToolStripMenuItem.Size = new Size(192, 22);
      gridlinesToolStripMenuItem.Text = "Gridlines";
      gridlinesToolStripMenuItem.Visible = false;
      // 
      // showGToolStripMenuItem
      // 
      showGToolStripMenuItem.Checked = true;
      showGToolStripMenuItem.CheckState = CheckState.Checked;
      showGToolStripMenuItem.Name = "showGToolStripMenuItem";
      showGToolStripMenuItem.Size = new Size(152, 22);
      showGToolStripMenuItem.Text = "Show Gridlines";
      // 
      // setGridSizeToolStripMenuItem
      // 
      setGridSizeToolStripMenuItem.Name = "setGridSizeToolStripMenuItem";
      setGridSizeToolStripMenuItem.Size = new Size(152, 22);
      setGridSizeToolStripMenuItem.Text = "Set Grid Size";
      // 
      // toolStripMenuItem3
      // 
      toolStripMenuItem3.Alignment = ToolStripItemAlignment.Right;
      toolStripMenuItem3.Name = "toolStripMenuItem3";
      toolStripMenuItem3.Size = new Size(44, 22);
      toolStripMenuItem3.Text = "&Help";
      toolStripMenuItem3.Click += toolStripMenuItem3_Click;
      // 
      // statusStrip1
      // 
      statusStrip1.Items.AddRange(new ToolStripItem[] {
        toolStripStatusLabel1});
      statusStrip1.Location = new Point(0, 1147);
      statusStrip1.Name = "statusStrip1";
      statusStrip1.Size = new Size(2218, 22);
      statusStrip1.TabIndex = 3;
      statusStrip1.Text = "statusStrip1";
      // 
      // dockPanel1
      // 
      dockPanel1.AllowEndUserDocking = false;
      dockPanel1.Dock = DockStyle.Fill;
      dockPanel1.DockBackColor = SystemColors.Control;
      dockPanel1.DockLeftPortion = 220D;
      dockPanel1.DockRightPortion = 245D;
      dockPanel1.Location = new Point(0, 100);
      dockPanel1.Name = "dockPanel1";
      dockPanel1.Size = new Size(2218, 1047);
      dockPanelGradient1.EndColor = SystemColors.ControlLight;
      dockPanelGradient1.StartColor = SystemColors.ControlLight;
      autoHideStripSkin1.DockStripGradient = dockPanelGradient1;
      tabGradient1.EndColor = SystemColors.Control;
      tabGradient1.StartColor = SystemColors.Control;
      tabGradient1.TextColor = SystemColors.ControlDarkDark;
      autoHideStripSkin1.TabGradient = tabGradient1;
      autoHideStripSkin1.TextFont = new Font("Segoe UI", 9F);
      dockPanelSkin1.AutoHideStripSkin = autoHideStripSkin1;
      tabGradient2.EndColor = SystemColors.ControlLightLight;
      tabGradient2.StartColor = SystemColors.ControlLightLight;
      tabGradient2.TextColor = SystemColors.ControlText;
      dockPaneStripGradient1.ActiveTabGradient = tabGradient2;
      dockPanelGradient2.EndColor = SystemColors.Control;
      dockPanelGradient2.StartColor = SystemColors.Control;
      dockPaneStripGradient1.DockStripGradient = dockPanelGradient2;
      tabGradient3.EndColor = SystemColors.ControlLight;
      tabGradient3.StartColor = SystemColors.ControlLight;
      tabGradient3.TextColor = SystemColors.ControlText;
      dockPaneStripGradient1.InactiveTabGradient = tabGradient3;
      dockPaneStripSkin1.DocumentGradient = dockPaneStripGradient1;
      dockPaneStripSkin1.TextFont = new Font("Segoe UI", 9F);
      tabGradient4.EndColor = SystemColors.ActiveCaption;
      tabGradient4.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
      tabGradient4.StartColor = SystemColors.GradientActiveCaption;
      tabGradient4.TextColor = SystemColors.ActiveCaptionText;
      dockPaneStripToolWindowGradient1.ActiveCaptionGradient = tabGradient4;
      tabGradient5.EndColor = SystemColors.Control;
      tabGradient5.StartColor = SystemColors.Control;
      tabGradient5.TextColor = SystemColors.ControlText;
      dockPaneStripToolWindowGradient1.ActiveTabGradient = tabGradient5;
      dockPanelGradient3.EndColor = SystemColors.ControlLight;
      dockPanelGradient3.StartColor = SystemColors.ControlLight;
      dockPaneStripToolWindowGradient1.DockStripGradient = dockPanelGradient3;
      tabGradient6.EndColor = SystemColors.InactiveCaption;
      tabGradient6.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
      tabGradient6.StartColor = SystemColors.GradientInactiveCaption;
      tabGradient6.TextColor = SystemColors.InactiveCaptionText;
      dockPaneStripToolWindowGradient1.InactiveCaptionGradient = tabGradient6;
      tabGradient7.EndColor = Color.Transparent;
      tabGradient7.StartColor = Color.Transparent;
      tabGradient7.TextColor = SystemColors.ControlDarkDark;
      dockPaneStripToolWindowGradient1.InactiveTabGradient = tabGradient7;
      dockPaneStripSkin1.ToolWindowGradient = dockPaneStripToolWindowGradient1;
      dockPanelSkin1.DockPaneStripSkin = dockPaneStripSkin1;
      dockPanel1.Theme = new PlainTheme(dockPanelSkin1);
      dockPanel1.TabIndex = 4;
      dockPanel1.ActiveDocumentChanged += dockPanel1_ActiveDocumentChanged;
      // 
      // toolStrip2
      // 
      toolStrip2.Dock = DockStyle.None;
      toolStrip2.GripStyle = ToolStripGripStyle.Hidden;
      toolStrip2.Items.AddRange(new ToolStripItem[] {
        bringToFrontToolStripButton,
        sendToBackToolStripButton,
        toolStripSeparator4,
        centerHorizToolStripButton,
        centerVertToolStripButton});
      toolStrip2.LayoutStyle = ToolStripLayoutStyle.Flow;
      toolStrip2.Location = new Point(577, 0);
      toolStrip2.Name = "toolStrip2";
      toolStrip2.Size = new Size(322, 38);
      toolStrip2.TabIndex = 7;
      toolStrip2.Text = "toolStrip2";
      // 
      // bringToFrontToolStripButton
      // 
      bringToFrontToolStripButton.Image = (System.Drawing.Image)resources.GetObject("bringToFrontToolStripButton.Image");
      bringToFrontToolStripButton.ImageTransparentColor = Color.Magenta;
      bringToFrontToolStripButton.Name = "bringToFrontToolStripButton";
      bringToFrontToolStripButton.Size = new Size(84, 35);
      bringToFrontToolStripButton.Text = "Bring to Front";
      bringToFrontToolStripButton.TextImageRelation = TextImageRelation.ImageAboveText;
      bringToFrontToolStripButton.Click += bringToFrontToolStripButton_Click;
      // 
      // sendToBackToolStripButton
      // 
      sendToBackToolStripButton.Image = (System.Drawing.Image)resources.GetObject("sendToBackToolStripButton.Image");
      sendToBackToolStripButton.ImageTransparentColor = Color.Magenta;
      sendToBackToolStripButton.Name = "sendToBackToolStripButton";
      sendToBackToolStripButton.Size = new Size(79, 35);
      sendToBackToolStripButton.Text = "Send to Back";
      sendToBackToolStripButton.TextImageRelation = TextImageRelation.ImageAboveText;
      sendToBackToolStripButton.Click += sendToBackToolStripButton_Click;
      // 
      // toolStripSeparator4
      // 
      toolStripSeparator4.Name = "toolStripSeparator4";
      toolStripSeparator4.Size = new Size(6, 23);
      // 
      // centerHorizToolStripButton
      // 
      centerHorizToolStripButton.Image = (System.Drawing.Image)resources.GetObject("centerHorizToolStripButton.Image");
      centerHorizToolStripButton.ImageTransparentColor = Color.Magenta;
      centerHorizToolStripButton.Name = "centerHorizToolStripButton";
      centerHorizToolStripButton.Size = new Size(80, 35);
      centerHorizToolStripButton.Text = "Center Horiz.";
      centerHorizToolStripButton.TextImageRelation = TextImageRelation.ImageAboveText;
      centerHorizToolStripButton.Click += centerHorizToolStripButton_Click;
      // 
      // centerVertToolStripButton
      // 
      centerVertToolStripButton.Image = (System.Drawing.Image)resources.GetObject("centerVertToolStripButton.Image");
      centerVertToolStripButton.ImageTransparentColor = Color.Magenta;
      centerVertToolStripButton.Name = "centerVertToolStripButton";
      centerVertToolStripButton.Size = new Size(72, 35);
      centerVertToolStripButton.Text = "Center Vert.";
      centerVertToolStripButton.TextImageRelation = TextImageRelation.ImageAboveText;
      centerVertToolStripButton.Click += centerVertToolStripButton_Click;
      // 
      // alignLeftToolStripButton
      // 
      alignLeftToolStripButton.Image = (System.Drawing.Image)resources.GetObject("alignLeftToolStripButton.Image");
      alignLeftToolStripButton.ImageTransparentColor = Color.Magenta;
      alignLeftToolStripButton.Name = "alignLeftToolStripButton";
      alignLeftToolStripButton.Size = new Size(67, 35);
      alignLeftToolStripButton.Text = "Align Lefts";
      alignLeftToolStripButton.TextImageRelation = TextImageRelation.ImageAboveText;
      alignLeftToolStripButton.Click += alignLeftToolStripButton_Click;
      // 
      // alignCenterToolStripButton
      // 
      alignCenterToolStripButton.Image = (System.Drawing.Image)resources.GetObject("alignCenterToolStripButton.Image");
      alignCenterToolStripButton.ImageTransparentColor = Color.Magenta;
      alignCenterToolStripButton.Name = "alignCenterToolStripButton";
      alignCenterToolStripButton.Size = new Size(82, 35);
      alignCenterToolStripButton.Text = "Align Centers";
      alignCenterToolStripButton.TextImageRelation = TextImageRelation.ImageAboveText;
      alignCenterToolStripButton.Click += alignCenterToolStripButton_Click;
      // 
      // alignRightToolStripButton
      // 
      alignRightToolStripButton.Image = (System.Drawing.Image)resources.GetObject("alignRightToolStripButton.Image");
      alignRightToolStripButton.ImageTransparentColor = Color.Magenta;
      alignRightToolStripButton.Name = "alignRightToolStripButton";
      alignRightToolStripButton.Size = new Size(75, 35);
      alignRightToolStripButton.Text = "Align Rights";
      alignRightToolStripButton.TextImageRelation = TextImageRelation.ImageAboveText;
      alignRightToolStripButton.Click += alignRightToolStripButton_Click;
      // 
      // toolStripSeparator5
      // 
      toolStripSeparator5.Name = "toolStripSeparator5";
      toolStripSeparator5.Size = new Size(6, 38);
      // 
      // alignTopToolStripButton
      // 
      alignTopToolStripButton.Image = (System.Drawing.Image)resources.GetObject("alignTopToolStripButton.Image");
      alignTopToolStripButton.ImageTransparentColor = Color.Magenta;
      alignTopToolStripButton.Name = "alignTopToolStripButton";
      alignTopToolStripButton.Size = new Size(66, 35);
      alignTopToolStripButton.Text = "Align Tops";
      alignTopToolStripButton.TextImageRelation = TextImageRelation.ImageAboveText;
      alignTopToolStripButton.Click += alignTopToolStripButton_Click;
      // 
      // alignMiddleToolStripButton
      // 
      alignMiddleToolStripButton.Image = (System.Drawing.Image)resources.GetObject("alignMiddleToolStripButton.Image");
      alignMiddleToolStripButton.ImageTransparentColor = Color.Magenta;
      alignMiddleToolStripButton.Name = "alignMiddleToolStripButton";
      alignMiddleToolStripButton.Size = new Size(84, 35);
      alignMiddleToolStripButton.Text = "Align Middles";
      alignMiddleToolStripButton.TextImageRelation = TextImageRelation.ImageAboveText;
      alignMiddleToolStripButton.Click += alignMiddleToolStripButton_Click;
      // 
      // alignBottomToolStripButton
      // 
      alignBottomToolStripButton.Image = (System.Drawing.Image)resources.GetObject("alignBottomToolStripButton.Image");
      alignBottomToolStripButton.ImageTransparentColor = Color.Magenta;
      alignBottomToolStripButton.Name = "alignBottomToolStripButton";
      alignBottomToolStripButton.Size = new Size(87, 35);
      alignBottomToolStripButton.Text = "Align Bottoms";
      alignBottomToolStripButton.TextImageRelation = TextImageRelation.ImageAboveText;
      alignBottomToolStripButton.Click += alignBottomToolStripButton_Click;
      // 
      // toolStripSeparator6
      // 
      toolStripSeparator6.Name = "toolStripSeparator6";
      toolStripSeparator6.Size = new Size(6, 38);
      // 
      // groupFunctionsToolStrip
      // 
      groupFunctionsToolStrip.Dock = DockStyle.None;
      groupFunctionsToolStrip.GripStyle = ToolStripGripStyle.Hidden;
      groupFunctionsToolStrip.Items.AddRange(new ToolStripItem[] {
        alignLeftToolStripButton,
        alignCenterToolStripButton,
        alignRightToolStripButton,
        toolStripSeparator5,
        alignTopToolStripButton,
        alignMiddleToolStripButton,
        alignBottomToolStripButton,
        toolStripSeparator6,
        sameWidthToolStripButton,
        sameHeightToolStripButton,
        toolStripSeparator9,
        horizSpaceEqualToolStripButton,
        horizSpaceIncreaseToolStripButton,
        horizSpaceDecreaseToolStripButton,
        horizSpaceRemoveToolStripButton,
        toolStripSeparator8,
        vertSpaceEqualToolStripButton,
        vertSpaceIncreaseToolStripButton,
        vertSpaceDecreaseToolStripButton,
        vertSpaceRemoveToolStripButton});
      groupFunctionsToolStrip.Location = new Point(3, 38);
      groupFunctionsToolStrip.Name = "groupFunctionsToolStrip";
      groupFunctionsToolStrip.Size = new Size(1498, 38);
      groupFunctionsToolStrip.TabIndex = 8;
      groupFunctionsToolStrip.Text = "Group Actions";
      // 
      // sameWidthToolStripButton
      // 
      sameWidthToolStripButton.Image = (System.Drawing.Image)resources.GetObject("sameWidthToolStripButton.Image");
      sameWidthToolStripButton.ImageTransparentColor = Color.Magenta;
      sameWidthToolStripButton.Name = "sameWidthToolStripButton";
      sameWidthToolStripButton.Size = new Size(107, 35);
      sameWidthToolStripButton.Text = "Make Same Width";
      sameWidthToolStripButton.TextImageRelation = TextImageRelation.ImageAboveText;
      sameWidthToolStripButton.Click += sameWidthToolStripButton_Click;
      // 
      // sameHeightToolStripButton
      // 
      sameHeightToolStripButton.Image = (System.Drawing.Image)resources.GetObject("sameHeightToolStripButton.Image");
      sameHeightToolStripButton.ImageTransparentColor = Color.Magenta;
      sameHeightToolStripButton.Name = "sameHeightToolStripButton";
      sameHeightToolStripButton.Size = new Size(111, 35);
      sameHeightToolStripButton.Text = "Make Same Height";
      sameHeightToolStripButton.TextImageRelation = TextImageRelation.ImageAboveText;
      sameHeightToolStripButton.Click += sameHeightToolStripButton_Click;
      // 
      // toolStripSeparator9
      // 
      toolStripSeparator9.Name = "toolStripSeparator9";
      toolStripSeparator9.Size = new Size(6, 38);
      // 
      // horizSpaceEqualToolStripButton
      // 
      horizSpaceEqualToolStripButton.Image = (System.Drawing.Image)resources.GetObject("horizSpaceEqualToolStripButton.Image");
      horizSpaceEqualToolStripButton.ImageTransparentColor = Color.Magenta;
      horizSpaceEqualToolStripButton.Name = "horizSpaceEqualToolStripButton";
      horizSpaceEqualToolStripButton.Size = new Size(105, 35);
      horizSpaceEqualToolStripButton.Text = "Horiz Space Equal";
      horizSpaceEqualToolStripButton.TextImageRelation = TextImageRelation.ImageAboveText;
      horizSpaceEqualToolStripButton.Click += horizSpaceEqualToolStripButton_Click;
      // 
      // horizSpaceIncreaseToolStripButton
      // 
      horizSpaceIncreaseToolStripButton.Image = (System.Drawing.Image)resources.GetObject("horizSpaceIncreaseToolStripButton.Image");
      horizSpaceIncreaseToolStripButton.ImageTransparentColor = Color.Magenta;
      horizSpaceIncreaseToolStripButton.Name = "horizSpaceIncreaseToolStripButton";
      horizSpaceIncreaseToolStripButton.Size = new Size(92, 35);
      horizSpaceIncreaseToolStripButton.Text = "Horiz Space Inc";
      horizSpaceIncreaseToolStripButton.TextImageRelation = TextImageRelation.ImageAboveText;
      horizSpaceIncreaseToolStripButton.Click += HorizSpaceIncreaseToolStripButton_Click;
      // 
      // horizSpaceDecreaseToolStripButton
      // 
      horizSpaceDecreaseToolStripButton.Image = (System.Drawing.Image)resources.GetObject("horizSpaceDecreaseToolStripButton.Image");
      horizSpaceDecreaseToolStripButton.ImageTransparentColor = Color.Magenta;
      horizSpaceDecreaseToolStripButton.Name = "horizSpaceDecreaseToolStripButton";
      horizSpaceDecreaseToolStripButton.Size = new Size(96, 35);
      horizSpaceDecreaseToolStripButton.Text = "Horiz Space Dec";
      horizSpaceDecreaseToolStripButton.TextImageRelation = TextImageRelation.ImageAboveText;
      horizSpaceDecreaseToolStripButton.Click += HorizSpaceDecreaseToolStripButton_Click;
      // 
      // horizSpaceRemoveToolStripButton
      // 
      horizSpaceRemoveToolStripButton.Image = (System.Drawing.Image)resources.GetObject("horizSpaceRemoveToolStripButton.Image");
      horizSpaceRemoveToolStripButton.ImageTransparentColor = Color.Magenta;
      horizSpaceRemoveToolStripButton.Name = "horizSpaceRemoveToolStripButton";
      horizSpaceRemoveToolStripButton.Size = new Size(119, 35);
      horizSpaceRemoveToolStripButton.Text = "Remove Horiz Space";
      horizSpaceRemoveToolStripButton.TextImageRelation = TextImageRelation.ImageAboveText;
      horizSpaceRemoveToolStripButton.ToolTipText = "Remove Horizontal Spacing";
      horizSpaceRemoveToolStripButton.Click += horizSpaceRemoveToolStripButton_Click;
      // 
      // toolStripSeparator8
      // 
      toolStripSeparator8.Name = "toolStripSeparator8";
      toolStripSeparator8.Size = new Size(6, 38);
      // 
      // vertSpaceEqualToolStripButton
      // 
      vertSpaceEqualToolStripButton.Image = (System.Drawing.Image)resources.GetObject("vertSpaceEqualToolStripButton.Image");
      vertSpaceEqualToolStripButton.ImageTransparentColor = Color.Magenta;
      vertSpaceEqualToolStripButton.Name = "vertSpaceEqualToolStripButton";
      vertSpaceEqualToolStripButton.Size = new Size(97, 35);
      vertSpaceEqualToolStripButton.Text = "Vert Space Equal";
      vertSpaceEqualToolStripButton.TextImageRelation = TextImageRelation.ImageAboveText;
      vertSpaceEqualToolStripButton.Click += VertSpaceEqualToolStripButton_Click;
      // 
      // vertSpaceIncreaseToolStripButton
      // 
      vertSpaceIncreaseToolStripButton.Image = (System.Drawing.Image)resources.GetObject("vertSpaceIncreaseToolStripButton.Image");
      vertSpaceIncreaseToolStripButton.ImageTransparentColor = Color.Magenta;
      vertSpaceIncreaseToolStripButton.Name = "vertSpaceIncreaseToolStripButton";
      vertSpaceIncreaseToolStripButton.Size = new Size(84, 35);
      vertSpaceIncreaseToolStripButton.Text = "Vert Space Inc";
      vertSpaceIncreaseToolStripButton.TextImageRelation = TextImageRelation.ImageAboveText;
      vertSpaceIncreaseToolStripButton.Click += VertSpaceIncreaseToolStripButton_Click;
      // 
      // vertSpaceDecreaseToolStripButton
      // 
      vertSpaceDecreaseToolStripButton.Image = (System.Drawing.Image)resources.GetObject("vertSpaceDecreaseToolStripButton.Image");
      vertSpaceDecreaseToolStripButton.ImageTransparentColor = Color.Magenta;
      vertSpaceDecreaseToolStripButton.Name = "vertSpaceDecreaseToolStripButton";
      vertSpaceDecreaseToolStripButton.Size = new Size(88, 35);
      vertSpaceDecreaseToolStripButton.Text = "Vert Space Dec";
      vertSpaceDecreaseToolStripButton.TextImageRelation = TextImageRelation.ImageAboveText;
      vertSpaceDecreaseToolStripButton.Click += VertSpaceDecreaseToolStripButton_Click;
      // 
      // vertSpaceRemoveToolStripButton
      // 
      vertSpaceRemoveToolStripButton.Image = (System.Drawing.Image)resources.GetObject("vertSpaceRemoveToolStripButton.Image");
      vertSpaceRemoveToolStripButton.ImageTransparentColor = Color.Magenta;
      vertSpaceRemoveToolStripButton.Name = "vertSpaceRemoveToolStripButton";
      vertSpaceRemoveToolStripButton.Size = new Size(111, 35);
      vertSpaceRemoveToolStripButton.Text = "Remove Vert Space";
      vertSpaceRemoveToolStripButton.TextImageRelation = TextImageRelation.ImageAboveText;
      vertSpaceRemoveToolStripButton.Click += vertSpaceRemoveToolStripButton_Click;
      // 
      // toolStrip1
      // 
      toolStrip1.Dock = DockStyle.None;
      toolStrip1.GripStyle = ToolStripGripStyle.Hidden;
      toolStrip1.Items.AddRange(new ToolStripItem[] {
        newToolStripButton,
        openToolStripButton,
        saveToolStripButton,
        saveAlltoolStripButton,
        toolStripSeparator,
        cutToolStripButton,
        copyToolStripButton,
        pasteToolStripButton,
        toolStripSeparator1,
        undoToolStripButton,
        redoToolStripButton,
        toolStripSeparator3,
        zoomInToolStripButton,
        zoomOutToolStripButton,
        toolStripSeparator2,
        lockToolStripButton,
        groupToolStripButton});
      toolStrip1.LayoutStyle = ToolStripLayoutStyle.Flow;
      toolStrip1.Location = new Point(899, 0);
      toolStrip1.Name = "toolStrip1";
      toolStrip1.Size = new Size(571, 38);
      toolStrip1.TabIndex = 9;
      toolStrip1.Text = "toolStrip1";
      // 
      // newToolStripButton
      // 
      newToolStripButton.Image = (System.Drawing.Image)resources.GetObject("newToolStripButton.Image");
      newToolStripButton.ImageTransparentColor = Color.Magenta;
      newToolStripButton.Name = "newToolStripButton";
      newToolStripButton.Size = new Size(35, 35);
      newToolStripButton.Text = "New";
      newToolStripButton.TextImageRelation = TextImageRelation.ImageAboveText;
      newToolStripButton.Click += newToolStripMenuItem_Click;
      // 
      // openToolStripButton
      // 
      openToolStripButton.Image = (System.Drawing.Image)resources.GetObject("openToolStripButton.Image");
      openToolStripButton.ImageTransparentColor = Color.Magenta;
      openToolStripButton.Name = "openToolStripButton";
      openToolStripButton.Size = new Size(40, 35);
      openToolStripButton.Text = "Open";
      openToolStripButton.TextImageRelation = TextImageRelation.ImageAboveText;
      openToolStripButton.Click += openToolStripButton_Click;
      // 
      // saveToolStripButton
      // 
      saveToolStripButton.Image = (System.Drawing.Image)resources.GetObject("saveToolStripButton.Image");
      saveToolStripButton.ImageTransparentColor = Color.Magenta;
      saveToolStripButton.Name = "saveToolStripButton";
      saveToolStripButton.Size = new Size(35, 35);
      saveToolStripButton.Text = "Save";
      saveToolStripButton.TextImageRelation = TextImageRelation.ImageAboveText;
      saveToolStripButton.Click += saveToolStripButton_Click;
      // 
      // saveAlltoolStripButton
      // 
      saveAlltoolStripButton.Image = (System.Drawing.Image)resources.GetObject("saveAlltoolStripButton.Image");
      saveAlltoolStripButton.ImageTransparentColor = Color.Magenta;
      saveAlltoolStripButton.Name = "saveAlltoolStripButton";
      saveAlltoolStripButton.Size = new Size(52, 35);
      saveAlltoolStripButton.Text = "Save All";
      saveAlltoolStripButton.TextImageRelation = TextImageRelation.ImageAboveText;
      saveAlltoolStripButton.Click += saveAlltoolStripButton_Click;
      // 
      // toolStripSeparator
      // 
      toolStripSeparator.Name = "toolStripSeparator";
      toolStripSeparator.Size = new Size(6, 23);
      // 
      // cutToolStripButton
      // 
      cutToolStripButton.Image = (System.Drawing.Image)resources.GetObject("cutToolStripButton.Image");
      cutToolStripButton.ImageTransparentColor = Color.Magenta;
      cutToolStripButton.Name = "cutToolStripButton";
      cutToolStripButton.Size = new Size(30, 35);
      cutToolStripButton.Text = "Cut";
      cutToolStripButton.TextImageRelation = TextImageRelation.ImageAboveText;
      cutToolStripButton.Click += cutToolStripButton_Click;
      // 
      // copyToolStripButton
      // 
      copyToolStripButton.Image = (System.Drawing.Image)resources.GetObject("copyToolStripButton.Image");
      copyToolStripButton.ImageTransparentColor = Color.Magenta;
      copyToolStripButton.Name = "copyToolStripButton";
      copyToolStripButton.Size = new Size(39, 35);
      copyToolStripButton.Text = "Copy";
      copyToolStripButton.TextImageRelation = TextImageRelation.ImageAboveText;
      copyToolStripButton.Click += copyToolStripButton_Click;
      // 
      // pasteToolStripButton
      // 
      pasteToolStripButton.Image = (System.Drawing.Image)resources.GetObject("pasteToolStripButton.Image");
      pasteToolStripButton.ImageTransparentColor = Color.Magenta;
      pasteToolStripButton.Name = "pasteToolStripButton";
      pasteToolStripButton.Size = new Size(39, 35);
      pasteToolStripButton.Text = "Paste";
      pasteToolStripButton.TextImageRelation = TextImageRelation.ImageAboveText;
      pasteToolStripButton.Click += pasteToolStripButton_Click;
      // 
      // toolStripSeparator1
      // 
      toolStripSeparator1.Name = "toolStripSeparator1";
      toolStripSeparator1.Size = new Size(6, 23);
      // 
      // undoToolStripButton
      // 
      undoToolStripButton.Image = (System.Drawing.Image)resources.GetObject("undoToolStripButton.Image");
      undoToolStripButton.ImageTransparentColor = Color.Magenta;
      undoToolStripButton.Name = "undoToolStripButton";
      undoToolStripButton.Size = new Size(40, 35);
      undoToolStripButton.Text = "Undo";
      undoToolStripButton.TextImageRelation = TextImageRelation.ImageAboveText;
      undoToolStripButton.Click += undoToolStripButton_Click;
      // 
      // redoToolStripButton
      // 
      redoToolStripButton.Image = (System.Drawing.Image)resources.GetObject("redoToolStripButton.Image");
      redoToolStripButton.ImageTransparentColor = Color.Magenta;
      redoToolStripButton.Name = "redoToolStripButton";
      redoToolStripButton.Size = new Size(38, 35);
      redoToolStripButton.Text = "Redo";
      redoToolStripButton.TextImageRelation = TextImageRelation.ImageAboveText;
      redoToolStripButton.Click += redoToolStripButton_Click;
      // 
      // toolStripSeparator3
      // 
      toolStripSeparator3.Name = "toolStripSeparator3";
      toolStripSeparator3.Size = new Size(6, 23);
      // 
      // zoomInToolStripButton
      // 
      zoomInToolStripButton.Image = (System.Drawing.Image)resources.GetObject("zoomInToolStripButton.Image");
      zoomInToolStripButton.ImageTransparentColor = Color.Magenta;
      zoomInToolStripButton.Name = "zoomInToolStripButton";
      zoomInToolStripButton.Size = new Size(56, 35);
      zoomInToolStripButton.Text = "Zoom In";
      zoomInToolStripButton.TextImageRelation = TextImageRelation.ImageAboveText;
      zoomInToolStripButton.Click += zoomInToolStripButton_Click;
      // 
      // zoomOutToolStripButton
      // 
      zoomOutToolStripButton.Image = (System.Drawing.Image)resources.GetObject("zoomOutToolStripButton.Image");
      zoomOutToolStripButton.ImageTransparentColor = Color.Magenta;
      zoomOutToolStripButton.Name = "zoomOutToolStripButton";
      zoomOutToolStripButton.Size = new Size(66, 35);
      zoomOutToolStripButton.Text = "Zoom Out";
      zoomOutToolStripButton.TextImageRelation = TextImageRelation.ImageAboveText;
      zoomOutToolStripButton.Click += zoomOutToolStripButton_Click;
      // 
      // toolStripSeparator2
      // 
      toolStripSeparator2.Name = "toolStripSeparator2";
      toolStripSeparator2.Size = new Size(6, 23);
      // 
      // lockToolStripButton
      // 
      lockToolStripButton.Image = (System.Drawing.Image)resources.GetObject("lockToolStripButton.Image");
      lockToolStripButton.ImageTransparentColor = Color.Magenta;
      lockToolStripButton.Name = "lockToolStripButton";
      lockToolStripButton.Size = new Size(76, 35);
      lockToolStripButton.Text = "Lock Item(s)";
      lockToolStripButton.TextImageRelation = TextImageRelation.ImageAboveText;
      lockToolStripButton.Click += lockToolStripButton_Click;
      // 
      // groupToolStripButton
      // 
      groupToolStripButton.Image = (System.Drawing.Image)resources.GetObject("groupToolStripButton.Image");
      groupToolStripButton.ImageTransparentColor = Color.Magenta;
      groupToolStripButton.Name = "groupToolStripButton";
      groupToolStripButton.Size = new Size(76, 35);
      groupToolStripButton.Text = "Group Items";
      groupToolStripButton.TextImageRelation = TextImageRelation.ImageAboveText;
      groupToolStripButton.Visible = false;
      // 
      // toolStripPanel1
      // 
      toolStripPanel1.Controls.Add(toolStrip2);
      toolStripPanel1.Controls.Add(toolStrip1);
      toolStripPanel1.Controls.Add(groupFunctionsToolStrip);
      toolStripPanel1.Dock = DockStyle.Top;
      toolStripPanel1.Location = new Point(0, 24);
      toolStripPanel1.Name = "toolStripPanel1";
      toolStripPanel1.Orientation = Orientation.Horizontal;
      toolStripPanel1.RowMargin = new Padding(3, 0, 0, 0);
      toolStripPanel1.Size = new Size(2218, 76);
      // 
      // toolStripStatusLabel1
      // 
      toolStripStatusLabel1.Name = "toolStripStatusLabel1";
      toolStripStatusLabel1.Size = new Size(118, 17);
      toolStripStatusLabel1.Text = "toolStripStatusLabel1";
      // 
      // Form_Editor
      // 
      AutoScaleDimensions = new SizeF(6F, 13F);
      AutoScaleMode = AutoScaleMode.Font;
      ClientSize = new Size(2218, 1169);
      Controls.Add(dockPanel1);
      Controls.Add(toolStripPanel1);
      Controls.Add(statusStrip1);
      Controls.Add(menuStrip1);
      DoubleBuffered = true;
      Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
      IsMdiContainer = true;
      KeyPreview = true;
      MainMenuStrip = menuStrip1;
      Name = "Form_Editor";
      Text = "Template Editor";
      WindowState = FormWindowState.Maximized;
      Load += EditorForm_Load;
      KeyDown += Form_Editor_KeyDown;
      menuStrip1.ResumeLayout(false);
      menuStrip1.PerformLayout();
      statusStrip1.ResumeLayout(false);
      statusStrip1.PerformLayout();
      toolStrip2.ResumeLayout(false);
      toolStrip2.PerformLayout();
      groupFunctionsToolStrip.ResumeLayout(false);
      groupFunctionsToolStrip.PerformLayout();
      toolStrip1.ResumeLayout(false);
      toolStrip1.PerformLayout();
      toolStripPanel1.ResumeLayout(false);
      toolStripPanel1.PerformLayout();
      ResumeLayout(false);
      PerformLayout();
    }
  }
}
