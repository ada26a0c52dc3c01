/*
 * Shows the licensing service's activation state, organisation and expiry in a fixed dialog, and
 * lets the user submit a licence key. The constructor records the state at opening, then fills the
 * labels through ShowState. Each Activate click trims the key, passes it to the service, reports
 * the outcome and refreshes the labels. LicenseChanged compares the state after each attempt with
 * the one at opening, so the caller can read it once the window closes. Enter presses Activate and
 * Escape presses Close.
 */
using System;
using System.Windows.Forms;
using LanviTia.TenDukeClients.DesktopCommon.Enum;
using LanviTia.TenDukeClients.Services.Interfaces;

namespace Welvanix.DisplayLink.MainCommon.Forms
{
	/// <summary>
	/// Window showing the activation state of the licence and letting the user activate it
	/// with a licence key through the licensing service.
	/// </summary>
	public class LicenseActivationForm : Form
	{
		/// <summary>
		/// Service that knows the licence and talks to the licence server.
		/// </summary>
		private readonly ILicensingService licensingService;
		/// <summary>
		/// Activation state when the window was opened.
		/// </summary>
		private readonly ActivationState initialState;

		private System.Windows.Forms.Label stateCaptionLabel;
		private System.Windows.Forms.Label stateLabel;
		private System.Windows.Forms.Label organizationCaptionLabel;
		private System.Windows.Forms.Label organizationLabel;
		private System.Windows.Forms.Label expiryCaptionLabel;
		private System.Windows.Forms.Label expiryLabel;
		private System.Windows.Forms.Label keyCaptionLabel;
		private System.Windows.Forms.TextBox keyTextBox;
		private System.Windows.Forms.Button activateButton;
		private System.Windows.Forms.Label resultLabel;
		private System.Windows.Forms.Button closeButton;

		/// <summary>
		/// Creates the window.
		/// </summary>
		/// <param name="licensingService">Service holding the licence.</param>
		/// <param name="owner">Window that owns this one; may be null.</param>
		public LicenseActivationForm(ILicensingService licensingService, IWin32Window owner)
		{
			// The labels must exist before ShowState writes to them below.
			InitializeComponent();
			this.licensingService = licensingService;
			// Read before any activation, so LicenseChanged always compares against the state the
			// window opened with.
			this.initialState = licensingService.ActivationState;
			// An owner that is not a Form gives null here, and the window then has no owner.
			this.Owner = owner as Form;
			ShowState();
		}

		/// <summary>
		/// True when an activation made in this window changed the activation state.
		/// </summary>
		public bool LicenseChanged
		{
			get;
			private set;
		}

		/// <summary>
		/// Shows the service's current activation state, organisation and expiry.
		/// </summary>
		private void ShowState()
		{
			ActivationState state = this.licensingService.ActivationState;
			switch (state)
			{
				case ActivationState.Licensed:
					this.stateLabel.Text = "Licensed";
					break;
				case ActivationState.Trial:
					this.stateLabel.Text = "Trial";
					break;
				case ActivationState.NotActivated:
					this.stateLabel.Text = "Not activated";
					break;
				default:
					this.stateLabel.Text = "Unknown";
					break;
			}
			this.organizationLabel.Text = string.IsNullOrEmpty(this.licensingService.OrganizationName) ? "-" : this.licensingService.OrganizationName;
			// A trial shows days left; otherwise a missing expiry date reads "Never" only when
			// Licensed, so NotActivated with no date shows "-".
			if (state == ActivationState.Trial)
			{
				this.expiryCaptionLabel.Text = "Trial days left:";
				this.expiryLabel.Text = this.licensingService.TrialPeriodDaysRemaining.ToString();
			}
			else
			{
				DateTime? expiry = this.licensingService.BaseFeatureExpirationDate;
				this.expiryCaptionLabel.Text = "Expires:";
				this.expiryLabel.Text = expiry.HasValue ? expiry.Value.ToShortDateString() : (state == ActivationState.Licensed ? "Never" : "-");
			}
		}

		/// <summary>
		/// Asks the licensing service to activate with the key entered.
		/// </summary>
		private void activateButton_Click(object sender, EventArgs e)
		{
			// Trimming keeps spaces around a pasted key from reaching the service.
			bool activated = this.licensingService.Activate(this.keyTextBox.Text.Trim());
			// Set after every attempt, even a refused one, by comparing with the opening state
			// rather than the previous click: NotActivated, then Licensed, then a refused key
			// still leaves it true.
			this.LicenseChanged = this.licensingService.ActivationState != this.initialState;
			this.resultLabel.ForeColor = activated ? System.Drawing.SystemColors.ControlText : System.Drawing.Color.DarkRed;
			this.resultLabel.Text = activated ? "Activated." : "Activation refused by the licence server.";
			// An activation can change the state, organisation and expiry, so all labels are
			// refreshed.
			ShowState();
		}

		private void InitializeComponent()
		{
			this.stateCaptionLabel = new System.Windows.Forms.Label();
			this.stateLabel = new System.Windows.Forms.Label();
			this.organizationCaptionLabel = new System.Windows.Forms.Label();
			this.organizationLabel = new System.Windows.Forms.Label();
			this.expiryCaptionLabel = new System.Windows.Forms.Label();
			this.expiryLabel = new System.Windows.Forms.Label();
			this.keyCaptionLabel = new System.Windows.Forms.Label();
			this.keyTextBox = new System.Windows.Forms.TextBox();
			this.activateButton = new System.Windows.Forms.Button();
			this.resultLabel = new System.Windows.Forms.Label();
			this.closeButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// stateCaptionLabel
			// 
			this.stateCaptionLabel.AutoSize = true;
			this.stateCaptionLabel.Location = new System.Drawing.Point(12, 15);
			this.stateCaptionLabel.Name = "stateCaptionLabel";
			this.stateCaptionLabel.TabIndex = 0;
			this.stateCaptionLabel.Text = "Activation state:";
			// 
			// stateLabel
			// 
			this.stateLabel.AutoSize = true;
			this.stateLabel.Font = new System.Drawing.Font(System.Windows.Forms.Control.DefaultFont, System.Drawing.FontStyle.Bold);
			this.stateLabel.Location = new System.Drawing.Point(120, 15);
			this.stateLabel.Name = "stateLabel";
			this.stateLabel.TabIndex = 1;
			// 
			// organizationCaptionLabel
			// 
			this.organizationCaptionLabel.AutoSize = true;
			this.organizationCaptionLabel.Location = new System.Drawing.Point(12, 38);
			this.organizationCaptionLabel.Name = "organizationCaptionLabel";
			this.organizationCaptionLabel.TabIndex = 2;
			this.organizationCaptionLabel.Text = "Licensed to:";
			// 
			// organizationLabel
			// 
			this.organizationLabel.AutoSize = true;
			this.organizationLabel.Location = new System.Drawing.Point(120, 38);
			this.organizationLabel.Name = "organizationLabel";
			this.organizationLabel.TabIndex = 3;
			// 
			// expiryCaptionLabel
			// 
			this.expiryCaptionLabel.AutoSize = true;
			this.expiryCaptionLabel.Location = new System.Drawing.Point(12, 61);
			this.expiryCaptionLabel.Name = "expiryCaptionLabel";
			this.expiryCaptionLabel.TabIndex = 4;
			// 
			// expiryLabel
			// 
			this.expiryLabel.AutoSize = true;
			this.expiryLabel.Location = new System.Drawing.Point(120, 61);
			this.expiryLabel.Name = "expiryLabel";
			this.expiryLabel.TabIndex = 5;
			// 
			// keyCaptionLabel
			// 
			this.keyCaptionLabel.AutoSize = true;
			this.keyCaptionLabel.Location = new System.Drawing.Point(12, 96);
			this.keyCaptionLabel.Name = "keyCaptionLabel";
			this.keyCaptionLabel.TabIndex = 6;
			this.keyCaptionLabel.Text = "Licence key:";
			// 
			// keyTextBox
			// 
			this.keyTextBox.Location = new System.Drawing.Point(12, 114);
			this.keyTextBox.Name = "keyTextBox";
			this.keyTextBox.Size = new System.Drawing.Size(279, 20);
			this.keyTextBox.TabIndex = 7;
			// 
			// activateButton
			// 
			this.activateButton.Location = new System.Drawing.Point(297, 112);
			this.activateButton.Name = "activateButton";
			this.activateButton.Size = new System.Drawing.Size(75, 23);
			this.activateButton.TabIndex = 8;
			this.activateButton.Text = "Activate";
			this.activateButton.Click += new System.EventHandler(this.activateButton_Click);
			// 
			// resultLabel
			// 
			this.resultLabel.AutoSize = true;
			this.resultLabel.Location = new System.Drawing.Point(12, 142);
			this.resultLabel.Name = "resultLabel";
			this.resultLabel.TabIndex = 9;
			// 
			// closeButton
			// 
			this.closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.closeButton.Location = new System.Drawing.Point(297, 168);
			this.closeButton.Name = "closeButton";
			this.closeButton.Size = new System.Drawing.Size(75, 23);
			this.closeButton.TabIndex = 10;
			this.closeButton.Text = "Close";
			// 
			// LicenseActivationForm
			// 
			this.AcceptButton = this.activateButton;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.closeButton;
			this.ClientSize = new System.Drawing.Size(384, 203);
			this.Controls.Add(this.stateCaptionLabel);
			this.Controls.Add(this.stateLabel);
			this.Controls.Add(this.organizationCaptionLabel);
			this.Controls.Add(this.organizationLabel);
			this.Controls.Add(this.expiryCaptionLabel);
			this.Controls.Add(this.expiryLabel);
			this.Controls.Add(this.keyCaptionLabel);
			this.Controls.Add(this.keyTextBox);
			this.Controls.Add(this.activateButton);
			this.Controls.Add(this.resultLabel);
			this.Controls.Add(this.closeButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LicenseActivationForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Licence Activation";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
