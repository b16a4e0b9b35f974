/*
 * Shows a web page in a modal dialog and returns whether the user snoozed it. One ShowDialog
 * overload only navigates to a given URL and keeps the alarm bar hidden. The other stores a proxy,
 * an alarm and an instance ID, then subscribes to proxy invalidations and applies privileges
 * before showing the alarm bar. Ack and Nack go through the proxy and close the dialog only on
 * success. Snooze sets the result that is returned once the modal loop ends. Dispose detaches the
 * proxy handler.
 */
#region Using...

using System;
using System.Windows.Forms;
using System.Drawing;

using Lantedor.Sentinel.Resources;
using Lantedor.Sentinel.DSProxy;
using Lantedor.Sentinel.DSProxy.BO;
using Lantedor.Sentinel.Common.Enumerations;
using Lantedor.Security.Url;
using Lantedor.Synergis.Common.Enumerations;
using System.ComponentModel;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Windows.Forms;
using Lantedor.Windows.Forms.Controls;

#endregion

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Summary description for WebBrowserDlg.
    /// </summary>
    public sealed class WebBrowserDlg : StormForm
    {

        #region Windows Form Designer generated code
        /// <summary>
        /// Initializes the Form.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_objWebBrowser = new System.Windows.Forms.WebBrowser();
            this.m_pnlAlarm = new Lantedor.Windows.Forms.Controls.StormPanel();
            this.m_lblAlarm = new Lantedor.Windows.Forms.Controls.StormLabel();
            this.m_btnClose = new Lantedor.Windows.Forms.Controls.StormButton();
            this.m_btnNack = new Lantedor.Windows.Forms.Controls.StormButton();
            this.m_btnSnooze = new Lantedor.Windows.Forms.Controls.StormButton();
            this.m_btnAck = new Lantedor.Windows.Forms.Controls.StormButton();
            this.m_pnlAlarm.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_objWebBrowser
            // 
            this.m_objWebBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_objWebBrowser.Location = new System.Drawing.Point(0, 0);
            this.m_objWebBrowser.MinimumSize = new System.Drawing.Size(640, 435);
            this.m_objWebBrowser.Name = "m_objWebBrowser";
            this.m_objWebBrowser.Size = new System.Drawing.Size(1024, 648);
            this.m_objWebBrowser.TabIndex = 6;
            // 
            // m_pnlAlarm
            // 
            this.m_pnlAlarm.BackColor = System.Drawing.Color.Transparent;
            this.m_pnlAlarm.Controls.Add(this.m_lblAlarm);
            this.m_pnlAlarm.Controls.Add(this.m_btnClose);
            this.m_pnlAlarm.Controls.Add(this.m_btnNack);
            this.m_pnlAlarm.Controls.Add(this.m_btnSnooze);
            this.m_pnlAlarm.Controls.Add(this.m_btnAck);
            this.m_pnlAlarm.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.m_pnlAlarm.Location = new System.Drawing.Point(0, 418);
            this.m_pnlAlarm.Name = "m_pnlAlarm";
            this.m_pnlAlarm.PaintTexture = false;
            this.m_pnlAlarm.Size = new System.Drawing.Size(644, 45);
            this.m_pnlAlarm.TabIndex = 5;
            this.m_pnlAlarm.Visible = false;
            // 
            // m_lblAlarm
            // 
            this.m_lblAlarm.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.m_lblAlarm.Location = new System.Drawing.Point(8, 11);
            this.m_lblAlarm.Name = "m_lblAlarm";
            this.m_lblAlarm.Size = new System.Drawing.Size(496, 24);
            this.m_lblAlarm.TabIndex = 4;
            // 
            // m_btnClose
            // 
            this.m_btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnClose.Behavior.Animate = false;
            this.m_btnClose.Behavior.Flash = false;
            this.m_btnClose.Behavior.IsToggled = false;
            this.m_btnClose.Behavior.PaintHover = true;
            this.m_btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnClose.Location = new System.Drawing.Point(608, 8);
            this.m_btnClose.Name = "m_btnClose";
            this.m_btnClose.ShowImage = true;
            this.m_btnClose.ShowText = false;
            this.m_btnClose.Size = new System.Drawing.Size(32, 32);
            this.m_btnClose.TabIndex = 3;
            this.m_btnClose.Text = "Close";
            this.m_btnClose.ToolTip = "";
            this.m_btnClose.UseVisualStyleBackColor = true;
            this.m_btnClose.Click += new System.EventHandler(this.OnButtonClose_Click);
            // 
            // m_btnNack
            // 
            this.m_btnNack.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnNack.Behavior.Animate = false;
            this.m_btnNack.Behavior.Flash = false;
            this.m_btnNack.Behavior.IsToggled = false;
            this.m_btnNack.Behavior.PaintHover = true;
            this.m_btnNack.Location = new System.Drawing.Point(544, 8);
            this.m_btnNack.Name = "m_btnNack";
            this.m_btnNack.ShowImage = true;
            this.m_btnNack.ShowText = false;
            this.m_btnNack.Size = new System.Drawing.Size(32, 32);
            this.m_btnNack.TabIndex = 1;
            this.m_btnNack.Text = "Nack";
            this.m_btnNack.ToolTip = "";
            this.m_btnNack.UseVisualStyleBackColor = true;
            this.m_btnNack.Click += new System.EventHandler(this.OnButtonNack_Click);
            // 
            // m_btnSnooze
            // 
            this.m_btnSnooze.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnSnooze.Behavior.Animate = false;
            this.m_btnSnooze.Behavior.Flash = false;
            this.m_btnSnooze.Behavior.IsToggled = false;
            this.m_btnSnooze.Behavior.PaintHover = true;
            this.m_btnSnooze.Location = new System.Drawing.Point(576, 8);
            this.m_btnSnooze.Name = "m_btnSnooze";
            this.m_btnSnooze.ShowImage = true;
            this.m_btnSnooze.ShowText = false;
            this.m_btnSnooze.Size = new System.Drawing.Size(32, 32);
            this.m_btnSnooze.TabIndex = 2;
            this.m_btnSnooze.Text = "Snooze";
            this.m_btnSnooze.ToolTip = "";
            this.m_btnSnooze.UseVisualStyleBackColor = true;
            this.m_btnSnooze.Click += new System.EventHandler(this.OnButtonSnooze_Click);
            // 
            // m_btnAck
            // 
            this.m_btnAck.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnAck.Behavior.Animate = false;
            this.m_btnAck.Behavior.Flash = false;
            this.m_btnAck.Behavior.IsToggled = false;
            this.m_btnAck.Behavior.PaintHover = true;
            this.m_btnAck.Location = new System.Drawing.Point(512, 8);
            this.m_btnAck.Name = "m_btnAck";
            this.m_btnAck.ShowImage = true;
            this.m_btnAck.ShowText = false;
            this.m_btnAck.Size = new System.Drawing.Size(32, 32);
            this.m_btnAck.TabIndex = 0;
            this.m_btnAck.Text = "Ack";
            this.m_btnAck.ToolTip = "";
            this.m_btnAck.UseVisualStyleBackColor = true;
            this.m_btnAck.Click += new System.EventHandler(this.OnButtonAck_Click);
            // 
            // WebBrowserDlg
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.m_btnClose;
            this.ClientSize = new System.Drawing.Size(1024, 693);
            this.Controls.Add(this.m_objWebBrowser);
            this.Controls.Add(this.m_pnlAlarm);
            this.MinimumSize = new System.Drawing.Size(640, 480);
            this.Name = "WebBrowserDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "WedBrowserDlg";
            this.m_pnlAlarm.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Dialog result
        /// </summary>
        public enum WebBrowserResult { Normal, Snoozed }

        /// <summary>
        /// Null in the URL-only overload, and possibly in the alarm overload too; every use is
        /// null-checked except the invalidation handler, which only runs after SubscribeProxy has
        /// attached it to a non-null proxy.
        /// </summary>
        private TDSProxy             m_objDSProxy;
        private IBOAlarm             m_boAlarm;
        /// <summary>
        /// Stays -1 until the alarm overload assigns it; it is passed unchanged to the acknowledge
        /// call and shown in the title.
        /// </summary>
        private int                  m_nInstanceID = -1;
        /// <summary>
        /// Defaults to Normal, the first enum member; only the Snooze handler sets Snoozed, so
        /// every other way of closing returns Normal.
        /// </summary>
        private WebBrowserResult     m_Result;
        private WebBrowser m_objWebBrowser;
        private StormPanel m_pnlAlarm;
        private StormLabel m_lblAlarm;
        private StormButton m_btnClose;
        private StormButton m_btnNack;
        private StormButton m_btnSnooze;
        private StormButton m_btnAck;
        private System.ComponentModel.IContainer components = null;

        #region Constructors...

        /// <summary>
        /// Default constructor for the WebBrowserDlg class.
        /// </summary>
        public WebBrowserDlg()
        {
            // The designer must run first because InitializeButtons replaces the Behavior and
            // Image of controls that InitializeComponent creates.
            InitializeComponent();
            InitializeButtons();
        }

        #endregion

        #region Call methods...

        /// <summary>
        /// Alias for std Dialog method (no DSProxy)
        /// </summary>
        public WebBrowserResult ShowDialog(IWin32Window owner, string strUrl)
        {
            // The alarm bar holds the Ack, Nack and Snooze buttons, which need an alarm and a
            // proxy, so this overload keeps it hidden.
            m_pnlAlarm.Visible = false;

            // Any exception from navigation or from showing the form is swallowed, and the current
            // result is returned as if the dialog had closed normally.
            try
            {
                m_objWebBrowser.Navigate(strUrl);
                // ShowDialog is modal, so m_Result is read only after one of the button handlers
                // or the Escape key has closed the form.
                ShowDialog(owner);
            }
            catch { return m_Result; }

            return m_Result;
        }

        /// <summary>
        /// Alias for std Dialog method
        /// </summary>
        public WebBrowserResult ShowDialog( IWin32Window owner, 
                                            TDSProxy objDSProxy, 
                                            TBOAlarm boAlarm,
                                            int nInstanceID )
        {
            m_objDSProxy    = objDSProxy;
            m_boAlarm       = boAlarm;
            m_nInstanceID   = nInstanceID;

            // Subscribing before the form is shown lets privilege changes made elsewhere for the
            // logged user re-enable or disable Ack/Nack while the dialog is open.
            SubscribeProxy();
            ApplyPrivileges();

            // With no alarm the dialog is never shown and the method returns the current result at
            // once.
            if (m_boAlarm != null)
            {
                m_pnlAlarm.Visible = true;

                // Title and label share the alarm name and instance, e.g. name "Door" with
                // instance 12 gives "Door #12"; this replaces the localized title set in
                // InitializeButtons.
                Text = m_lblAlarm.Text = string.Format("{0} #{1}", m_boAlarm.Name, m_nInstanceID);

                try
                {
                    // Navigation happens only when the alarm's display URL is enabled and passes
                    // the secure-URI check; otherwise the dialog still opens with an empty browser
                    // and the alarm bar.
                    if(m_boAlarm.AlarmDisplayUrlIsEnabled && SecureUriValidator.IsSecureUri(m_boAlarm.AlarmDisplayUrl))
                    {
                        // Navigate to the web page.
                        m_objWebBrowser.Navigate(m_boAlarm.AlarmDisplayUrl);
                    }

                    ShowDialog(owner);
                }
                catch { return m_Result; }
            }

            return m_Result;
        }

        #endregion

        #region Private methods...

        /// <summary>
        /// Initializes internal buttons.
        /// </summary>
        private void InitializeButtons()
        {
            // Sets the localized title that the URL-only overload keeps; the alarm overload
            // overwrites it.
            Text = TLanguage.GetString(1756);

            // Ack
            m_btnAck.Behavior = new StormButton.ButtonBehavior(
                m_btnAck,
                Lantedor.Windows.Forms.Controls.StormButtonSkinManager.ButtonStyle.GlassUp | Lantedor.Windows.Forms.Controls.StormButtonSkinManager.ButtonStyle.Centered);

            // Nack
            m_btnNack.Behavior = new StormButton.ButtonBehavior(
                m_btnNack,
                Lantedor.Windows.Forms.Controls.StormButtonSkinManager.ButtonStyle.GlassDown | Lantedor.Windows.Forms.Controls.StormButtonSkinManager.ButtonStyle.Centered);

            // Snooze
            m_btnSnooze.Behavior = new StormButton.ButtonBehavior(
                m_btnSnooze,
                Lantedor.Windows.Forms.Controls.StormButtonSkinManager.ButtonStyle.GlassDown | Lantedor.Windows.Forms.Controls.StormButtonSkinManager.ButtonStyle.Centered);

            // Close
            m_btnClose.Behavior = new StormButton.ButtonBehavior(
                m_btnClose,
                Lantedor.Windows.Forms.Controls.StormButtonSkinManager.ButtonStyle.Standard16 | Lantedor.Windows.Forms.Controls.StormButtonSkinManager.ButtonStyle.Centered);

            // Bitmaps
            m_btnAck.Image = ImageProvider.GetImage(Lantedor.Sentinel.Common.Enumerations.Images.SmallImage.Btn_Ack_Green);
            m_btnNack.Image = ImageProvider.GetImage(Lantedor.Sentinel.Common.Enumerations.Images.SmallImage.Btn_Ack_Red);
            m_btnSnooze.Image = ImageProvider.GetImage(Lantedor.Sentinel.Common.Enumerations.Images.SmallImage.Operation_Snooze);
            m_btnClose.Image = ImageProvider.GetImage(Lantedor.Sentinel.Common.Enumerations.Images.SmallImage.P_W_Close_Dialog);

            // Tooltip
            m_btnAck.ToolTip = TLanguage.GetString(1751); // "Acknowledge the selected alarms as True Alarms."
            m_btnNack.ToolTip = TLanguage.GetString(1752); // "Acknowledge the selected alarms as False Alarms."
            m_btnSnooze.ToolTip = TLanguage.GetString(3226); // "Snooze the alarm for 5 seconds thus hiding it in the viewer."
            m_btnClose.ToolTip = TLanguage.GetString(1343); // "Close"
        }

        /// <summary>
        /// Subscribe to PDS event
        /// </summary>
        private void SubscribeProxy()
        {
            // Must be balanced by UnsubscribeProxy, otherwise the proxy's event keeps a reference
            // to this form and calls into it after it is closed.
            if (m_objDSProxy != null) m_objDSProxy.EntityManager.EntityInvalidated += OnProxy_EntityInvalidated;
        }

        /// <summary>
        /// Unsubscribe to Dserver event
        /// </summary>
        private void UnsubscribeProxy()
        {
            if (m_objDSProxy != null) m_objDSProxy.EntityManager.EntityInvalidated -= OnProxy_EntityInvalidated;
        }

        /// <summary>
        /// Called to acknowledge an alarm.
        /// </summary>
        /// <returns>Returns true for success</returns>
        private bool AckAlarm(AckReason eAckReason)
        {
            // The null-conditional chain yields false when there is no proxy, so the click
            // handlers leave the dialog open. m_boAlarm is dereferenced without a check, which
            // holds in practice because the buttons sit on the alarm bar that only the alarm
            // overload makes visible.
            return m_objDSProxy?.AlarmManager.AckAlarm(m_nInstanceID, m_boAlarm.EntityGuid, Lantedor.Sentinel.Common.Enumerations.ActionType.Alarm_AckAlarm) ?? false;
        }

        /// <summary>
        /// Applies privileges.
        /// </summary>
        private void ApplyPrivileges()
        {
            // Starts denied so that with no proxy or no logged user, Ack and Nack stay disabled;
            // Snooze and Close are never affected.
            var bPrivilege = false;

            if (m_objDSProxy != null) // Validate for admintool
            {
                var loggedUser = m_objDSProxy.WFEntity.LoggedUser;
                if (loggedUser != null)
                {
                    // Only the Granted state of the AcknowledgeAlarms privilege enables the two
                    // acknowledge buttons.
                    bPrivilege = loggedUser.HasPrivilege(Privilege.AcknowledgeAlarms).IsGranted;
                }
            }

            // Enable smart alarm buttons
            m_btnAck.Enabled = bPrivilege;
            m_btnNack.Enabled = bPrivilege;
        }

        #endregion

        #region Private events...

        /// <summary>
        /// On Acknowledge button click.
        /// </summary>
        private void OnButtonAck_Click(object sender, EventArgs e)
        {
            // Closes only when the acknowledge call reports success; on failure the dialog stays
            // open so the user can retry or close it.
            if (AckAlarm(AckReason.AckAlarm))
            {
                Close();
            }
        }

        /// <summary>
        /// On Nonack button click.
        /// </summary>
        private void OnButtonNack_Click(object sender, EventArgs e)
        {
            if (AckAlarm(AckReason.NonAckAlarm))
            {
                Close();
            }
        }

        /// <summary>
        /// On Snooze button click.
        /// </summary>
        private void OnButtonSnooze_Click(object sender, EventArgs e)
        {
            // Set before Close so the modal ShowDialog call in either overload returns Snoozed.
            m_Result = WebBrowserResult.Snoozed;
            Close();
        }

        /// <summary>
        /// On close button click.
        /// </summary>
        private void OnButtonClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// On Proxy update.
        /// </summary>
        private void OnProxy_EntityInvalidated(object sender, EntityInvalidatedEventArgs e)
        {
            // Updates raised by this client are skipped; only remote changes to the current user's
            // own User entity are considered.
            if (e.IsLocalUpdate == false)
            {
                var currentUserGuid = m_objDSProxy.CurrentUserGuid;
                foreach (var eventUpdateData in e.Updates)
                {
                    if (eventUpdateData.EntityType == EntityType.User && eventUpdateData.EntityGuid == currentUserGuid)
                    {
                        // Privileges are re-evaluated when either of these two bits is set in
                        // ValidFlag; several matching updates in one event each trigger
                        // ApplyPrivileges.
                        if ((eventUpdateData.ValidFlag & 0x0002) == 0x0002
                            || (eventUpdateData.ValidFlag & 0x4000) == 0x4000)
                        {
                            ApplyPrivileges();
                        }
                    }
                }
            }
        }

        #endregion

        #region IDisposable methods

        /// <summary>
        /// Disposes instance.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Detach event handlers
            UnsubscribeProxy();

            // Unsubscribing happens before this check, so the proxy handler is detached on both
            // the disposing and the finalizer paths.
            if (disposing)
            {
                if (components != null) components.Dispose();

                #region Controls

                if (m_lblAlarm != null) m_lblAlarm.Dispose();
                if (m_pnlAlarm != null) m_pnlAlarm.Dispose();
                if (m_objWebBrowser != null) m_objWebBrowser.Dispose();

                if (m_btnAck != null)
                {
                    // Click handlers are detached before each button is disposed, which reverses
                    // the subscriptions made in InitializeComponent.
                    m_btnAck.Click -= OnButtonAck_Click;
                    m_btnAck.Dispose();
                }
                if (m_btnNack != null)
                {
                    m_btnNack.Click -= OnButtonNack_Click;
                    m_btnNack.Dispose();
                }
                if (m_btnSnooze != null)
                {
                    m_btnSnooze.Click -= OnButtonSnooze_Click;
                    m_btnSnooze.Dispose();
                }
                if (m_btnClose != null)
                {
                    m_btnClose.Click -= OnButtonClose_Click;
                    m_btnClose.Dispose();
                }

                #endregion
            }

            // The base call comes last so the form's own teardown runs after every control and
            // handler here has been released.
            base.Dispose(disposing);
        }

        #endregion
    }
}
